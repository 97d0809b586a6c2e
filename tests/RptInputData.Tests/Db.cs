/*
 * Builds SQLite databases for the tests. Create runs the schema script into a fresh temp file, and
 * App points at the running application's file. Item and Record add decision items and stored
 * records by formatting their values straight into SQL. Every read and write goes through Scalar,
 * which opens a new connection for each call, so no connection is held between calls.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace RptInputData.Tests
{
    /// <summary>Rows the tests write into a stand-in database made from the schema.</summary>
    public class Db
    {
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        public readonly string ConnectionString;

        public Db(string pPath)
        {
            ConnectionString = "Data Source=" + pPath + ";Version=3;Default Timeout=30";
        }

        /// <summary>A new database file with the schema only.</summary>
        public static Db Create()
        {
            string path = Path.Combine(Path.GetTempPath(), "rpid-" + Guid.NewGuid().ToString("N") + ".db");
            Db db = new Db(path);
            // The whole schema script goes through one Exec call.
            db.Exec(File.ReadAllText(Path.Combine(Root, "RptInputData", "schema.sql")));
            return db;
        }

        /// <summary>The database of the started application.</summary>
        public static Db App()
        {
            return new Db(Path.Combine(Root, "RptInputData", "Web", "App_Data", "RptInputData.db"));
        }

        public object Scalar(string pSql)
        {
            using (var conn = new SqliteConnection(ConnectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(pSql, conn))
                    return cmd.ExecuteScalar();
            }
        }

        public void Exec(string pSql)
        {
            // Exec runs Scalar and drops its result, for statements whose value is not needed.
            Scalar(pSql);
        }

        /// <summary>Removes the rows of the applications numbered from pFrom to pFrom + 99.</summary>
        public void Clear(int pFrom)
        {
            // With pFrom = 500, each of the five tables loses its rows for applications 500
            // through 599.
            foreach (string table in new[] { "tsbApply", "tsbDecide", "tsbDecideDtl", "tsbRptInputDataM", "tsbRptInputDataDtl" })
                Exec("DELETE FROM " + table + " WHERE tsbApplyNo BETWEEN " + pFrom + " AND " + (pFrom + 99));
        }

        /// <summary>A decision item of year 114 (application pApplyNo, item pSeq), approved unless its codes say otherwise.</summary>
        public void Item(int pApplyNo, int pSeq, string pUnit, string pOutlay = "04379", string pPayeeNo = null, string pCaseKind = "1", string pDate = "2025-03-10")
        {
            // INSERT OR IGNORE lets several items of one application share the code, payee, apply
            // and decide rows, so a second item of application 7 adds only its tsbDecideDtl row. A
            // null pPayeeNo becomes SQL NULL, and any other value is quoted.
            Exec(string.Format(@"
INSERT OR IGNORE INTO codDepartName VALUES ('{2}', 'Unit {2}');
INSERT OR IGNORE INTO codPlanCode VALUES (114, '7001', 'Plan 7001', 2, 99);
INSERT OR IGNORE INTO codOutlayCode VALUES (114, '04379', 'Grant');
INSERT OR IGNORE INTO tsbPayee VALUES ('PK2', '2');
INSERT OR IGNORE INTO tsbApply VALUES (114, {0}, 'W{0}', 114, '7001', 'Trust {0}', '{2}', 'U{0}');
INSERT OR IGNORE INTO tsbDecide VALUES (114, {0}, 1, '{6}');
INSERT INTO tsbDecideDtl VALUES (114, {0}, {1}, 1, {1}, NULL, '{3}', {4}, 'Payee {0}-{1}', 1000, '{5}');",
                pApplyNo, pSeq, pUnit, pOutlay, pPayeeNo == null ? "NULL" : "'" + pPayeeNo + "'", pCaseKind, pDate));
        }

        /// <summary>A stored record for the item, with two detail rows.</summary>
        public void Record(int pApplyNo, int pSeq)
        {
            Exec(string.Format(@"
INSERT INTO tsbRptInputDataM VALUES (114, {0}, {1}, 1, {1}, 30, 5, NULL, NULL, NULL, NULL, '2025-04-01', '2025-09-30');
INSERT INTO tsbRptInputDataDtl VALUES (114, {0}, {1}, 1, {1}, 'Org A', 10);
INSERT INTO tsbRptInputDataDtl VALUES (114, {0}, {1}, 1, {1}, 'Org B', 20);", pApplyNo, pSeq));
        }

        private static string FindRoot(string pDir)
        {
            // Trimming the trailing '/' makes GetDirectoryName return the parent: ".../bin/Debug/"
            // becomes ".../bin/Debug", whose directory is ".../bin".
            return File.Exists(Path.Combine(pDir, "start.sh")) ? pDir : FindRoot(Path.GetDirectoryName(pDir.TrimEnd('/')));
        }
    }
}
