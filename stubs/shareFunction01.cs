// Stand-in for the maker's shared shareFunction01 library: rows to entities.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace shareFunction01
{
    public static class DataToEntity
    {
        /// <summary>Each row to a T, columns to properties by name ignoring case.</summary>
        public static List<T> ToList<T>(DataTable pTable) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow row in pTable.Rows)
            {
                T item = new T();
                foreach (DataColumn col in pTable.Columns)
                {
                    PropertyInfo prop = typeof(T).GetProperty(col.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (prop == null || !prop.CanWrite || row.IsNull(col))
                        continue;
                    Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    object value = row[col];
                    prop.SetValue(item, type == typeof(DateTime) && value is string
                        ? DateTime.Parse((string)value, CultureInfo.InvariantCulture)
                        : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                }
                list.Add(item);
            }
            return list;
        }
    }
}
