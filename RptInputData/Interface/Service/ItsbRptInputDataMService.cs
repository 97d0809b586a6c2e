/*
 * Declares the DTO-level operations on tsbRptInputDataM records: a paged search that also returns
 * the total match count through an out argument, adding records in bulk, and editing or deleting
 * by the five key numbers.
 */
using System.Collections.Generic;
using RptInputData.Domain.DTOs;

namespace RptInputData.Interface.Service
{
    public interface ItsbRptInputDataMService
    {
        IEnumerable<tsbRptInputDataMDTO> SelectDataWithSearchByPage(Dictionary<string, string> pSearchValue, string pORDER, int pPageIndex, int pPageSize, out int pTotalCount);
        void NewData(IEnumerable<tsbRptInputDataMDTO> pDTOs);
        /// <summary>
        /// The key arguments come as decide sequence, apply number, year, apply sequence, decide
        /// number, not in the DTO's property order; all are int, so a swap still compiles.
        /// </summary>
        void EditData(IEnumerable<tsbRptInputDataMDTO> pDTOs, int tsbDecideSeq, int tsbApplyNo, int tsbYear, int tsbApplySeq, int tsbDecideNo);
        void DeleteDataByKeys(int tsbDecideSeq, int tsbApplyNo, int tsbYear, int tsbApplySeq, int tsbDecideNo);
    }
}
