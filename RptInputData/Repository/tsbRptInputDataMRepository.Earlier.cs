/*
 * Supplies the SQL text for reading and writing rows of tsbRptInputDataM, each identified by five
 * key columns: year, apply number, apply sequence, decision number and decision sequence. The
 * class keeps no state of its own and only hands the connection string and provider name to its
 * generic base. Each override returns a SQL string. The plain select and the insert are returned
 * as written, while the joined select, delete and update are passed through extension methods
 * together with the caller's SELECT, WHERE, ORDER or SET fragments. Parameter names match column
 * names throughout.
 */
using System;
using MyLibrary;
using Core;
using Core.Repository;
using RptInputData.Interface;
using RptInputData.Domain;

namespace RptInputData.Repository
{
    /// <summary>
    /// Repository for tsbRptInputDataM rows, built on the generic ADO repository typed to the
    /// tsbRptInputDataM domain object.
    /// </summary>
    public class tsbRptInputDataMRepository : GenericADORepository<tsbRptInputDataM>, IDisposable
    {
        // ------------------------------------------------
        // 函數：ctor
        // 說明：Constructor
        // ------------------------------------------------
        public tsbRptInputDataMRepository(string pConnectionString, string pProviderName)
            : base(pConnectionString, pProviderName)
        {
        }

        // ================================================

        #region protected

        // ------------------------------------------------
        // 函數：SelectSQL
        // 說明：查詢 SQL 字串
        // ------------------------------------------------
        protected override string SelectSQL()
        {
            // Each filter has the form "column = @p OR @p IS NULL", so a null parameter switches
            // that filter off. "1 = 1" lets every condition start with AND. With all five
            // parameters null, every row is returned.
            string sSQL = @"
SELECT TOP 100 PERCENT *
    FROM tsbRptInputDataM A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	  AND (A.tsbDecideSeq = @tsbDecideSeq OR @tsbDecideSeq IS NULL)
AND (A.tsbApplyNo = @tsbApplyNo OR @tsbApplyNo IS NULL)
AND (A.tsbYear = @tsbYear OR @tsbYear IS NULL)
AND (A.tsbApplySeq = @tsbApplySeq OR @tsbApplySeq IS NULL)
AND (A.tsbDecideNo = @tsbDecideNo OR @tsbDecideNo IS NULL)

    ORDER BY  A.tsbDecideSeq ,A.tsbApplyNo ,A.tsbYear ,A.tsbApplySeq ,A.tsbDecideNo    --A.bnkBankNo, A.bnksBankSubNo
";

            // Results are ordered by decision sequence first, then apply number, year, apply
            // sequence and decision number.
            return (sSQL);
        }

        // ------------------------------------------------
        // 函數：SelectAnySQL
        // 說明：查詢 SQL 字串（可加入 SELECT , WHERE , ORDER）
        // ------------------------------------------------
        protected override string SelectAnySQL(string pSELECT, string pWHERE, string pORDER)
        {
            // The right join keeps every decision detail that passes the filters, even when it has
            // no report input row yet. In that case tsbOtherNumTot and tsbSelfNum fall back to 0
            // through ISNULL. SetupStatus counts stored rows matching the RPIM keys. For an
            // unmatched detail those keys are null, no row compares equal, and the status is '0'.
            // Parent_plnPlanName takes the level-3 plan whose code is a prefix of the detail's
            // plan code. The filters keep only details whose decision has pass flag '1' (null
            // counts as '0'), whose payee kind is not '2' (no payee counts as '0'), whose outlay
            // code is '722' or starts with '0437', and whose case kind is '0', '1' or '2'.
            string sSQL = @"
SELECT
AP.tsbApplyNo
,AP.tsbApplyWordNum
,DCD.tsbDecideSeq
,DCD.tsbPayeeName
,(SELECT plnPlanName FROM codPlanCode A 
WHERE A.codCodeVer=AP.tsbYear 
AND DCD.tsbPlanCode LIKE A.plnPlanCode+'%'
AND A.plnLevel=3
)AS Parent_plnPlanName
,DCD.tsbPlanCode+' '+ISNULL(PD.plnPlanName,'') AS PlanName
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
,DCD.tsbPlanCode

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
AND DCD.tsbPlanCode=PD.plnPlanCode
LEFT JOIN codOutlayCode OC ON DCD.tsbYear=OC.codCodeVer 
AND DCD.tsbOutlayCode=OC.oulOutlayCode
LEFT JOIN tsbPayee ON DCD.tsbPayeeNo = tsbPayee.tsbPayeeNo

WHERE ISNULL(DC.tsbPassFlag,'0')='1'
AND (isnull(tsbPayee.tsbPayeeKind,'0') <> '2' )
and (DCD.tsbOutlayCode='722' or DCD.tsbOutlayCode LIKE '0437%')
and (DCD.tsbCaseKind='0' or DCD.tsbCaseKind='1' or DCD.tsbCaseKind='2')

";
            // The caller's SELECT, WHERE and ORDER fragments are handed to SelectExtension along
            // with the base query.
            return (sSQL.SelectExtension(pSELECT, pWHERE, pORDER));
        }

