using System;

namespace RptInputData.Web.ViewModels.FrmRptInputData_tsbRptInputDataM
{
    /// <summary>
    /// 首頁 - 預設View頁面 - 提供讀取畫面設定的ViewModel
    /// </summary>
    [Serializable]
    public class DefaultPageSettingViewModel
    {
        public DefaultPageSettingViewModel()
        {
            // Ten rows per page unless page settings supply another size; Page_Load reads PageSize
            // from here for the pager.
            PageSize = 10;
        }
        /// <summary>
        /// 一頁秀幾筆
        /// </summary>
        public int PageSize { get; set; }

    }

    /// <summary>
    /// 首頁 - 修改View頁面 - 提供讀取畫面設定的ViewModel
    /// </summary>
    [Serializable]
    public class ModifyPageSettingViewModel
    {
    }

    /// <summary>
    /// 首頁 - 顯示View頁面 - 提供讀取畫面設定的ViewModel
    /// </summary>
    [Serializable]
    public class ViewPageSettingViewModel
    {
    }
}
