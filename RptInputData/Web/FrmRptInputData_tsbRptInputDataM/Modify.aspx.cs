/*
 * Code-behind for a page shown inside a parent window that edits one master report-input record
 * and its list of share-organisation detail rows, identified by five integer keys read from the
 * query string on every request. On the first request the detail rows are loaded into a list kept
 * in ViewState. The add, modify and delete buttons change only that list and refresh the total
 * text box, and PreRender rebinds the grid from it. Save writes the master row, then replaces all
 * stored detail rows with the list inside one TransactionScope. When formStatus is "Del" the page
 * is read-only and offers only the delete button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Transactions;
using Unity;

using MyLibrary;
using ToolsFun;

using RptInputData.Interface.Service;
using tsbRptInputDataDtlT.Interface.Service;
using tsbRptInputDataDtlT.Domain.DTOs;
using RptInputData.Biz;
using System.Data;
using shareFunction01;
using RptInputData.Domain.DTOs;

namespace RptInputData.Web.FrmRptInputData_tsbRptInputDataM
{
    public class Modify : System.Web.UI.Page
    {
        /// <summary>
        /// Both services are set by Unity property injection, so they are null until the container
        /// has built up the page.
        /// </summary>
        [Dependency]
        public ItsbRptInputDataDtlService _tsbRptInputDataDtlService { get; set; }
        [Dependency]
        public ItsbRptInputDataMService _tsbRptInputDataMService { get; set; }

        protected HtmlForm form1;
        protected FormView FormView1;
        protected Panel Panel2;
        protected TextBox txttsbDecideSeq;
        protected TextBox txttsbShareOrgNameEdit;
        protected TextBox txttsbShareOrgName;
        protected TextBox txttsbOtherNum;
        protected Button btnAddRptInputDataDtl;
        protected Button btnModifyRptInputDataDtl;
        protected Button btnDeleteRptInputDataDtl;
        protected GridView GridView1;
        protected Panel divPagination;
        protected Panel Panel1;
        protected Button btnDelete;
        protected Button btnSave;
        protected Button btnClose;

        /// <summary>
        /// Mode taken from the query string: "New" makes save insert the master row, "Del" switches
        /// the page to read-only delete mode, and any other value makes save edit the existing row.
        /// </summary>
        private String formStatus = "";

        /// <summary>
        /// The five key fields are not kept in ViewState; Page_Load re-reads them from the query
        /// string on every request, and every service call and new detail row uses them.
        /// </summary>
        private int tsbYear = 0;
        private int tsbApplyNo = 0;
        private int tsbApplySeq = 0;
        private int tsbDecideNo = 0;
        private int tsbDecideSeq = 0;

        /// <summary>
        /// Set by ReLoad and read by BindFormData, both only on the first request, so it is null on
        /// every postback.
        /// </summary>
        private tsbRptInputDataMDTO _tsbRptInputM;
        /// <summary>
        /// Working copy of the detail rows. Each handler re-reads it from ViewState, which holds
        /// the same list object, so Add, Remove and property changes made through this field are
        /// saved with ViewState without being assigned back.
        /// </summary>
        private List<tsbRptInputDataDtlDTO> tmp_RptInputDtl;

        /// <summary>
        /// Stored in ViewState, so the settings lookup in Page_Load runs once and postbacks reuse
        /// the stored object.
        /// </summary>
        public RptInputData.Web.ViewModels.FrmRptInputData_tsbRptInputDataM.ModifyPageSettingViewModel PageSetting
        {
            get { return (ViewState["PageSetting"] != null) ? (ViewState["PageSetting"] as RptInputData.Web.ViewModels.FrmRptInputData_tsbRptInputDataM.ModifyPageSettingViewModel) : null; }
            set { ViewState["PageSetting"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

            formStatus = Request.QueryString["formStatus"];
            tsbYear = ToolsFun.StrFun.atoi(Request.QueryString["tsbYear"]);
            tsbApplyNo = ToolsFun.StrFun.atoi(Request.QueryString["tsbApplyNo"]);
            tsbApplySeq = ToolsFun.StrFun.atoi(Request.QueryString["tsbApplySeq"]);
            tsbDecideNo = ToolsFun.StrFun.atoi(Request.QueryString["tsbDecideNo"]);
            tsbDecideSeq = ToolsFun.StrFun.atoi(Request.QueryString["tsbDecideSeq"]);

            if (!IsPostBack)
            {
                // Loaded only on the first request; after that the list lives only in ViewState,
                // so postbacks never re-query the detail rows until save.
                tmp_RptInputDtl = _tsbRptInputDataDtlService.SelectDataByKeys(tsbYear, tsbDecideNo, tsbApplyNo, tsbApplySeq, tsbDecideSeq, null).ToList();
                ViewState["tmp_RptInputDtl"] = tmp_RptInputDtl;
            }

            if (PageSetting == null)
            {
                // The runtime page class derives from this class, so BaseType.Name resolves to
                // this class's name rather than the generated one.
                PageSetting = WebPage.GetPageSettingsByModel<RptInputData.Web.ViewModels.FrmRptInputData_tsbRptInputDataM.ModifyPageSettingViewModel>(this.GetType().BaseType.Name);
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // ReLoad must run before BindFormData, because BindFormData binds the
                // _tsbRptInputM that ReLoad fills.
                ReLoad();
                BindFormData();
            }

            // The grid is rebound on every request because PreRender runs after the button
            // handlers, so a row just added, changed or removed appears in the same response. The
            // FormView is bound only once, and its text boxes keep posted values, including the
            // total set by the handlers.
            BindGridData();
            FormView1.SetControlsEnable("txtPlanName", false);
            FormView1.SetControlsEnable("txttsbTrustSubsidyName", false);
            FormView1.SetControlsEnable("txtoulOutlayName", false);
            FormView1.SetControlsEnable("txttsbPayeeName", false);
            FormView1.SetControlsEnable("txttsbOtherNumTot", false);

            // In "Del" mode the self-amount box and Panel2 are disabled and only the delete button
            // is shown; in every other mode save and the detail buttons are shown instead.
            if (formStatus == "Del")
            {
                FormView1.SetControlsEnable("txttsbSelfNum", false);
                SetControl_Status(false);
            }
            else
            {
                SetControl_Status(true);
            }

            //設定控制項驗證
            TextBox txtStartDate = FormView1.FindControl("txttsbStartDate") as TextBox;
            // These attributes are added on every render for client-side checks; Check_Data
            // repeats the same checks on the server.
            txtStartDate.Attributes.Add("required", "");
            txtStartDate.Attributes.Add("date", "true");

            TextBox txtEndDate = FormView1.FindControl("txttsbEndDate") as TextBox;
            txtEndDate.Attributes.Add("required", "");
            txtEndDate.Attributes.Add("date", "true");
        }



        public void ReLoad()
        {
            // Reads the joined master data for the five keys and keeps the first mapped row; if no
            // row matches, _tsbRptInputM becomes null and BindFormData binds a list holding that
            // null.
            RptInputDataMBase01 cRptInputDataMBase01 = new RptInputDataMBase01();
            DataTable dt_RptInputM = cRptInputDataMBase01.getJoinData(tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq);
            _tsbRptInputM = shareFunction01.DataToEntity.ToList<tsbRptInputDataMDTO>(dt_RptInputM).ToList().FirstOrDefault();
        }

        public void BindGridData()
        {
            // Binds the shared ViewState list itself, so the grid shows exactly what the handlers
            // have changed.
            GridView1.DataSource = (List<tsbRptInputDataDtlDTO>)ViewState["tmp_RptInputDtl"];

            GridView1.DataBind();
        }

        public void BindFormData()
        {
            // FormView needs an enumerable source, so the single master DTO is wrapped in a
            // one-item list.
            List<tsbRptInputDataMDTO> list = new List<tsbRptInputDataMDTO>();
            list.Add(_tsbRptInputM);

            FormView1.DataSource = list;
            FormView1.DataBind();
        }

        protected void btnAddRptInputDataDtl_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> tmpDI = new Dictionary<string, string>();
            // Fills tmpDI with Panel2's input values; the keys read below are the control names
            // without the "txt" prefix.
            Panel2.GetControlsValue(tmpDI);

            if (string.IsNullOrEmpty(tmpDI["tsbShareOrgNameEdit"]))
            {
                JavaScriptExt.Alert("分攤捐助款機關名稱未輸入");
                return;
            }

            // Duplicates are checked against both the stored rows and the working list, so a name
            // that was removed from the list but not yet saved still counts as taken.
            if (this.Check_OrgName_Exist(tmpDI["tsbShareOrgNameEdit"]))
            {
                JavaScriptExt.Alert("分攤捐助款機關名稱已存在");
                return;
            }


            tmp_RptInputDtl = (List<tsbRptInputDataDtlDTO>)ViewState["tmp_RptInputDtl"];

            tsbRptInputDataDtlDTO _tmp_RptInputDtl = new tsbRptInputDataDtlDTO();
            // The new row gets the page's five keys so that the modify and delete lookups, which
            // match on those keys, can find it.
            _tmp_RptInputDtl.tsbYear = tsbYear;
            _tmp_RptInputDtl.tsbApplyNo = tsbApplyNo;
            _tmp_RptInputDtl.tsbApplySeq = tsbApplySeq;
            _tmp_RptInputDtl.tsbDecideNo = tsbDecideNo;
            _tmp_RptInputDtl.tsbDecideSeq = tsbDecideSeq;
            _tmp_RptInputDtl.tsbShareOrgName = tmpDI["tsbShareOrgNameEdit"];
            _tmp_RptInputDtl.tsbOtherNum = ToolsFun.StrFun.atoi(tmpDI["tsbOtherNum"]);

            // The row is added to the list object held in ViewState, so the total computed next
            // already includes it. For example, rows of 100 and 250 give 350.
            tmp_RptInputDtl.Add(_tmp_RptInputDtl);
            int otherNumTot = this.Compute_tsbOtherNumTot();

            TextBox txtOtherNumTot = FormView1.FindControl("txttsbOtherNumTot") as TextBox;
            txtOtherNumTot.Text = otherNumTot.ToString();

            // The entry boxes are cleared so the next row starts empty; the grid picks up the new
            // row in PreRender.
            txttsbShareOrgNameEdit.Text = "";
            txttsbOtherNum.Text = "";
        }

        protected void btnModifyRptInputDataDtl_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> tmpDI = new Dictionary<string, string>();
            Panel2.GetControlsValue(tmpDI);

            tmp_RptInputDtl = (List<tsbRptInputDataDtlDTO>)ViewState["tmp_RptInputDtl"];

            // tsbShareOrgName holds the name of the row being edited and tsbShareOrgNameEdit the
            // new name; rows are matched on the keys plus the current name, and names are kept
            // unique by the add and rename checks.
            tsbRptInputDataDtlDTO _tmp_RptInputDtl = tmp_RptInputDtl.Where(x => x.tsbYear == tsbYear && x.tsbApplyNo == tsbApplyNo && x.tsbApplySeq == tsbApplySeq && x.tsbDecideNo == tsbDecideNo && x.tsbDecideSeq == tsbDecideSeq && x.tsbShareOrgName == tmpDI["tsbShareOrgName"]).FirstOrDefault();
            if (_tmp_RptInputDtl == null)
            {
                JavaScriptExt.Alert("尚未選擇要修改的項目");
                return;
            }

            if (string.IsNullOrEmpty(tmpDI["tsbShareOrgNameEdit"]))
            {
                JavaScriptExt.Alert("分攤捐助款機關名稱未輸入");
                return;
            }

            // The duplicate check is skipped when the name is unchanged, because the row's own
            // name would otherwise always be found.
            if (tmpDI["tsbShareOrgNameEdit"] !=tmpDI["tsbShareOrgName"]
                &&this.Check_OrgName_Exist(tmpDI["tsbShareOrgNameEdit"]))
            {
                JavaScriptExt.Alert("分攤捐助款機關名稱已存在");
                return;
            }


            // The matched object sits inside the ViewState list, so changing it in place is enough
            // for the change to persist.
            _tmp_RptInputDtl.tsbShareOrgName = tmpDI["tsbShareOrgNameEdit"];
            _tmp_RptInputDtl.tsbOtherNum = ToolsFun.StrFun.atoi(tmpDI["tsbOtherNum"]);

            int otherNumTot = this.Compute_tsbOtherNumTot();
            TextBox txtOtherNumTot = FormView1.FindControl("txttsbOtherNumTot") as TextBox;
            txtOtherNumTot.Text = otherNumTot.ToString();
        }

        protected void btnDeleteRptInputDataDtl_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> tmpDI = new Dictionary<string, string>();
            Panel2.GetControlsValue(tmpDI);

            tmp_RptInputDtl = (List<tsbRptInputDataDtlDTO>)ViewState["tmp_RptInputDtl"];

            // Uses the same lookup as modify: the row is found by its current name in
            // tsbShareOrgName, and nothing is removed if no row is selected.
            tsbRptInputDataDtlDTO _tmp_RptInputDtl = tmp_RptInputDtl.Where(x => x.tsbYear == tsbYear && x.tsbApplyNo == tsbApplyNo && x.tsbApplySeq == tsbApplySeq && x.tsbDecideNo == tsbDecideNo && x.tsbDecideSeq == tsbDecideSeq && x.tsbShareOrgName == tmpDI["tsbShareOrgName"]).FirstOrDefault();
            if (_tmp_RptInputDtl == null)
            {
                JavaScriptExt.Alert("尚未選擇要修改的項目");
                return;
            }

            // Removes the row from the working list only; the stored rows are removed on save,
            // when all detail rows for the keys are deleted and the list is inserted again.
            tmp_RptInputDtl.Remove(_tmp_RptInputDtl);

            // The total is recomputed from the remaining rows; an empty list gives 0.
            int otherNumTot = this.Compute_tsbOtherNumTot();
            TextBox txtOtherNumTot = FormView1.FindControl("txttsbOtherNumTot") as TextBox;
            txtOtherNumTot.Text = otherNumTot.ToString();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Validation runs before the transaction is opened, so an invalid date never starts
            // any database work.
            if (!Check_Data())
                return;


            // Every write below shares this scope; Complete runs only after the master and detail
            // writes have all succeeded, so any exception leaves the scope uncompleted and it
            // rolls back on dispose.
            using (TransactionScope ts = new TransactionScope())
            {

                tmp_RptInputDtl = (List<tsbRptInputDataDtlDTO>)ViewState["tmp_RptInputDtl"];

                try
                {

                    if (formStatus == "New")
                    {

                        // GetData builds the master DTO from the keys and the FormView inputs,
                        // including the total text box that the detail handlers keep updated.
                        tsbRptInputDataMDTO dto = this.GetData();

                        List<tsbRptInputDataMDTO> _DTOS = new List<tsbRptInputDataMDTO>();
                        _DTOS.Add(dto);
                        _tsbRptInputDataMService.NewData(_DTOS);


                        // New DTOs are built that copy only the name and amount and apply the
                        // page's keys, so every inserted row belongs to this master record.
                        List<tsbRptInputDataDtlDTO> new_tmpRptInputDtl = new List<tsbRptInputDataDtlDTO>();
                        foreach (var rpt in tmp_RptInputDtl)
                        {
                            tsbRptInputDataDtlDTO _tmp_RptInputDtl = new tsbRptInputDataDtlDTO();
                            _tmp_RptInputDtl.tsbYear = tsbYear;
                            _tmp_RptInputDtl.tsbApplyNo = tsbApplyNo;
                            _tmp_RptInputDtl.tsbApplySeq = tsbApplySeq;
                            _tmp_RptInputDtl.tsbDecideNo = tsbDecideNo;
                            _tmp_RptInputDtl.tsbDecideSeq = tsbDecideSeq;
                            _tmp_RptInputDtl.tsbShareOrgName = rpt.tsbShareOrgName;
                            _tmp_RptInputDtl.tsbOtherNum = rpt.tsbOtherNum;

                            new_tmpRptInputDtl.Add(_tmp_RptInputDtl);
                        }


                        // Delete-then-insert replaces the stored detail set, so after save the
                        // table matches the working list exactly, including rows removed on the
                        // page.
                        _tsbRptInputDataDtlService.DeleteDataByKeys(tsbYear, tsbDecideNo, tsbApplyNo, tsbApplySeq, tsbDecideSeq, null);
                        _tsbRptInputDataDtlService.NewData(new_tmpRptInputDtl);

                        ts.Complete();
                    }
                    else
                    {
                        tsbRptInputDataMDTO dto = this.GetData();

                        List<tsbRptInputDataMDTO> _DTOS = new List<tsbRptInputDataMDTO>();
                        _DTOS.Add(dto);
                        // The edit path differs from the new path only in calling EditData with
                        // the keys; the detail rows are rebuilt the same way.
                        _tsbRptInputDataMService.EditData(_DTOS, tsbDecideSeq, tsbApplyNo, tsbYear, tsbApplySeq, tsbDecideNo);


                        List<tsbRptInputDataDtlDTO> new_tmpRptInputDtl = new List<tsbRptInputDataDtlDTO>();
                        foreach (var rpt in tmp_RptInputDtl)
                        {
                            tsbRptInputDataDtlDTO _tmp_RptInputDtl = new tsbRptInputDataDtlDTO();
                            _tmp_RptInputDtl.tsbYear = tsbYear;
                            _tmp_RptInputDtl.tsbApplyNo = tsbApplyNo;
                            _tmp_RptInputDtl.tsbApplySeq = tsbApplySeq;
                            _tmp_RptInputDtl.tsbDecideNo = tsbDecideNo;
                            _tmp_RptInputDtl.tsbDecideSeq = tsbDecideSeq;
                            _tmp_RptInputDtl.tsbShareOrgName = rpt.tsbShareOrgName;
                            _tmp_RptInputDtl.tsbOtherNum = rpt.tsbOtherNum;

                            new_tmpRptInputDtl.Add(_tmp_RptInputDtl);
                        }


                        _tsbRptInputDataDtlService.DeleteDataByKeys(tsbYear, tsbDecideNo, tsbApplyNo, tsbApplySeq, tsbDecideSeq, null);
                        _tsbRptInputDataDtlService.NewData(new_tmpRptInputDtl);

                        ts.Complete();
                    }


                    // The script runs after a 50 ms delay: it shows a message, reloads the parent
                    // page with "&WIN=0" appended to its URL, and closes the hosting window in the
                    // parent.
                    string successJS = @"
setTimeout(function(){
    alert('資料更新成功！');
    parent.location.href = parent.location.href + encodeURI('&WIN=0');
    parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose();
}, 50);
";
                    JavaScriptExt.RegisterStartupJS("save", successJS);
                }
                catch (Exception ex)
                {
                    string msg = "資料儲存發生錯誤！" + Environment.NewLine;
                    // When there is an inner exception, its message is shown instead of the outer
                    // one; either message is passed through DBConver.ToErrorMsg before the alert.
                    if (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        msg += DBConver.ToErrorMsg(ex.Message);
                    }
                    else
                        msg += DBConver.ToErrorMsg(ex.Message);

                    JavaScriptExt.Alert(msg);
                }
            }
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            using (TransactionScope ts = new TransactionScope())
            {
                try
                {
                    // The master row and its detail rows are deleted in the same scope, so both
                    // deletions commit together or neither does.
                    _tsbRptInputDataMService.DeleteDataByKeys(tsbDecideSeq, tsbApplyNo, tsbYear, tsbApplySeq, tsbDecideNo);
                    _tsbRptInputDataDtlService.DeleteDataByKeys(tsbYear, tsbDecideNo, tsbApplyNo, tsbApplySeq, tsbDecideSeq, null);
               

                    ts.Complete();

                    string successJS = @"
setTimeout(function(){
    alert('刪除成功！');
    parent.location.href = parent.location.href + encodeURI('&WIN=0');
    parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose();
}, 50);
";
                    JavaScriptExt.RegisterStartupJS("delete", successJS);
                }
                catch (Exception ex)
                {
                    string msg = "資料刪除發生錯誤！" + Environment.NewLine;
                    if (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        msg += DBConver.ToErrorMsg(ex.Message);
                    }
                    else
                        msg += DBConver.ToErrorMsg(ex.Message);

                    JavaScriptExt.Alert(msg);
                }
            }
        }

        public tsbRptInputDataMDTO GetData()
        {
            Dictionary<string, string> tmpDI = new Dictionary<string, string>();
            // Reads all FormView inputs into tmpDI, keyed by control name without the "txt"
            // prefix.
            FormView1.GetControlsValue(tmpDI);

            tsbRptInputDataMDTO _tsbRptInputDataM = new tsbRptInputDataMDTO();
            _tsbRptInputDataM.tsbYear = tsbYear;
            _tsbRptInputDataM.tsbApplyNo = tsbApplyNo;
            _tsbRptInputDataM.tsbApplySeq = tsbApplySeq;
            _tsbRptInputDataM.tsbDecideNo = tsbDecideNo;
            _tsbRptInputDataM.tsbDecideSeq = tsbDecideSeq;

            // The total is read back from its text box rather than recomputed from the list, so it
            // holds whatever the last detail handler wrote there or the value first bound.
            _tsbRptInputDataM.tsbOtherNumTot = ToolsFun.StrFun.atoi(tmpDI["tsbOtherNumTot"]);
            _tsbRptInputDataM.tsbSelfNum = ToolsFun.StrFun.atoi(tmpDI["tsbSelfNum"]);

          

            // The dates are parsed from the text boxes into nullable values; Check_Data has
            // already rejected the null case before save calls this.
            _tsbRptInputDataM.tsbStartDate = FormView1.GetControlValue("txttsbStartDate", EnumExt.ControlValueType.DateTime).ToString().GetDateTimeNullable();
            _tsbRptInputDataM.tsbEndDate = FormView1.GetControlValue("txttsbEndDate", EnumExt.ControlValueType.DateTime).ToString().GetDateTimeNullable();
          

            return _tsbRptInputDataM;
        }

        private int Compute_tsbOtherNumTot()
        {
            int tmpOtherNumTot = 0;

            // Reads the list straight from ViewState, so it sees changes made through
            // tmp_RptInputDtl earlier in the same request.
            foreach (var rptDtl in (List<tsbRptInputDataDtlDTO>)ViewState["tmp_RptInputDtl"])
            {
                tmpOtherNumTot += rptDtl.tsbOtherNum;
            }
            return tmpOtherNumTot;
        }

        private bool Check_OrgName_Exist(string name)
        {
            bool exist = false;

            // Queries the stored detail rows on every call, so a name saved by another request is
            // also caught.
            List<tsbRptInputDataDtlDTO> DBdtl = _tsbRptInputDataDtlService.SelectDataByKeys(tsbYear, tsbDecideNo, tsbApplyNo, tsbApplySeq, tsbDecideSeq, null).ToList();
            foreach (var dtl in DBdtl)
            {
                if (dtl.tsbShareOrgName == name)
                {
                    exist = true;
                    break;
                }
            }

            if (!exist)
            {
                // Then the working list is searched, which catches rows added on the page but not
                // yet saved.
                foreach (var cur in (List<tsbRptInputDataDtlDTO>)ViewState["tmp_RptInputDtl"])
                {
                    if (cur.tsbShareOrgName == name)
                    {
                        exist = true;
                        break;
                    }
                }
            }

            return exist;
        }
        protected void btnClose_Click1(object sender, EventArgs e)
        {
            // Same reload-and-close script as after save, without the message, so nothing is
            // written to the database.
            string successJS = @"
setTimeout(function(){
    parent.location.href = parent.location.href + encodeURI('&WIN=0');
    parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose();
}, 50);
";
            JavaScriptExt.RegisterStartupJS("close", successJS);
        }
        #region 資料檢核

        protected bool Check_Data()
        {
            bool ret = true;

            TextBox txtStartDate = FormView1.FindControl("txttsbStartDate") as TextBox;
            TextBox txtEndDate = FormView1.FindControl("txttsbEndDate") as TextBox;

            // The two empty-field checks only set ret, so both alerts can appear together; the
            // format checks that follow return at the first failure.
            if (txtStartDate.Text.Equals(""))
            {
                JavaScriptExt.Alert("活動起始日為必填");
                ret = false;
            }
            if (txtEndDate.Text.Equals(""))
            {
                JavaScriptExt.Alert("活動結束日為必填");
                ret = false;
            }

            // 日期檢查
            if (!txtStartDate.Text.IsValidDate())
            {
                JavaScriptExt.Alert("活動起始日期格式錯誤");
                return false;
            }
            if (!txtEndDate.Text.IsValidDate())
            {
                JavaScriptExt.Alert("活動結束日期格式錯誤");
                return false;
            }

            // The dates are parsed again the same way GetData does, so a value that passes the
            // text check but cannot be converted still blocks the save.
            DateTime? StartDate = FormView1.GetControlValue("txttsbStartDate", EnumExt.ControlValueType.DateTime).ToString().GetDateTimeNullable();
            DateTime? EndDate = FormView1.GetControlValue("txttsbEndDate", EnumExt.ControlValueType.DateTime).ToString().GetDateTimeNullable();
            if (!StartDate.HasValue)
            {
                JavaScriptExt.Alert("活動起始日期格式錯誤");
                return false;
            }
            if (!EndDate.HasValue)
            {
                JavaScriptExt.Alert("活動結束日期格式錯誤");
                return false;
            }
            return ret;
        }
        #endregion

        #region 前端顯示控制
        private void SetControl_Status(bool status)
        {
            // Passing true gives edit mode, with save and the detail buttons shown and the delete
            // button hidden; passing false gives the reverse and disables Panel2.
            btnDelete.Visible = !status;
            btnSave.Visible = status;
            btnAddRptInputDataDtl.Visible = status;
            btnModifyRptInputDataDtl.Visible = status;
            btnDeleteRptInputDataDtl.Visible = status;
            Panel2.SetControlsEnable(status);
        }
        #endregion

        public string ConverDate_ADtoROC(Object tmpDate)
        {
            // The value is split on '/' and the first part is taken as the year. For example,
            // "2023/05/01" gives ["2023","05","01"], and the year becomes 2023 - 1911 = 112, so
            // the result is "112/05/01".
            string[] tmpDateAry = tmpDate.ToString().Split('/');
            //防呆0001/01/01
            if (tmpDateAry[0].Length == 4 && tmpDateAry[0] != "0001")
            {
                tmpDateAry[0] = (ToolsFun.StrFun.atoi(tmpDateAry[0]) - 1911).ToString();
                return tmpDateAry[0] + '/' + tmpDateAry[1] + '/' + tmpDateAry[2];
            }
            // An empty string is returned when the first part is not four characters long or is
            // "0001", so such values show as blank.
            return "";
        }
    }
}
