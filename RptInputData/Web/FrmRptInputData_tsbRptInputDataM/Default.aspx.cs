/*
 * Lists report input records for a search panel and opens a modify window for a chosen record.
 * Page_Load checks menu access, reads the page mode, fills the dropdowns, and then either restores
 * or resets the search criteria kept in Session. Button handlers update those criteria and the
 * paging. Page_PreRender runs after the handlers, so every request ends with ReLoad, BindGridData
 * and BindPagination working from the latest SearchValue and PageBar. Row links carry
 * selectedIndex and pageIndex in the URL, and Page_Load reads them back on the next request.
 */
#region using

using Core.BaseForm;
using Core.Model;
using DB.SystemData.DAT;
using Unity;
using MyLibrary;
using RptInputData.Domain.DTOs;
using RptInputData.Interface.Service;
using RptInputData.Web.ViewModels.FrmRptInputData_tsbRptInputDataM;
using codPlanCodeT.Interface.Service;
using codPlanCodeT.Domain.DTOs;
using codDepartNameT.Interface.Service;
using codDepartNameT.Domain.DTOs;
using ToolsFun;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
#endregion using

namespace RptInputData.Web.FrmRptInputData_tsbRptInputDataM
{
    public partial class Default : basePage
    {
        #region DI-屬性服務

        /// <summary>
        /// Holds the current page of results. ReLoad fills it, and BindGridData and
        /// GridView1_RowDataBound read it later in the same request.
        /// </summary>
        private IEnumerable<tsbRptInputDataMDTO> _tsbRptInputDataM;

        [Dependency]
        public ItsbRptInputDataMService _tsbRptInputDataMService { get; set; }

        [Dependency]
        public IcodPlanCodeService _codPlanCodeService { get; set; }

        [Dependency]
        public IcodDepartNameService _codDepartNameService { get; set; }

        /// <summary>
        /// Kept in ViewState so it survives postbacks; it is set only on the first load, from the
        /// menu mode. The value "2" makes the unit dropdown selectable and starts it on the blank
        /// item.
        /// </summary>
        public string Mod
        {
            get
            {
                return ViewState["Mod"] != null ? ViewState["Mod"] as String : null;
            }
            set
            {
                ViewState["Mod"] = value;
            }
        }

        #endregion DI-屬性服務

        #region 搜尋Session

        /// <summary>
        /// Kept in Session rather than ViewState so the criteria outlive the request and can be
        /// restored when the page is reached again through a link carrying selectedIndex, pageIndex
        /// or WIN.
        /// </summary>
        private Dictionary<string, string> SearchValue
        {
            get
            {
                return Session["SearchValue_RPID"] != null ? (Dictionary<string, string>)Session["SearchValue_RPID"] : null;
            }
            set { Session["SearchValue_RPID"] = value; }
        }
        #endregion 搜尋Session

        #region PageSetting

        /// <summary>
        /// 頁面設定
        /// </summary>
        public DefaultPageSettingViewModel PageSetting { get; set; }

        /// <summary>
        /// Rebuilt on every request from the pageIndex and selectedIndex query values. ItemsCount
        /// starts at 0 until ReLoad stores the total.
        /// </summary>
        private PageBar PageBar { get; set; }

        #endregion PageSetting

        #region Page_PreRender

        /// <summary>
        /// Page_PreRender
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Runs after BindControlsData, which enables the unit dropdown, so this decides its
            // final state on every request.
            if (Mod.Equals("2"))
                ddltsbWorkUnitNo_RPID.Enabled = true;
            else
                ddltsbWorkUnitNo_RPID.Enabled = false;

            if (!IsPostBack)
            {
                // A tsbApplyWordNum query value starts a fixed search for that number alone.
                string _AppWordNo = Server.HtmlDecode(Request.QueryString["tsbApplyWordNum"]);

                #region 查詢字號自動搜尋
                //查詢字號自動搜尋
                if (!string.IsNullOrEmpty(_AppWordNo))
                {
                    this.txttsbApplyWordNum_RPID.Text = _AppWordNo;
                    // Index 0 is the blank unit item, so the unit does not narrow this search.
                    this.ddltsbWorkUnitNo_RPID.SelectedIndex = 0;

                    //清查詢條件，切換頁面使用
                    this.SearchValue = GetSearchData();
                    // Disables the search panel and hides both buttons, so the user cannot change
                    // this fixed search.
                    SetControl_Status(false);

                }
                #endregion 查詢字號自動搜尋
            }
            // These three calls must stay in this order: ReLoad fills the data and ItemsCount,
            // which the grid and the pagination attributes then read.
            ReLoad();
            BindGridData();
            BindPagination();

        }

