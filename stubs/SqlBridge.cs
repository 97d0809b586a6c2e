// Stand-in for SQL Server: runs the program's T-SQL on SQLite through Mono.Data.Sqlite.
// The given SQL stays as written; the few T-SQL forms it uses are turned into SQLite's here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Transactions;
using Mono.Data.Sqlite;

namespace Stubs
{
    public static class SqlBridge
    {
        // Two connections enlisted in one TransactionScope abort it, so a scope keeps one connection.
        private static readonly Dictionary<string, SqliteConnection> ScopeConnections = new Dictionary<string, SqliteConnection>();

        /// <summary>
        /// SQL Server runs this T-SQL as written; here only five forms are rewritten for SQLite and
        /// anything else passes unchanged, and a + becomes || only next to a quote, so + between
        /// two text columns stays numeric addition in SQLite.
        /// </summary>
        public static string Translate(string pSql)
        {
            string sql = Regex.Replace(pSql, @"\bTOP\s+100\s+PERCENT\b", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(?<='\s*)\+|\+(?=\s*')", "||");
            sql = Regex.Replace(sql, @"\bDELETE\s+(\w+)\s+FROM\s+(\w+)\s+\1\b", "DELETE FROM $2 AS $1", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"\bUPDATE\s+(\w+)\s+SET\b(.*?)\bFROM\s+(\w+)\s+\1\b", "UPDATE $3 AS $1 SET$2", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public static DataTable Query(string pConnectionString, string pSql, IEnumerable<KeyValuePair<string, object>> pParameters)
        {
            return Run(pConnectionString, pSql, pParameters, cmd =>
            {
                DataTable dt = new DataTable();
                using (IDataReader reader = cmd.ExecuteReader())
                    dt.Load(reader);
                return dt;
            });
        }

        public static int Execute(string pConnectionString, string pSql, IEnumerable<KeyValuePair<string, object>> pParameters)
        {
            return Run(pConnectionString, pSql, pParameters, cmd => cmd.ExecuteNonQuery());
        }

        private static T Run<T>(string pConnectionString, string pSql, IEnumerable<KeyValuePair<string, object>> pParameters, Func<SqliteCommand, T> pAction)
        {
            Transaction scope = Transaction.Current;
            SqliteConnection conn = scope == null ? Open(pConnectionString) : ScopeConnection(scope, pConnectionString);
            try
            {
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = Translate(pSql);
                    foreach (var p in pParameters)
                        cmd.Parameters.AddWithValue(p.Key, ToDbValue(p.Value));
                    return pAction(cmd);
                }
            }
            finally
            {
                if (scope == null)
                    conn.Dispose();
            }
        }

        private static SqliteConnection ScopeConnection(Transaction pScope, string pConnectionString)
        {
            string key = pScope.TransactionInformation.LocalIdentifier + "|" + pConnectionString;
            lock (ScopeConnections)
            {
                SqliteConnection conn;
                if (!ScopeConnections.TryGetValue(key, out conn))
                {
                    conn = Open(pConnectionString);
                    ScopeConnections[key] = conn;
                    pScope.TransactionCompleted += (s, e) =>
                    {
                        lock (ScopeConnections)
                            ScopeConnections.Remove(key);
                        conn.Dispose();
                    };
                }
                return conn;
            }
        }

        private static SqliteConnection Open(string pConnectionString)
        {
            SqliteConnection conn = new SqliteConnection(pConnectionString);
            conn.Open();
            return conn;
        }

        // Dates are kept as yyyy-MM-dd text, so they compare right with the dates the pages give.
        private static object ToDbValue(object pValue)
        {
            // DateTime values are bound as text, yyyy-MM-dd when the time is midnight, whereas
            // SqlClient would send a typed date value to SQL Server.
            if (pValue == null)
                return DBNull.Value;
            if (pValue is DateTime)
            {
                DateTime d = (DateTime)pValue;
                return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
            }
            return pValue;
        }
    }
}
