// Stand-in for the maker's shared ToolsFun library: number and Minguo date conversions.
using System;
using System.Globalization;
using MyLibrary;

namespace ToolsFun
{
    public static class StrFun
    {
        /// <summary>The value as an int; 0 when it is empty or not a whole number.</summary>
        public static int atoi(object pValue)
        {
            int result;
            return pValue != null && int.TryParse(pValue.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        /// <summary>A Minguo date (yyy/M/d) as AD date text, yyyy-MM-dd as the stored dates; "" when it is no date.</summary>
        public static string StrToDate(this string pValue)
        {
            DateTime date;
            return DateTimeExt.IsValidDateTime(pValue, out date) ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
        }
    }
}
