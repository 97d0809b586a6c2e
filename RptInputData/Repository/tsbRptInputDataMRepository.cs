/*
 * Builds the SQL text that the GenericADORepository base runs for the tsbRptInputDataM table: a
 * filtered select, a wider report select over decision details, an insert, a delete and an update.
 * Each override only returns a SQL string and runs no command itself. The constructor passes the
 * connection string and provider name straight to the base. Rows are keyed by five columns:
 * tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo and tsbDecideSeq, and the select, delete and
 * update all filter on that same set.
 */
using System;
using System.Data.SqlClient;
using Core.Repository;
using RptInputData.Domain;
using RptInputData.Interface.Repository;

#region tsbRptInputDataMRepository

//*** 系統 ***//
using System.Collections.Generic; //enumerable
using MyLibrary;


//*** Class Implementation ***//

namespace RptInputData.Repository
{
/// <summary>
/// tsbRptInputDataM 統計資料維護檔 資料存取類別 (Repository Pattern)
/// </summary>
public class tsbRptInputDataMRepository : GenericADORepository<tsbRptInputDataM>, ItsbRptInputDataMRepository, IDisposable
{


    #region 建構與解構式

    /// <summary>
    /// 建構式
    /// </summary>
    /// <param name="pConnectionString">連線字串</param>
    /// <param name="pProviderName">設定檔中的 ProviderName 名稱</param>
    public tsbRptInputDataMRepository(string pConnectionString, string pProviderName)
        : base(pConnectionString, pProviderName)
    {
    }

    #endregion


    #region 定義SqlCommand-查詢

    /// <summary>
    /// 覆寫SelectSQL
    /// </summary>
    /// <returns>回傳SQL</returns>
	protected override string SelectSQL()
    {
            string sSql;

            // Each "(column = @p OR @p IS NULL)" test makes that key optional, so a NULL parameter
            // drops its condition. For example, setting only @tsbYear returns every row of that
            // year, and all five NULL returns the whole table. Rows come back sorted by the five
            // key columns.
            sSql = @"
SELECT TOP 100 PERCENT *
    FROM tsbRptInputDataM A
    WHERE 1 = 1
	  AND (A.tsbDecideSeq = @tsbDecideSeq OR @tsbDecideSeq IS NULL)
AND (A.tsbApplyNo = @tsbApplyNo OR @tsbApplyNo IS NULL)
AND (A.tsbYear = @tsbYear OR @tsbYear IS NULL)
AND (A.tsbApplySeq = @tsbApplySeq OR @tsbApplySeq IS NULL)
AND (A.tsbDecideNo = @tsbDecideNo OR @tsbDecideNo IS NULL)

    ORDER BY  A.tsbDecideSeq ,A.tsbApplyNo ,A.tsbYear ,A.tsbApplySeq ,A.tsbDecideNo 
";
            return sSql;
    }

