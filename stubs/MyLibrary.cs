// Stand-in for the maker's shared MyLibrary: database, SQL text, page, message, date and
// control helpers, only the members the pages and repositories call.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Stubs;

namespace MyLibrary
{
    public static class DataBaseExt
    {
        private static string _connectionString;

        /// <summary>The "DBConnectionString" entry of the configuration unless set.</summary>
        public static string ConnectionString
        {
            get { return _connectionString ?? ConfigurationManager.ConnectionStrings["DBConnectionString"].ConnectionString; }
            set { _connectionString = value; }
        }

        public static DataTable SelectQueryData(string pSql, SqlParameter[] pParameters)
        {
            // Only each SqlParameter's name and value are passed on, and the SQL runs on SQLite
            // through SqlBridge; SqlClient against SQL Server would also apply the parameter's
            // type, size and direction.
            return SqlBridge.Query(ConnectionString, pSql, pParameters.Select(p => new KeyValuePair<string, object>(p.ParameterName, p.Value)));
        }
    }

    public static class StringExt
    {
        /// <summary>The query becomes the derived table A, so callers filter and sort on A.column.</summary>
        public static string SelectExtension(this string pSql, string pSELECT, string pWHERE, string pORDER)
        {
            return "SELECT " + (string.IsNullOrWhiteSpace(pSELECT) ? "*" : pSELECT) + " FROM (" + pSql + "\n) A\nWHERE 1 = 1\n" + pWHERE
                + (string.IsNullOrWhiteSpace(pORDER) ? "" : "\nORDER BY " + pORDER);
        }

        public static string DeleteSqlExtension(this string pSql, string pWHERE)
        {
            return pSql + "\n" + pWHERE;
        }

        public static string UpdateSqlExtension(this string pSql, string pSET, string pWHERE)
        {
            if (!string.IsNullOrWhiteSpace(pSET))
                pSql = new System.Text.RegularExpressions.Regex(@"\bSET\b").Replace(pSql, "SET " + pSET + ",", 1);
            return pSql + "\n" + pWHERE;
        }

        public static int GetInt(this string pValue)
        {
            int result;
            return int.TryParse(pValue, out result) ? result : 0;
        }

        public static DateTime? GetDateTimeNullable(this string pValue)
        {
            DateTime result;
            return DateTime.TryParse(pValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : (DateTime?)null;
        }

        /// <summary>A Minguo date as the pages show it (yyy/M/d).</summary>
        public static bool IsValidDate(this string pValue)
        {
            DateTime result;
            return DateTimeExt.IsValidDateTime(pValue, out result);
        }
    }

    public static class DateTimeExt
    {
        public static string ToTaiwanCalendar(DateTime pDate)
        {
            return (pDate.Year - 1911) + pDate.ToString("/MM/dd", CultureInfo.InvariantCulture);
        }

        /// <summary>Reads a Minguo date (yyy/M/d) into its AD date.</summary>
        public static bool IsValidDateTime(string pValue, out DateTime pDate)
        {
            pDate = DateTime.MinValue;
            string[] parts = (pValue ?? "").Split('/');
            int y, m, d;
            if (parts.Length != 3 || !int.TryParse(parts[0], out y) || !int.TryParse(parts[1], out m) || !int.TryParse(parts[2], out d)
                || y < 1 || y + 1911 > 9999 || m < 1 || m > 12 || d < 1 || d > DateTime.DaysInMonth(y + 1911, m))
                return false;
            pDate = new DateTime(y + 1911, m, d);
            return true;
        }
    }

    public static class EnumExt
    {
        public enum ControlValueType
        {
            String,
            DateTime
        }
    }

    public static class WebPage
    {
        /// <summary>A page's settings: the model's defaults, overridden by appSettings "page.Property".</summary>
        public static T GetPageSettingsByModel<T>(string pPageName) where T : new()
        {
            T model = new T();
            foreach (var prop in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                string value = ConfigurationManager.AppSettings[pPageName + "." + prop.Name];
                if (value != null)
                    prop.SetValue(model, Convert.ChangeType(value, prop.PropertyType, CultureInfo.InvariantCulture));
            }
            return model;
        }
    }