        // ------------------------------------------------
        // 函數：InsertSQL
        // 說明：新增 SQL 字串
        // ------------------------------------------------
        protected override string InsertSQL()
        {
            // Eleven columns are inserted: the five keys, the two counts, the period start and
            // end, and the expected and actual finish dates.
            string sSQL = @"
INSERT INTO tsbRptInputDataM
    (
	--  bnkBankNo, bnksBankSubNo, bnksBankSubName, bnksBankSubAlias, bnksToBankSubNo
    --, bnksToBankSubDate, bnksOldName, bnksMemo, bnksCreateDate, bnksStopFlag
    --, bnksStopDate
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
tsbRealFinishDate

	)
VALUES
    (
	--@bnkBankNo, @bnksBankSubNo, @bnksBankSubName, @bnksBankSubAlias, @bnksToBankSubNo
    --, @bnksToBankSubDate, @bnksOldName, @bnksMemo, @bnksCreateDate, @bnksStopFlag
    --, @bnksStopDate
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
@tsbRealFinishDate

	)
";

            // Returned unchanged, so callers must bind all eleven parameters.
            return (sSQL);
        }

        // ------------------------------------------------
        // 函數：DeleteSQL
        // 說明：刪除 SQL 字串
        // ------------------------------------------------
        protected override string DeleteSQL(string pWHERE)
        {
            // Uses the same null-means-any filters as SelectSQL, so any key left null widens the
            // delete to all values of that column.
            string sSQL = @"
DELETE A
    FROM tsbRptInputDataM A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	AND (A.tsbDecideSeq = @tsbDecideSeq OR @tsbDecideSeq IS NULL)
AND (A.tsbApplyNo = @tsbApplyNo OR @tsbApplyNo IS NULL)
AND (A.tsbYear = @tsbYear OR @tsbYear IS NULL)
AND (A.tsbApplySeq = @tsbApplySeq OR @tsbApplySeq IS NULL)
AND (A.tsbDecideNo = @tsbDecideNo OR @tsbDecideNo IS NULL)

";

            // The caller's WHERE fragment is passed to DeleteSqlExtension.
            return (sSQL.DeleteSqlExtension(pWHERE));
        }

        // ------------------------------------------------
        // 函數：UpdateSQL
        // 說明：更新 SQL 字串
        // ------------------------------------------------
        protected override string UpdateSQL(string pSET, string pWHERE)
        {
            // Each key parameter feeds both its SET assignment and its WHERE filter, so a row
            // matched on a key keeps that key's value. A null key parameter drops its filter, and
            // every matched row then has that column set to null.
            string sSQL = @"
UPDATE A
    SET 
	    -- bnkBankNo = @bnkBankNo
        --,bnksBankSubNo = @bnksBankSubNo
        --,bnksBankSubName = @bnksBankSubName
        --,bnksBankSubAlias = @bnksBankSubAlias
        --,bnksToBankSubNo = @bnksToBankSubNo
        --,bnksToBankSubDate = @bnksToBankSubDate
        --,bnksOldName = @bnksOldName
        --,bnksMemo = @bnksMemo
        --,bnksCreateDate = @bnksCreateDate
        --,bnksStopFlag = @bnksStopFlag
        --,bnksStopDate = @bnksStopDate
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
tsbRealFinishDate = @tsbRealFinishDate


    FROM tsbRptInputDataM A
    WHERE 1 = 1
    --AND (A.bnkBankNo = @bnkBankNo OR @bnkBankNo IS NULL)
    --AND (A.bnksBankSubNo = @bnksBankSubNo OR @bnksBankSubNo IS NULL)
	AND (A.tsbDecideSeq = @tsbDecideSeq OR @tsbDecideSeq IS NULL)
AND (A.tsbApplyNo = @tsbApplyNo OR @tsbApplyNo IS NULL)
AND (A.tsbYear = @tsbYear OR @tsbYear IS NULL)
AND (A.tsbApplySeq = @tsbApplySeq OR @tsbApplySeq IS NULL)
AND (A.tsbDecideNo = @tsbDecideNo OR @tsbDecideNo IS NULL)

";

            // The caller's SET and WHERE fragments are passed to UpdateSqlExtension.
            return (sSQL.UpdateSqlExtension(pSET, pWHERE));
        }


        #endregion
    }
}