    /// <summary>
    /// 自行輸入SelectSQL
    /// </summary>
    /// <param name="pSELECT">SELECT字串</param>
    /// <param name="pWHERE">WHERE字串</param>
    /// <param name="pORDER">ORDER字串</param>
    /// <returns>回傳SQL</returns>
    protected override string SelectAnySQL(string pSELECT, string pWHERE, string pORDER)
    {
            string sSql;

            // The RIGHT JOIN keeps every tsbDecideDtl line even when no tsbRptInputDataM row
            // exists for it. In that case the RPIM columns are NULL, ISNULL turns the two counts
            // into 0, and SetupStatus is '0'. SetupStatus is '1' when at least one report row
            // matches all five keys. Parent_plnPlanName takes the level-1 plan whose code is a
            // prefix of the line's plan code, so that subquery must match at most one row. The
            // plan code falls back to the apply's own code when the detail has none. A NULL payee
            // kind counts as '0', so lines without a payee stay in. Only outlay codes starting
            // with 0437 and case kinds 0, 1 and 2 are kept.
            sSql = @"
SELECT
AP.tsbApplyNo
,AP.tsbApplyWordNum
,DCD.tsbDecideSeq
,DCD.tsbPayeeName
,(SELECT plnPlanName FROM codPlanCode A 
WHERE A.codCodeVer=AP.tsbYear 
AND PD.plnPlanCode LIKE A.plnPlanCode+'%'
AND A.plnLevel=1
)AS Parent_plnPlanName
,PD.plnPlanCode+' '+ISNULL(PD.plnPlanName,'') AS PlanName
,AP.tsbTrustSubsidyName
,DCD.tsbOutlayCode+' '+ISNULL(OC.oulOutlayName,'') AS oulOutlayName
,ISNULL(DCD.tsbMoney,0) AS tsbMoney
,ISNULL(RPIM.tsbOtherNumTot,0) AS tsbOtherNumTot
,ISNULL(RPIM.tsbSelfNum,0) AS tsbSelfNum
,(
CASE WHEN (SELECT COUNT(B.tsbApplyNo) FROM tsbRptInputDataM B
WHERE B.tsbYear=RPIM.tsbYear
AND B.tsbApplyNo=RPIM.tsbApplyNo
AND B.tsbApplySeq=RPIM.tsbApplySeq
AND B.tsbDecideNo=RPIM.tsbDecideNo
AND B.tsbDecideSeq=RPIM.tsbDecideSeq)>0 THEN '1' ELSE '0' END 
) AS SetupStatus
,DCD.tsbYear
,DCD.tsbApplySeq
,DCD.tsbDecideNo
,DC.tsbDecideDate
,AP.tsbWorkUserNo
,AP.tsbWorkUnitNo
,AP.tsbPlanCode

,RPIM.tsbStartDate --活動起始日
,RPIM.tsbEndDate   --活動結束日

FROM
tsbRptInputDataM RPIM
RIGHT JOIN tsbDecideDtl DCD ON RPIM.tsbYear= DCD.tsbYear 
         AND RPIM.tsbApplyNo=DCD.tsbApplyNo AND RPIM.tsbApplySeq=DCD.tsbApplySeq 
         AND RPIM.tsbDecideNo=DCD.tsbDecideNo AND RPIM.tsbDecideSeq=DCD.tsbDecideSeq 
INNER JOIN tsbDecide DC ON DCD.tsbYear=DC.tsbYear
         AND DCD.tsbApplyNo=DC.tsbApplyNo AND DCD.tsbDecideNo=DC.tsbDecideNo
INNER JOIN tsbApply AP ON DC.tsbYear=AP.tsbYear
         AND DC.tsbApplyNo=AP.tsbApplyNo
LEFT JOIN codPlanCode PD ON AP.tsbBgtYear=PD.codCodeVer 
         AND ISNULL(DCD.tsbPlanCode,AP.tsbPlanCode)=PD.plnPlanCode
LEFT JOIN codOutlayCode OC ON DCD.tsbYear=OC.codCodeVer 
         AND DCD.tsbOutlayCode=OC.oulOutlayCode
LEFT JOIN tsbPayee ON DCD.tsbPayeeNo = tsbPayee.tsbPayeeNo

WHERE  1=1
--ISNULL(DC.tsbPassFlag,'0')='1' 配合CGSS季報設定如果審核過才顯示那就沒辦法顯示因為修改核定依定要把審核取消
AND (isnull(tsbPayee.tsbPayeeKind,'0') <> '2' )
--and DCD.tsbOutlayCode='722' 
and ISNULL( DCD.tsbOutlayCode,'')  like  '0437%'   --先這樣到時候再改
and (DCD.tsbCaseKind='0' or DCD.tsbCaseKind='1' or DCD.tsbCaseKind='2')

";
            // The fixed text ends with its own WHERE conditions. The caller's SELECT, WHERE and
            // ORDER strings are handed to SelectExtension together with it.
            return sSql.SelectExtension(pSELECT, pWHERE, pORDER);
    }

    #endregion


    #region 定義SqlCommand-新增