        #endregion Page_PreRender

        #region Page_Load

        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 權限設定

            if (PageSetting == null)
            {
                // On a compiled ASP.NET page, GetType() is the generated page class, so
                // BaseType.Name is this class's name, "Default".
                PageSetting = WebPage.GetPageSettingsByModel<DefaultPageSettingViewModel>(base.GetType().BaseType.Name);
            }

            //設定Pagebar
            PageBar = new PageBar
            {
                PageSize = PageSetting.PageSize,
                PageIndex = QueryString.GetValue("pageIndex", true).GetInt(),
                ItemsCount = 0,
                SelectedIndex = QueryString.GetValue("selectedIndex", true).GetInt()
            };

            if (!IsPostBack)
            {
                //以MenuID 從 SYSROLELIMITM 找資料
                string MenuID = Request.QueryString["MenuID"];
                hdfMenuID.Value = MenuID;
                if (MenuID != null)
                {
                    // An empty PK_MnuNo in the returned list means the menu is not granted.
                    // Response.End then stops the request before any data is bound.
                    SortedList sl = SysDataDT.GetMenuModeDT(MenuID, null);
                    if (string.IsNullOrEmpty(string.Concat(sl["PK_MnuNo"])))
                    {
                        WebMsgFun.Show("您沒有權限進入此單元。");
                        Response.End();
                    }
                    else
                    {
                        string[] spMode = sl["mnuMode"].ToString().Split('&');
                        // Takes the first '&'-separated piece that contains "mod". For example, a
                        // mnuMode of "a=1&mod=2" gives "mod=2", and Mod becomes "2".
                        string gMod = spMode.Where(x => x.Contains("mod")).ToList()[0];
                        if (gMod.Length > 0)
                            Mod = gMod.Split('=')[1];
                    }
                }
                else
                {
                    WebMsgFun.Show("您沒有權限進入此單元。");
                    Response.End();
                }

                //繫結畫面上可依據選取值代入查詢的下拉選單欄位資料
                BindControlsData();



                #region Session 處理

                //有可能從顯示資料單元呼叫過來，有selectedIndex查詢就要顯示目前選取的紀錄
                //按鈕按下時，要回上一層，就清除目前Session內的值
                if (Request.Url.Query.IndexOf("selectedIndex") > -1 | Request.Url.Query.IndexOf("WIN") > -1 | Request.Url.Query.ToLower().IndexOf("pageindex") > -1 )
                    this.SetSearchValue(SearchValue);
                else
                {
                    // A fresh entry on page 0 clears the stored criteria in place. The check just
                    // below then rebuilds them from the default control values set by
                    // BindControlsData.
                    if (SearchValue != null && SearchValue.Count > 0 && PageBar.PageIndex == 0)
                        SearchValue.Clear();
                    else
                        this.SetSearchValue(SearchValue);
                }
                #endregion Session 處理

            }

            // Runs on postbacks as well, so SearchValue is never empty when ReLoad runs in
            // PreRender.
            if (SearchValue == null || SearchValue.Count == 0)
                SearchValue = GetSearchData();

