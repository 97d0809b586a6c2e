/*
 * Domain entity for one tsbRptInputDataM record, the type ItsbRptInputDataMRepository reads and
 * writes; it holds no logic, and its properties match tsbRptInputDataMDTO one for one.
 */
using System;

namespace RptInputData.Domain
{
    /// <summary>
    /// tsbRptInputDataM 統計資料維護檔，及清單查詢 (SelectAnySQL) 帶出的欄位
    /// </summary>
    public class tsbRptInputDataM
    {
        /// <summary>
        /// Year, apply number and sequence, and decide number and sequence together identify the
        /// record, as the service edits and deletes by these five.
        /// </summary>
        public int tsbYear { get; set; }
        public int tsbApplyNo { get; set; }
        public int tsbApplySeq { get; set; }
        public int tsbDecideNo { get; set; }
        public int tsbDecideSeq { get; set; }
        public int tsbOtherNumTot { get; set; }
        public int tsbSelfNum { get; set; }
        /// <summary>
        /// Nullable, so a missing date stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? tsbPeriodStart { get; set; }
        public DateTime? tsbPeriodEnd { get; set; }
        public DateTime? tsbExpFinishDate { get; set; }
        public DateTime? tsbRealFinishDate { get; set; }
        public DateTime? tsbStartDate { get; set; }
        public DateTime? tsbEndDate { get; set; }

        public string tsbApplyWordNum { get; set; }
        public string tsbPayeeName { get; set; }
        public string Parent_plnPlanName { get; set; }
        public string PlanName { get; set; }
        public string tsbTrustSubsidyName { get; set; }
        public string oulOutlayName { get; set; }
        public decimal tsbMoney { get; set; }
        public string SetupStatus { get; set; }
        public DateTime? tsbDecideDate { get; set; }
        public string tsbWorkUserNo { get; set; }
        public string tsbWorkUnitNo { get; set; }
        public string tsbPlanCode { get; set; }
    }
}