    /// <summary>
    /// 覆寫InsertSQL
    /// </summary>
    /// <returns>回傳SQL</returns>
	protected override string InsertSQL()
    {
            string sSql;

            // Writes one row with all thirteen columns, so every named parameter, including the
            // five keys, has to be supplied.
            sSql = @"
INSERT INTO tsbRptInputDataM
    (
        tsbYear,
        tsbApplyNo,
        tsbApplySeq,
        tsbDecideNo,
        tsbDecideSeq,
        tsbOtherNumTot,
        tsbSelfNum,
        tsbPeriodStart,
        tsbPeriodEnd,
        tsbExpFinishDate,
        tsbRealFinishDate,
        tsbStartDate,
        tsbEndDate
	)
VALUES
    (
	    @tsbYear,
        @tsbApplyNo,
        @tsbApplySeq,
        @tsbDecideNo,
        @tsbDecideSeq,
        @tsbOtherNumTot,
        @tsbSelfNum,
        @tsbPeriodStart,
        @tsbPeriodEnd,
        @tsbExpFinishDate,
        @tsbRealFinishDate,
        @tsbStartDate,
        @tsbEndDate
	)
";
            return sSql;
    }

    #endregion


    #region 定義SqlCommand-刪除

    /// <summary>
    /// 覆寫DeleteSql
    /// </summary>
    /// <param name="pWHERE">WHERE</param>
    /// <returns>回傳SQL</returns>
	protected override string DeleteSQL(string pWHERE)
    {
            string sSql;

            // Uses the same optional-key filter as SelectSQL. If all five parameters are NULL, the
            // condition matches every row in the table. The caller's WHERE string goes to
            // DeleteSqlExtension.
            sSql = @"
DELETE A FROM tsbRptInputDataM A
WHERE 1 = 1
	AND (A.tsbDecideSeq = @tsbDecideSeq OR @tsbDecideSeq IS NULL)
    AND (A.tsbApplyNo = @tsbApplyNo OR @tsbApplyNo IS NULL)
    AND (A.tsbYear = @tsbYear OR @tsbYear IS NULL)
    AND (A.tsbApplySeq = @tsbApplySeq OR @tsbApplySeq IS NULL)
    AND (A.tsbDecideNo = @tsbDecideNo OR @tsbDecideNo IS NULL)

";
            return sSql.DeleteSqlExtension(pWHERE);
    }

    #endregion


    #region 定義SqlCommand-更新

    /// <summary>
    /// 覆寫UpdateSQL
    /// </summary>
    /// <param name="pSET">SET</param>
    /// <param name="pWHERE">WHERE</param>
    /// <returns>回傳SQL</returns>
	protected override string UpdateSQL(string pSET, string pWHERE)
    {
            string sSql;

            // The same parameters feed both SET and WHERE, so each matched row's key columns are
            // written back with the values used to find it. All nine data columns are overwritten
            // on every matched row. The caller's SET and WHERE strings go to UpdateSqlExtension.
            sSql = @"
UPDATE A
    SET 
        tsbYear = @tsbYear,
        tsbApplyNo = @tsbApplyNo,
        tsbApplySeq = @tsbApplySeq,
        tsbDecideNo = @tsbDecideNo,
        tsbDecideSeq = @tsbDecideSeq,
        tsbOtherNumTot = @tsbOtherNumTot,
        tsbSelfNum = @tsbSelfNum,
        tsbPeriodStart = @tsbPeriodStart,
        tsbPeriodEnd = @tsbPeriodEnd,
        tsbExpFinishDate = @tsbExpFinishDate,
        tsbRealFinishDate = @tsbRealFinishDate,
        tsbStartDate =@tsbStartDate,
        tsbEndDate = @tsbEndDate

    FROM tsbRptInputDataM A
    WHERE 1 = 1
	    AND (A.tsbDecideSeq = @tsbDecideSeq OR @tsbDecideSeq IS NULL)
        AND (A.tsbApplyNo = @tsbApplyNo OR @tsbApplyNo IS NULL)
        AND (A.tsbYear = @tsbYear OR @tsbYear IS NULL)
        AND (A.tsbApplySeq = @tsbApplySeq OR @tsbApplySeq IS NULL)
        AND (A.tsbDecideNo = @tsbDecideNo OR @tsbDecideNo IS NULL)
";
            return sSql.UpdateSqlExtension(pSET, pWHERE);
    }

    #endregion
    
}

}

#endregion