            #endregion 權限設定
        }

        #endregion Page_Load

        #region Method

        /// <summary>
        /// 取得查詢結果
        /// </summary>
        public void ReLoad(Boolean isResetIndex = false)
        {

            int total = 0;
            // The year criterion always comes from Session, overriding any year taken from the
            // controls.
            if(SearchValue.ContainsKey("tsbYear"))
                SearchValue["tsbYear"] = Session["default_Year"].ToString();
            else
                SearchValue.Add("tsbYear", Session["default_Year"].ToString());

            // Paging is done by the service. It returns only the rows for PageIndex and PageSize,
            // and reports the full match count through total.
            _tsbRptInputDataM = _tsbRptInputDataMService.SelectDataWithSearchByPage(SearchValue, null, PageBar.PageIndex, PageBar.PageSize, out total);
            PageBar.ItemsCount = total;
        }



        /// <summary>
        /// 廻圈取得Control並填入資料
        /// </summary>
        /// <param name="Search">查詢值</param>
        public void SetSearchValue(Dictionary<string, string> Search)
        {
            if (Search != null)
            {
                // Only direct children of pnlSearch are visited.
                foreach (Control ctrl in this.pnlSearch.Controls)
                {
                    // Drops the first three characters of the client ID, for example "txt" or
                    // "ddl". "txttsbPayeeName_RPID" becomes "tsbPayeeName_RPID".
                    string ControlName = ctrl.ClientID.Substring(3);
                    // Uses the first key that contains that name. With no match this is the
                    // default pair, so the control gets a null value.
                    var searchOne = Search.FirstOrDefault(x => x.Key.Contains(ControlName));
                    if (ctrl is TextBox)
                        ((TextBox)ctrl).Text = searchOne.Value;

                    if (ctrl is DropDownList)
                        ((DropDownList)ctrl).SelectedValue = searchOne.Value;
                }
            }
        }

        /// <summary>
        /// 由後台資料表取得資料，帶入GRIDVIEW之前可在此修改顯示內容
        /// </summary>
        public void BindGridData()
        {
            // May be null before ReLoad has run. ReLoad is always called just before this in
            // Page_PreRender.
            this.GridView1.DataSource = _tsbRptInputDataM;

            this.GridView1.DataBind();
        }

        /// <summary>
        /// 處理頁面PageBar
        /// </summary>
        private void BindPagination()
        {
            // Exposes the paging state as HTML attributes on the rendered pagination element.
            divPagination.Attributes.Add("PageIndex", PageBar.PageIndex.ToString());
            divPagination.Attributes.Add("PageSize", PageBar.PageSize.ToString());
            divPagination.Attributes.Add("ItemsCount", PageBar.ItemsCount.ToString());
            divPagination.Attributes.Add("SelectedIndex", PageBar.SelectedIndex.ToString());
        }

        /// <summary>
        /// 廻圈取得查詢Control的值
        /// </summary>
        /// <returns>搜尋條件</returns>
        public Dictionary<string, string> GetSearchData()
        {
            // A new dictionary on every call, so assigning the result to SearchValue replaces the
            // stored criteria rather than merging with them.
            Dictionary<string, string> Search = new Dictionary<string, string>();

            this.pnlSearch.GetControlsValue(Search);

            return Search;

        }

        #endregion Method

        /// <summary>
        /// 繫結畫面上可依據選取值代入查詢的下拉選單欄位資料
        /// </summary>
        private void BindControlsData()
        {

            #region 經費來源代號

            ddltsbPlanCode_RPID.Items.Clear();
            ddltsbPlanCode_RPID.Enabled = true;
            // The session year selects which version of the plan codes to list, through
            // codCodeVer.
            int tmpSelectYear = StrFun.atoi(Session["default_Year"]);

            var nCodePlanCode = _codPlanCodeService.SelectAllData().Where(x => x.codCodeVer == tmpSelectYear);

            // The blank first item with an empty value stands for "no plan filter". btnClear_Click
            // selects it by that empty value.
            ddltsbPlanCode_RPID.Items.Add(new ListItem(".....", ""));
            foreach (codPlanCodeDTO item in nCodePlanCode)
            {
                // This rewrites the DTO's name in place. Code "A1" with name "X" shows as "[A1]
                // X".
                item.plnPlanName = "[" + item.plnPlanCode + "] " + item.plnPlanName;
                ListItem listItem = new ListItem(item.plnPlanName, item.plnPlanCode);
                // Entries whose plnLevelEnd is not 99 all share the value "0". Level-2 entries
                // with plnLevelEnd 99 keep their own code and get a full-width space as an indent.
                if (item.plnLevelEnd != 99)
                    listItem.Value = "0";
                else if (item.plnLevel == 2)
                    listItem.Text = "　" + listItem.Text;

                ddltsbPlanCode_RPID.Items.Add(listItem);
            }

            #endregion 經費來源代號

            #region 單位代號

            ddltsbWorkUnitNo_RPID.Items.Clear();
            ddltsbWorkUnitNo_RPID.Enabled = true;

            IEnumerable<codDepartNameDTO> nCodDepart = _codDepartNameService.SelectAllData();

            ddltsbWorkUnitNo_RPID.Items.Add(new ListItem("...............", ""));
            foreach (codDepartNameDTO item in nCodDepart)
            {
                item.dptName = "[" + item.dptCode + "] " + item.dptName;
                ListItem listItem = new ListItem(item.dptName, item.dptCode);
                ddltsbWorkUnitNo_RPID.Items.Add(listItem);
            }
            // Outside mode "2", the unit is preset to the user's session unit. PreRender also
            // disables the dropdown, so the search stays on that unit.
            if (!Mod.Equals("2"))
            {
                ddltsbWorkUnitNo_RPID.SelectedValue = Session["default_UnitNo"].ToString();
            }
            else
            {
                ddltsbWorkUnitNo_RPID.SelectedIndex = 0;
            }
            #endregion 單位代號

            #region 日期
            DateTime CurrentTime = DateTime.Today;

            // Compares the session year with the current Taiwan (Minguo) year, Gregorian minus
            // 1911. For example, 2024 gives "113". A past year defaults to its last day, such as
            // "112/12/31". The current year defaults to today without padding, such as "113/5/7".
            if (Session["default_Year"].ToString() != (CurrentTime.Year - 1911).ToString())

                this.txttsbDecideDate_RPID.Text = Session["default_Year"].ToString() + "/12/31";
            else
                this.txttsbDecideDate_RPID.Text = (CurrentTime.Year - 1911).ToString() + "/" + CurrentTime.Month + "/" + CurrentTime.Day;

            #endregion 日期

            #region 設定狀態

            // "0" and "1" are the setup-status values offered as filters. The blank item means any
            // status.
            ddlSetupStatus_RPID.Items.Clear();

            ddlSetupStatus_RPID.Items.Add(new ListItem("...............", ""));
            ddlSetupStatus_RPID.Items.Add(new ListItem("未設定", "0"));
            ddlSetupStatus_RPID.Items.Add(new ListItem("已設定", "1"));
            #endregion 設定狀態

        }

        /// <summary>
        /// 清單 - 內容欄位 - 明細Button按下
        /// 以Row代入陣列轉換成指定格式;如果Page內的Session要改變一定要在此紀錄，否則會遺失
        /// </summary>
        /// <param name="sender">control</param>
        /// <param name="e">值</param>
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Select")
            {
                // The command argument is taken as the row index within the current page's rows.
                int itmRowIndex = Convert.ToInt32(e.CommandArgument);

                GridViewRow gr = GridView1.Rows[itmRowIndex];
                Label tsbYear = gr.FindControl("lbltsbYear") as Label;
                Label tsbApplyNo = gr.FindControl("lbltsbApplyNo") as Label;
                Label tsbApplySeq = gr.FindControl("lbltsbApplySeq") as Label;
                Label tsbDecideNo = gr.FindControl("lbltsbDecideNo") as Label;
                Label tsbDecideSeq = gr.FindControl("lbltsbDecideSeq") as Label;
                Label lblSetupStats = gr.FindControl("lblSetupStats") as Label;
                string tsbMod = "";
                // tsbMod stays empty when the row has no lblSetupStats label; otherwise "X" means
                // New and any other text means Edit.
                if (lblSetupStats != null)
                {
                    if (lblSetupStats.Text == "X")
                        tsbMod = "New";
                    else
                        tsbMod = "Edit"; 
                }
                string tsbStatus = "";
                // Each call is passed the text built so far, only to decide whether to add "&".
                // For year 113, apply number 5 and nothing else, this gives
                // "tsbYear=113&tsbApplyNo=5&tsbApplySeq=&tsbDecideNo=&tsbDecideSeq=".
                tsbStatus += Get_Key_Value(tsbYear, tsbStatus, "tsbYear");
                tsbStatus += Get_Key_Value(tsbApplyNo, tsbStatus, "tsbApplyNo");
                tsbStatus += Get_Key_Value(tsbApplySeq, tsbStatus, "tsbApplySeq");
                tsbStatus += Get_Key_Value(tsbDecideNo, tsbStatus, "tsbDecideNo");
                tsbStatus += Get_Key_Value(tsbDecideSeq, tsbStatus, "tsbDecideSeq");
                

                // Both values are JavaScript-string-encoded before being put into the startup
                // script, so quotes in them cannot end the string literal.
                JavaScriptExt.RegisterStartupJS("Modify", "OpenModifyWindow('" + HttpUtility.JavaScriptStringEncode(tsbMod) + "','" + HttpUtility.JavaScriptStringEncode(tsbStatus) + "');");

            }
        }
        #region 取得隱藏key值
        /// <summary>
        /// 取得隱藏key值
        /// </summary>
        /// <param name="lbl">label</param>
        /// <param name="key">原本key值</param>
        private string Get_Key_Value(Label lbl, string key,string tag)
        {
            // Returns only the new "tag=value" segment, with a leading "&" when key is not empty,
            // and the caller appends it. A missing label still gives "tag=" so the key list always
            // has the same five entries.
            string StrKey = "";
            if (lbl != null)
            {
                if (key != "")
                    StrKey += "&";
                StrKey = StrKey + tag + "=" + lbl.Text;
            }
            else {
                if (key != "")
                    StrKey += "&";
                StrKey = StrKey + tag + "=";
            }


            return StrKey;
        }
        #endregion 取得隱藏key值



        /// <summary>
        /// 查詢按下鈕
        /// </summary>
        protected void btnList_Click(object sender, EventArgs e)
        {
            try
            {
                #region 檢查值
                // Only a filled date is checked; an empty date goes straight to the search.
                if (!string.IsNullOrEmpty(txttsbDecideDate_RPID.Text))
                {
                    DateTime CurrentTime = DateTime.Today;
                    // The lower bound is January 1 of the session year, or of the current Taiwan
                    // year, with two-digit month and day, for example "113/01/01".
                    DateTime differentiateDate = new DateTime(CurrentTime.Year, 1, 1);
                    string differentiateDateStr = "";
                    if (Session["default_Year"].ToString() != (CurrentTime.Year - 1911).ToString())
                    {
                        differentiateDateStr = Session["default_Year"].ToString() + "/" + differentiateDate.Month.ToString().PadLeft(2, '0') + "/" + differentiateDate.Day.ToString().PadLeft(2, '0');
                    }
                    else
                    {
                        differentiateDateStr = (differentiateDate.Year - 1911).ToString() + "/" + differentiateDate.Month.ToString().PadLeft(2, '0') + "/" + differentiateDate.Day.ToString().PadLeft(2, '0');
                    }
                    // This is a string comparison, not a date comparison. "113/12/31" against
                    // "113/01/01" differs first at '1' versus '0', so it passes.
                    if (txttsbDecideDate_RPID.Text.CompareTo(differentiateDateStr) < 0)
                    {
                        JavaScriptExt.Alert("日期小於起始日");
                        return;
                    }
                }
                #endregion 檢查值
                // New criteria start again at the first page with the first row selected. The
                // reload itself happens later, in Page_PreRender.
                this.SearchValue = GetSearchData();

                PageBar.PageIndex = 0;
                PageBar.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                string strErr = "資料查詢發生錯誤！" + Environment.NewLine;
                // The inner exception's message is preferred when there is one.
                if (ex.InnerException != null)
                {
                    strErr += DBConver.ToErrorMsg(ex.InnerException.Message);
                }
                else
                    strErr += DBConver.ToErrorMsg(ex.Message);

                JavaScriptExt.Alert(strErr);
            }
        }

        /// <summary>
        /// 清除按下鈕
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {


            // The unit dropdown and the date box are left as they are.
            txttsbApplyWordNum_RPID.Text = "";
            txttsbWorkUserNo_RPID.Text = "";
            txttsbTrustSubsidyName_RPID.Text = "";
            txttsbPayeeName_RPID.Text = "";
            ddltsbPlanCode_RPID.SelectedValue = "";
            ddlSetupStatus_RPID.SelectedValue = "";
            // The search is rebuilt from the now-cleared controls, so the unit and date still apply.
            SearchValue = GetSearchData();


        }

        /// <summary>
        /// 在輸出至PagePar前要先處理一些事情，如：隱藏欄、選取反黃
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow row = e.Row;
            tsbRptInputDataMDTO DataItem = row.DataItem as tsbRptInputDataMDTO;

            // Header, footer and empty-data rows are skipped, and so are all rows when there is no
            // data.
            if (row.RowType == DataControlRowType.DataRow && _tsbRptInputDataM != null && _tsbRptInputDataM.Count() > 0)
            {

                if ((row.RowState & DataControlRowState.Selected) == DataControlRowState.Selected)
                    row.SetControlValue("hlkSelect", "V");

                //Create Link
                string sUrl = Server.HtmlDecode(Server.UrlDecode(Request.RawUrl));
                string UrlWithIndex = "";
                HyperLink hlkSelect = row.FindControl("hlkSelect") as HyperLink;

                if (hlkSelect != null)
                {
                    // An existing index is replaced up to the next "&"; "&WIN=0" is removed so the
                    // link does not count as a return from the window.
                    Regex selectRegex = new Regex(@"selectedIndex=[^&]*");
                    if (selectRegex.IsMatch(sUrl))
                    {
                        //Update the selectedIndex in url
                        UrlWithIndex = selectRegex.Replace(sUrl.Replace("&WIN=0", ""), "selectedIndex=" + e.Row.RowIndex);
                    }
                    else
                    {
                        //Add selectedIndex to url
                        string tmpUrl = sUrl.Replace("&WIN=0", "");
                        // Chooses "&" or "?" depending on whether the URL already has a query
                        // string.
                        string tmpQueryMark = (sUrl.IndexOf("?") > -1 ? "&" : "?");
                        string tmpIndex = string.Format("selectedIndex={0}", row.RowIndex);
                        UrlWithIndex = tmpUrl + tmpQueryMark + tmpIndex;
                    }

                    // On the first page, any stale pageIndex in the URL is reset to 0 so the link
                    // stays on page 0.
                    if (PageBar.PageIndex == 0)
                    {
                        Regex pageRegex = new Regex(@"pageIndex=[^&]*");
                        if (pageRegex.IsMatch(UrlWithIndex)) UrlWithIndex = pageRegex.Replace(UrlWithIndex, "pageIndex=0");

                    }
                    hlkSelect.NavigateUrl = UrlWithIndex;
                }

                // Marks the row named by the URL's selectedIndex as well as a row in the
                // GridView's selected state.
                if (PageBar.SelectedIndex == row.RowIndex) hlkSelect.Text = "V";

                string strMod = "";

                // Here the mode comes from the DTO's SetupStatus "0", whereas GridView1_RowCommand
                // decides it from the label text "X".
                if (DataItem.SetupStatus =="0")
                    strMod = "New";
                else
                    strMod = "Edit";
                // For example, "113_5_1_7_2_Edit": year, apply number and sequence, decide number
                // and sequence, then the mode.
                string toolTip = DataItem.tsbYear + "_" + DataItem.tsbApplyNo + "_" + DataItem.tsbApplySeq + "_" + DataItem.tsbDecideNo + "_" + DataItem.tsbDecideSeq + "_" + strMod;
                // Set Tool tip
                row.SetControlToolTip(toolTip);
            }
        }

        /// <summary>
        /// 搜尋條件設定
        /// </summary>
        /// <param name="status"></param>
        private void SetControl_Status(bool status)
        {
            // Passing true re-enables the panel and shows the buttons. Within this page it is
            // called only with false.
            this.pnlSearch.SetControlsEnable(status);
            this.btnList.Visible = status;
            this.btnClear.Visible = status;

        }
        #region 日期轉換
        /// <summary>
        /// 日期轉換
        /// </summary>
        public string ADtoToTaiwan(string tmpDate)
        {
            try
            {
                // An empty input, or any parse or conversion failure caught below, returns an
                // empty string instead of throwing.
                if (tmpDate != "")
                {
                    DateTime tmpAD = Convert.ToDateTime(tmpDate);

                    DateTime tmpTW;
                    DateTimeExt.IsValidDateTime(DateTimeExt.ToTaiwanCalendar(tmpAD), out tmpTW);
                    // Formats as a Taiwan year plus Chinese year, month and day markers, unpadded.
                    // For example, 2024-05-07 gives "113年5月7日".
                    return (tmpTW.Year - 1911) + "年" + tmpTW.Month + "月" + tmpTW.Day + "日";
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }



        }
        #endregion 日期轉換
    }
}
