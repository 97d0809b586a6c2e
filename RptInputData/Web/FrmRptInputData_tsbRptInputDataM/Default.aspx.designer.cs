namespace RptInputData.Web.FrmRptInputData_tsbRptInputDataM
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Panel pnlSearch;

        protected global::System.Web.UI.WebControls.TextBox txttsbDecideDate_RPID;

        protected global::System.Web.UI.WebControls.TextBox txttsbWorkUserNo_RPID;

        protected global::System.Web.UI.WebControls.TextBox txttsbApplyWordNum_RPID;

        protected global::System.Web.UI.WebControls.DropDownList ddltsbWorkUnitNo_RPID;

        protected global::System.Web.UI.WebControls.DropDownList ddltsbPlanCode_RPID;

        protected global::System.Web.UI.WebControls.TextBox txttsbTrustSubsidyName_RPID;

        protected global::System.Web.UI.WebControls.TextBox txttsbPayeeName_RPID;

        protected global::System.Web.UI.WebControls.DropDownList ddlSetupStatus_RPID;

        protected global::System.Web.UI.WebControls.Button btnList;

        protected global::System.Web.UI.WebControls.Button btnClear;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdfMenuID;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Panel divPagination;
    }
}
