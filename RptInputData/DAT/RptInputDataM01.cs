/*
 * Runs one parameterized query that returns the report-input data for a single decision-detail
 * row, identified by year, apply number, apply sequence, decide number and decide sequence. The
 * decision-detail table drives the query, so its row appears even with no report-input record:
 * both counts then default to 0 and the start and end dates come back null.
 */
using System.Data;
using System.Data.SqlClient;
using MyLibrary;

namespace RptInputData.DAT
{
    public class RptInputDataM01
    {

        /// <summary>
        /// 取得 RptInputData 的資料
        /// </summary>
        public DataTable getJoinData(int tmptsbYear, int tmptsbApplyNo, int tmptsbApplySeq, int tmptsbDecideNo, int tmptsbDecideSeq)
        {
            // The plan code falls back from the detail to the application when null. Plan names
            // are matched on the application's budget year, while outlay names are matched on the
            // detail's year. Missing names leave the code followed by a space. Detail rows without
            // a parent decision or application are dropped by the inner joins, giving an empty
            // table.
            string strSQL = @"
--//撈取修改或新增畫面所需檔案(modify頁)
SELECT AP.tsbApplyNo, 
       AP.tsbApplyWordNum, 
       DCD.tsbDecideSeq, 
       DCD.tsbpayeename, 
       ISNULL(DCD.tsbPlanCode, AP.tsbPlanCode) + ' ' 
       + Isnull(PD.plnplanname, '')   AS PlanName, 
       AP.tsbtrustsubsidyname, 
       DCD.tsbOutlayCode + ' ' 
       + Isnull(OC.oulOutlayName, '') AS oulOutlayName, 
       Isnull(RPIM.tsbOtherNumTot, 0) AS tsbOtherNumTot, 
       Isnull(RPIM.tsbSelfNum, 0)     AS tsbSelfNum, 
       DCD.tsbYear, 
       DCD.tsbApplySeq, 
       DCD.tsbDecideNo, 
       RPIM.tsbstartdate, --活動起始日 
       RPIM.tsbenddate --活動結束日 
FROM   tsbrptinputdatam RPIM 
       RIGHT JOIN tsbDecidedtl DCD 
               ON RPIM.tsbYear = DCD.tsbYear 
                  AND RPIM.tsbApplyNo = DCD.tsbApplyNo 
                  AND RPIM.tsbApplySeq = DCD.tsbApplySeq 
                  AND RPIM.tsbDecideNo = DCD.tsbDecideNo 
                  AND RPIM.tsbDecideSeq = DCD.tsbDecideSeq 
       INNER JOIN tsbDecide DC 
               ON DCD.tsbYear = DC.tsbYear 
                  AND DCD.tsbApplyNo = DC.tsbApplyNo 
                  AND DCD.tsbDecideNo = DC.tsbDecideNo 
       INNER JOIN tsbApply AP 
               ON DC.tsbYear = AP.tsbYear 
                  AND DC.tsbApplyNo = AP.tsbApplyNo 
       LEFT JOIN codplanCode PD 
              ON AP.tsbbgtYear = PD.codCodever 
                 AND ISNULL(DCD.tsbPlanCode, AP.tsbPlanCode) = PD.plnPlanCode 
       LEFT JOIN codOutlayCode OC 
              ON DCD.tsbYear = OC.codCodeVer 
                 AND DCD.tsbOutlayCode = OC.oulOutlayCode 
WHERE  DCD.tsbYear = @tsbYear 
       AND DCD.tsbApplyNo = @tsbApplyNo 
       AND DCD.tsbApplySeq = @tsbApplySeq 
       AND DCD.tsbDecideNo = @tsbDecideNo 
       AND DCD.tsbDecideSeq = @tsbDecideSeq 

;
";

            //產生命令物件的參數集合，用來防止SQLInjection攻擊，请确保例如'等符號，進行轉換
            SqlParameter[] parameters ={
                                new SqlParameter("@tsbYear", tmptsbYear),
                                new SqlParameter("@tsbApplyNo", tmptsbApplyNo),
                                new SqlParameter("@tsbApplySeq", tmptsbApplySeq),
                                new SqlParameter("@tsbDecideNo", tmptsbDecideNo),
                                new SqlParameter("@tsbDecideSeq", tmptsbDecideSeq)
                            };

            // The five values go in as SqlParameter objects, never spliced into the SQL text.
            DataTable dtbResult = DataBaseExt.SelectQueryData(strSQL, parameters);

            return dtbResult;
        }


    }
}
