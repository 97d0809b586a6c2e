/*
 * Tests the setting window Modify.aspx. Open loads one item's keys in mode New, Edit or Del, and
 * Browser clicks drive it from there. Outcomes are checked three ways: the window's HTML through
 * Details, the stored rows through the SQL in Stored, and the list page's status through
 * ListStatus. The tests share apply numbers 9800 to 9805 and each uses its own unit.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace RptInputData.Tests
{
    /// <summary>The setting window (Modify.aspx) over HTTP, on rows written into the started application's database.</summary>
    public class SettingWindowTests
    {
        private readonly Db _db = Db.App();
        private readonly Browser _browser = new Browser();

        private string Open(string pMode, int pApplyNo)
        {
            // Every key is fixed except the apply number: year 114, sequence 1, decide number 1,
            // decide sequence 1.
            return _browser.Get("Modify.aspx?formStatus=" + pMode + "&tsbYear=114&tsbApplyNo=" + pApplyNo + "&tsbApplySeq=1&tsbDecideNo=1&tsbDecideSeq=1");
        }

        private string Stored(int pApplyNo)
        {
            // Gives "other self start end" for the master row, or "" when there is none (or when a
            // column is null, since || then yields null), followed by " /", followed by the detail
            // rows as "name count" joined by ", ". Nothing stored gives " /".
            return _db.Scalar("SELECT IFNULL((SELECT tsbOtherNumTot || ' ' || tsbSelfNum || ' ' || tsbStartDate || ' ' || tsbEndDate FROM tsbRptInputDataM WHERE tsbApplyNo = " + pApplyNo + "), '')"
                + " || ' /' || IFNULL((SELECT GROUP_CONCAT(tsbShareOrgName || ' ' || tsbOtherNum, ', ') FROM tsbRptInputDataDtl WHERE tsbApplyNo = " + pApplyNo + "), '')") as string;
        }

        private string ListStatus(int pApplyNo)
        {
            // A separate Browser is used so the window's cookies and form are left alone. The
            // word-number link lists just this apply number, and the check looks at whether the
            // first row's status begins with V.
            return new Browser().Get("Default.aspx?MenuID=RPID01&tsbApplyWordNum=W" + pApplyNo).Contains("lblSetupStats_0\">V") ? "V" : "X";
        }

        private string Details()
        {
            // Reads the total box, then " /", then the two cells after each row's select link as "
            // name:count", for example "350 / Org A:100 Org B:250".
            return _browser.Value("FormView1_txttsbOtherNumTot") + " /" + string.Concat(Regex.Matches(_browser.Html, "<td><a[^>]*>選取</a></td><td>([^<]*)</td><td>([^<]*)</td>")
                .Cast<Match>().Select(m => " " + m.Groups[1].Value + ":" + m.Groups[2].Value));
        }

        [Fact]
        public void LoadShowsTheItemsNamesCountsDatesAndDetailRows()
        {
            _db.Clear(9800);
            _db.Item(9801, 1, "W1");
            _db.Record(9801, 1);

            Open("Edit", 9801);
            Assert.Equal(new[] { "7001 Plan 7001", "Trust 9801", "04379 Grant", "Payee 9801-1", "5", "114/04/01", "114/09/30" },
                new[] { "txtPlanName", "txttsbTrustSubsidyName", "txtoulOutlayName", "txttsbPayeeName", "txttsbSelfNum", "txttsbStartDate", "txttsbEndDate" }.Select(id => _browser.Value("FormView1_" + id)));
            // The total 30 is the sum of the two detail counts, 10 and 20.
            Assert.Equal("30 / Org A:10 Org B:20", Details());
        }

        [Fact]
        public void DetailRowsAreAddedModifiedAndDeletedWithTheTotalFollowing()
        {
            _db.Clear(9800);
            _db.Item(9802, 1, "W2");
            Open("New", 9802);

            _browser.Click("btnAddRptInputDataDtl", "txttsbShareOrgNameEdit", "Org A", "txttsbOtherNum", "100");
            _browser.Click("btnAddRptInputDataDtl", "txttsbShareOrgNameEdit", "Org B", "txttsbOtherNum", "250");
            // The total follows the detail rows: 100 + 250 = 350.
            Assert.Equal("350 / Org A:100 Org B:250", Details());
            _browser.Click("btnAddRptInputDataDtl", "txttsbShareOrgNameEdit", "Org B", "txttsbOtherNum", "1");
            // A duplicate name, an empty name and a modify with nothing chosen each raise an alert
            // and leave the rows as they were.
            Assert.True(_browser.Alerted("分攤捐助款機關名稱已存在"));
            _browser.Click("btnAddRptInputDataDtl", "txttsbShareOrgNameEdit", "", "txttsbOtherNum", "1");
            Assert.True(_browser.Alerted("分攤捐助款機關名稱未輸入"));
            _browser.Click("btnModifyRptInputDataDtl", "txttsbShareOrgName", "", "txttsbShareOrgNameEdit", "Org C");
            Assert.True(_browser.Alerted("尚未選擇要修改的項目"));
            Assert.Equal("350 / Org A:100 Org B:250", Details());

            // The row named in txttsbShareOrgName is replaced in place: Org A becomes Org C with
            // 300, so the total is 300 + 250 = 550.
            _browser.Click("btnModifyRptInputDataDtl", "txttsbShareOrgName", "Org A", "txttsbShareOrgNameEdit", "Org C", "txttsbOtherNum", "300");
            Assert.Equal("550 / Org C:300 Org B:250", Details());
            _browser.Click("btnDeleteRptInputDataDtl", "txttsbShareOrgName", "Org B");
            Assert.Equal("300 / Org C:300", Details());
        }

        [Fact]
        public void SaveChecksTheDatesThenStoresNewAndEditedRecords()
        {
            _db.Clear(9800);
            _db.Item(9803, 1, "W3");
            Open("New", 9803);

            _browser.Click("btnSave", "FormView1$txttsbEndDate", "114/6/30");
            Assert.True(_browser.Alerted("活動起始日為必填"));
            // 114/2/30 is rejected because February has no 30th day. Nothing is stored.
            _browser.Click("btnSave", "FormView1$txttsbStartDate", "114/2/30");
            Assert.True(_browser.Alerted("活動起始日期格式錯誤"));
            Assert.Equal(" /", Stored(9803));

            _browser.Click("btnAddRptInputDataDtl", "txttsbShareOrgNameEdit", "Org X", "txttsbOtherNum", "40");
            // The end date 114/6/30 posted earlier stays in the form and is saved as 2025-06-30.
            // The total 40 comes from the detail row.
            _browser.Click("btnSave", "FormView1$txttsbStartDate", "114/3/1", "FormView1$txttsbSelfNum", "6");
            Assert.Contains("alert('資料更新成功！');", _browser.Html);
            Assert.Equal("40 6 2025-03-01 2025-06-30 /Org X 40", Stored(9803));
            Assert.Equal("V", ListStatus(9803));

            Open("Edit", 9803);
            _browser.Click("btnDeleteRptInputDataDtl", "txttsbShareOrgName", "Org X");
            _browser.Click("btnAddRptInputDataDtl", "txttsbShareOrgNameEdit", "Org Y", "txttsbOtherNum", "15");
            _browser.Click("btnSave", "FormView1$txttsbSelfNum", "8", "FormView1$txttsbEndDate", "114/7/31");
            // The edit replaces the detail row, so the total follows it to 15, and the start date
            // is kept.
            Assert.Equal("15 8 2025-03-01 2025-07-31 /Org Y 15", Stored(9803));
        }

        [Fact]
        public void DeleteModeIsReadOnlyAndRemovesRecordAndDetailRows()
        {
            _db.Clear(9800);
            _db.Item(9804, 1, "W4");
            _db.Record(9804, 1);
            Assert.Equal("V", ListStatus(9804));

            Open("Del", 9804);
            Assert.Contains("name=\"FormView1$txttsbSelfNum\" disabled=\"disabled\"", _browser.Html);
            // Delete mode renders exactly two submit buttons, in the order Delete then Close.
            Assert.Equal(new[] { "btnDelete", "btnClose" }, Regex.Matches(_browser.Html, "type=\"submit\" name=\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value));

            _browser.Click("btnDelete");
            Assert.Contains("alert('刪除成功！');", _browser.Html);
            // The master row and the detail rows are both gone, and the list shows X again.
            Assert.Equal(" /", Stored(9804));
            Assert.Equal("X", ListStatus(9804));
        }

        [Fact]
        public void CloseReloadsTheListAndClosesTheWindow()
        {
            // Apply number 9805 gets no rows written in this test; closing still returns the
            // script that reloads the parent with WIN=0 and closes the window.
            Open("Edit", 9805);
            _browser.Click("btnClose");
            Assert.Contains("parent.location.href = parent.location.href + encodeURI('&WIN=0');\n    parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose();", _browser.Html);
        }
    }
}