    public static class QueryString
    {
        public static string GetValue(string pKey, bool pIsHtmlDecode)
        {
            string value = HttpContext.Current.Request.QueryString[pKey];
            return pIsHtmlDecode ? HttpUtility.HtmlDecode(value) : value;
        }
    }

    public static class WebMsgFun
    {
        /// <summary>Writes an alert straight into the response.</summary>
        public static void Show(string pMessage)
        {
            HttpContext.Current.Response.Write("<script type=\"text/javascript\">alert('" + HttpUtility.JavaScriptStringEncode(pMessage) + "');</script>");
        }
    }

    public static class JavaScriptExt
    {
        public static void RegisterStartupJS(string pKey, string pScript)
        {
            Page page = (Page)HttpContext.Current.Handler;
            page.ClientScript.RegisterStartupScript(page.GetType(), pKey, pScript, true);
        }

        public static void Alert(string pMessage)
        {
            RegisterStartupJS("alert_" + pMessage, "alert('" + HttpUtility.JavaScriptStringEncode(pMessage) + "');");
        }
    }

    public static class DBConver
    {
        /// <summary>A key violation reads as a duplicate record; other messages pass as they are.</summary>
        public static string ToErrorMsg(string pMessage)
        {
            return pMessage.IndexOf("constraint", StringComparison.OrdinalIgnoreCase) >= 0 ? "資料重複，無法儲存" : pMessage;
        }
    }

    public static class ControlExt
    {
        /// <summary>Collects every input under the control, keyed by its ID less the 3-letter prefix.</summary>
        public static void GetControlsValue(this Control pParent, Dictionary<string, string> pValues)
        {
            foreach (Control ctrl in pParent.Controls)
            {
                if (ctrl.ID != null && ctrl.ID.Length > 3 && (ctrl is TextBox || ctrl is ListControl || ctrl is HiddenField))
                    pValues[ctrl.ID.Substring(3)] = ValueOf(ctrl);
                GetControlsValue(ctrl, pValues);
            }
        }

        public static void SetControlsEnable(this Control pParent, bool pEnable)
        {
            foreach (Control ctrl in pParent.Controls)
            {
                if (ctrl is WebControl)
                    ((WebControl)ctrl).Enabled = pEnable;
                SetControlsEnable(ctrl, pEnable);
            }
        }

        public static void SetControlsEnable(this Control pParent, string pID, bool pEnable)
        {
            WebControl ctrl = Find(pParent, pID) as WebControl;
            if (ctrl != null)
                ctrl.Enabled = pEnable;
        }

        public static object GetControlValue(this Control pParent, string pID, EnumExt.ControlValueType pType)
        {
            string value = ValueOf(Find(pParent, pID));
            DateTime date;
            if (pType == EnumExt.ControlValueType.DateTime)
                return DateTimeExt.IsValidDateTime(value, out date) ? date.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) : "";
            return value;
        }

        public static void SetControlValue(this Control pParent, string pID, string pValue)
        {
            Control ctrl = Find(pParent, pID);
            if (ctrl is ITextControl)
                ((ITextControl)ctrl).Text = pValue;
            else if (ctrl is HyperLink)
                ((HyperLink)ctrl).Text = pValue;
        }

        public static void SetControlToolTip(this WebControl pControl, string pToolTip)
        {
            pControl.ToolTip = pToolTip;
        }

        private static Control Find(Control pParent, string pID)
        {
            Control found = pParent.FindControl(pID);
            if (found != null)
                return found;
            foreach (Control ctrl in pParent.Controls)
                if ((found = Find(ctrl, pID)) != null)
                    return found;
            return null;
        }

        private static string ValueOf(Control pControl)
        {
            if (pControl is ListControl)
                return ((ListControl)pControl).SelectedValue;
            if (pControl is HiddenField)
                return ((HiddenField)pControl).Value;
            return pControl is ITextControl ? ((ITextControl)pControl).Text : null;
        }
    }
}
