/*
 * Serves paged search, insert, edit and delete operations on tsbRptInputDataM records by
 * delegating to an injected repository and converting between entities and tsbRptInputDataMDTO
 * with AutoMapper's static Mapper. A search starts as a dictionary of field values.
 * GetSearchFilterSQL turns it into a SQL condition string, and SelectAnyData receives that string
 * along with the sort order. The service then counts and pages the result. Edit and delete
 * identify rows by five integer keys supplied by the caller, and every search value placed in SQL
 * passes through SqlEscape first.
 */
using AutoMapper;
using RptInputData.Domain;
using RptInputData.Domain.DTOs;
using RptInputData.Interface.Repository;
using RptInputData.Interface.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using ToolsFun;

namespace RptInputData.Service
{
    public class tsbRptInputDataMService : ItsbRptInputDataMService
    {
        /// <summary>
        /// Set once by the constructor; every operation goes through it.
        /// </summary>
        private ItsbRptInputDataMRepository _tsbRptInputDataMRepository;
        public tsbRptInputDataMService(ItsbRptInputDataMRepository tsbRptInputDataMRepository)
        {
            _tsbRptInputDataMRepository = tsbRptInputDataMRepository;
        }

        /// <summary>
        /// pPageIndex is zero-based, so index 2 with size 10 skips 20 rows and takes 10.
        /// pTotalCount is taken before paging, so it counts all matches, not only the returned
        /// page.
        /// </summary>
        public IEnumerable<tsbRptInputDataMDTO> SelectDataWithSearchByPage(Dictionary<string, string> pSearchValue, string pORDER, int pPageIndex, int pPageSize, out int pTotalCount)
        {
            string vSqlWhere = GetSearchFilterSQL(pSearchValue);
            var vQuery = _tsbRptInputDataMRepository.SelectAnyData("", vSqlWhere, pORDER);

            pTotalCount = vQuery.Count();
            vQuery = vQuery.Skip(pPageIndex * pPageSize).Take(pPageSize);

            return Mapper.Map<IEnumerable<tsbRptInputDataMDTO>>(vQuery);
        }

        /// <summary>
        /// 新增資料
        /// </summary>
        public void NewData(IEnumerable<tsbRptInputDataMDTO> pDTOs)
        {
            foreach (var vEntity in Mapper.Map<IEnumerable<tsbRptInputDataM>>(pDTOs))
                _tsbRptInputDataMRepository.Insert(vEntity);
        }

        /// <summary>
        /// 以鍵值修改資料
        /// </summary>
        public void EditData(IEnumerable<tsbRptInputDataMDTO> pDTOs, int tsbDecideSeq, int tsbApplyNo, int tsbYear, int tsbApplySeq, int tsbDecideNo)
        {
            // Each mapped entity has its five key fields overwritten with the arguments, so every
            // DTO in the batch is written against the same keys whatever it held before.
            foreach (var vEntity in Mapper.Map<IEnumerable<tsbRptInputDataM>>(pDTOs))
            {
                vEntity.tsbDecideSeq = tsbDecideSeq;
                vEntity.tsbApplyNo = tsbApplyNo;
                vEntity.tsbYear = tsbYear;
                vEntity.tsbApplySeq = tsbApplySeq;
                vEntity.tsbDecideNo = tsbDecideNo;
                _tsbRptInputDataMRepository.Update(vEntity, "", "");
            }
        }

        /// <summary>
        /// 以鍵值刪除資料
        /// </summary>
        public void DeleteDataByKeys(int tsbDecideSeq, int tsbApplyNo, int tsbYear, int tsbApplySeq, int tsbDecideNo)
        {
            // Only the five key fields are set on the entity passed to Delete; all other fields
            // keep their defaults.
            _tsbRptInputDataMRepository.Delete(new tsbRptInputDataM { tsbDecideSeq = tsbDecideSeq, tsbApplyNo = tsbApplyNo, tsbYear = tsbYear, tsbApplySeq = tsbApplySeq, tsbDecideNo = tsbDecideNo }, "");
        }

        /// <summary>
        /// 根據條件抓取SQL的條件式
        /// </summary>
        /// <param name="pSearchValue"></param>
        /// <returns></returns>
        private string GetSearchFilterSQL(Dictionary<string, string> pSearchValue)
        {
            // Each appended clause starts with AND and ends with a newline. The result is empty
            // for null, empty or unmatched input, and otherwise a chain of AND conditions; keys
            // that are missing or hold empty values add nothing.
            string vFilterSQL = "";
            string vKey = "";

            if (pSearchValue != null && pSearchValue.Count > 0)
            {
                //<-- 年度
                vKey = "tsbYear";
                // Text fields use a LIKE '%value%' match, so a partial value matches anywhere in
                // the column.
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.tsbYear LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->

                //<-- 審核日
                vKey = "tsbDecideDate_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                {
                    // The year is the text before the first slash, or the whole value when there
                    // is none. For 2023/05/10 the index is 4 and the year is 2023, so the range
                    // runs from 2023/01/01 to the given date, with both ends passed through
                    // StrToDate.
                    int vIndex = pSearchValue[vKey].IndexOf("/");
                    string vYear = vIndex < 0 ? pSearchValue[vKey] : pSearchValue[vKey].Substring(0, vIndex);

                    string vStatDate = vYear + "/01/01";
                    vStatDate = vStatDate.StrToDate();
                    string vEndDate = pSearchValue[vKey].StrToDate();

                    // Both bounds are inclusive.
                    vFilterSQL = vFilterSQL + "AND (A.tsbDecideDate >= '" + SqlEscape(vStatDate) + "' AND A.tsbDecideDate <= '" + SqlEscape(vEndDate) + "')" + Environment.NewLine;
                }
                //-->

                //<-- 申請文號
                vKey = "tsbApplyWordNum_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.tsbApplyWordNum LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->

                //<-- 計畫單位代號
                vKey = "tsbWorkUnitNo_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.tsbWorkUnitNo LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->

                //<-- 計畫負責人代號
                vKey = "tsbWorkUserNo_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.tsbWorkUserNo LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->

                //<-- 計畫編號
                vKey = "tsbPlanCode_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.tsbPlanCode LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->

                //<-- 計畫名稱
                vKey = "tsbTrustSubsidyName_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.tsbTrustSubsidyName LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->

                //<-- 設定狀態
                vKey = "SetupStatus_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.SetupStatus LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->

                //<-- 受款單位
                vKey = "tsbPayeeName_RPID";
                if (pSearchValue.ContainsKey(vKey) && !string.IsNullOrEmpty(pSearchValue[vKey]))
                    vFilterSQL = vFilterSQL + "AND A.tsbPayeeName LIKE '%" + SqlEscape(pSearchValue[vKey]) + "%' " + Environment.NewLine;
                //-->
            }

            return vFilterSQL;
        }

        /// <summary>
        /// 將字串中的單引號跳脫，避免SQL注入
        /// </summary>
        private static string SqlEscape(string pValue)
        {
            // Doubling each single quote keeps it inside the SQL literal, so O'Neil becomes
            // O''Neil. Null is returned unchanged.
            return pValue == null ? pValue : pValue.Replace("'", "''");
        }
    }
}
