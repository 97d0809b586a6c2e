// Stand-in for the maker's shared DB.SystemData.DAT library: the menu rights of SYSROLELIMITM.
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using MyLibrary;

namespace DB.SystemData.DAT
{
    public static class SysDataDT
    {
        /// <summary>The menu's row (its columns by name); empty when the menu has none. A null role takes any role.</summary>
        public static SortedList GetMenuModeDT(string pMenuID, string pRoleID)
        {
            DataTable dt = DataBaseExt.SelectQueryData(
                "SELECT PK_MnuNo, PK_RoleNo, mnuMode FROM SYSROLELIMITM WHERE PK_MnuNo = @MnuNo AND (@RoleNo IS NULL OR PK_RoleNo = @RoleNo)",
                new[] { new SqlParameter("@MnuNo", pMenuID), new SqlParameter("@RoleNo", (object)pRoleID ?? System.DBNull.Value) });
            SortedList result = new SortedList();
            if (dt.Rows.Count > 0)
                foreach (DataColumn col in dt.Columns)
                    result[col.ColumnName] = dt.Rows[0][col];
            return result;
        }
    }
}
