/*
 * Tests the list page end to end. Each test writes its rows through _db under its own apply-number
 * block and work unit, drives Default.aspx with a Browser, and checks the HTML that comes back.
 * ListUnit opens the page under menu RPID01 and presses btnList for one unit. Sorted makes the
 * assertions independent of the grid's row order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace RptInputData.Tests
{
    /// <summary>The list page (Default.aspx) over HTTP, on rows written into the started application's database.</summary>
    public class ListPageTests
    {
        private readonly Db _db = Db.App();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a Browser with no cookies.
        /// </summary>
        private readonly Browser _browser = new Browser();

        /// <summary>Opens the list with the open unit list (mod=2) and lists one unit.</summary>
        private Browser ListUnit(string pUnit, params string[] pValues)
        {
            // The Get has to come first, because Click posts the form and URL that it loads.
            _browser.Get("Default.aspx?MenuID=RPID01");
            // The unit is sent as a pair that overrides the unit list; pValues adds more criteria
            // after it.
            _browser.Click("btnList", new[] { "ddltsbWorkUnitNo_RPID", pUnit }.Concat(pValues).ToArray());
            return _browser;
        }

        private static string Sorted(string pColumn)
        {
            // For example, a column that reads "X V" becomes "V X".
            return string.Join(" ", pColumn.Split(' ').OrderBy(x => x));
        }

        [Fact]
        public void EntryNeedsAKnownMenuAndItsModeSetsTheUnitList()
        {
            // For a missing MenuID and for an unknown one, the whole response is just this alert
            // script.
            string refused = "<script type=\"text/javascript\">alert('您沒有權限進入此單元。');</script>";
            Assert.Equal(refused, _browser.Get("Default.aspx"));
            Assert.Equal(refused, _browser.Get("Default.aspx?MenuID=NONE"));

            // Under RPID02 the unit list is rendered disabled and preset to A01. Under RPID01 it
            // is enabled and starts with nothing selected.
            Assert.Contains("id=\"ddltsbWorkUnitNo_RPID\" class=\"aspNetDisabled\"", _browser.Get("Default.aspx?MenuID=RPID02"));
            Assert.Equal("A01", _browser.Value("ddltsbWorkUnitNo_RPID"));
            Assert.DoesNotContain("id=\"ddltsbWorkUnitNo_RPID\" class=\"aspNetDisabled\"", _browser.Get("Default.aspx?MenuID=RPID01"));
            Assert.Equal("", _browser.Value("ddltsbWorkUnitNo_RPID"));
        }

        [Fact]
        public void SearchFormListsTheSessionYearsPlanCodesUnitsDateAndStatus()
        {
            // INSERT OR IGNORE lets the test run again on the same database. The rows are a
            // year-114 parent and leaf plan code, a year-113 code and unit H2.
            _db.Exec(@"INSERT OR IGNORE INTO codPlanCode VALUES (114, '77', 'Parent', 1, 1), (114, '7701', 'Leaf', 2, 99), (113, '7702', 'Old', 2, 99);
INSERT OR IGNORE INTO codDepartName VALUES ('H2', 'Unit H2');");
            string html = _browser.Get("Default.aspx?MenuID=RPID01");

            // The parent code gets value 0, the leaf keeps its own code and is indented by a
            // full-width space, and the year-113 code does not appear at all.
            Assert.Contains("<option value=\"0\">[77] Parent</option>", html);
            Assert.Contains("<option value=\"7701\">　[7701] Leaf</option>", html);
            Assert.DoesNotContain("[7702] Old", html);
            Assert.Contains("<option value=\"H2\">[H2] Unit H2</option>", html);
            // The decide date starts at 114/12/31.
            Assert.Equal("114/12/31", _browser.Value("txttsbDecideDate_RPID"));
            Assert.Contains("<option value=\"0\">未設定</option>", html);
            Assert.Contains("<option value=\"1\">已設定</option>", html);
        }

        [Fact]
        public void ListShowsApprovedItemsAndSearchNarrowsIt()
        {
            _db.Clear(9300);
            _db.Item(9300, 1, "H3");
            _db.Item(9300, 2, "H3");
            _db.Record(9300, 2);
            _db.Item(9300, 3, "H3", pOutlay: "0300");

            // Three items are written, but only two rows are listed: the item with outlay 0300 is
            // left out. Item 2 has a record and shows V; item 1 shows X.
            Assert.Equal("V X", Sorted(ListUnit("H3").Column("lblSetupStats")));
            Assert.Equal("V", ListUnit("H3", "txttsbPayeeName_RPID", "Payee 9300-2").Column("lblSetupStats"));

            // Posting 113/12/31 raises the alert and leaves the grid showing the previous result,
            // even though the payee filter is cleared in the same post.
            _browser.Click("btnList", "txttsbDecideDate_RPID", "113/12/31", "txttsbPayeeName_RPID", "");
            Assert.True(_browser.Alerted("日期小於起始日"));
            Assert.Equal("V", _browser.Column("lblSetupStats"));
        }

        [Fact]
        public void PagerLinksReachTheNextPageAndRowLinksCarryTheIndex()
        {
            _db.Clear(9400);
            for (int seq = 1; seq <= 12; seq++)
                _db.Item(9400, seq, "H4");

            ListUnit("H4");
            // With a page size of 10, twelve items give 10 rows on page 0, and the pager still
            // reports all 12.
            Assert.Equal(10, _browser.Column("lbltsbApplySeq").Split(' ').Length);
            Assert.Contains("ItemsCount=\"12\"", _browser.Html);

            // No unit is posted here, yet page 1 lists H4's remaining 2 rows, so the criteria
            // persist between requests of this Browser.
            _browser.Get("Default.aspx?MenuID=RPID01&pageIndex=1");
            Assert.Equal(2, _browser.Column("lbltsbApplySeq").Split(' ').Length);
            Assert.Contains("PageIndex=\"1\" PageSize=\"10\" ItemsCount=\"12\"", _browser.Html);

            // ctl03 is the grid's second data row, whose link ends in _1. The href is
            // HTML-encoded, so & appears as &amp; and is decoded before the link is followed.
            string link = Regex.Match(_browser.Html, "id=\"GridView1_ctl03_hlkSelect_1\" href=\"/FrmRptInputData_tsbRptInputDataM/([^\"]*)\"").Groups[1].Value;
            Assert.Equal("Default.aspx?MenuID=RPID01&amp;pageIndex=1&amp;selectedIndex=1", link);
            _browser.Get(link.Replace("&amp;", "&"));
            Assert.Contains("id=\"GridView1_ctl03_hlkSelect_1\" href=\"/FrmRptInputData_tsbRptInputDataM/Default.aspx?MenuID=RPID01&amp;pageIndex=1&amp;selectedIndex=1\">V", _browser.Html);

            // With pageIndex and selectedIndex both out of range, pressing btnList starts again at
            // page 0, and the row links then carry pageIndex=0.
            _browser.Get("Default.aspx?MenuID=RPID01&pageIndex=12&selectedIndex=12");
            _browser.Click("btnList");
            Assert.Contains("id=\"GridView1_ctl03_hlkSelect_1\" href=\"/FrmRptInputData_tsbRptInputDataM/Default.aspx?MenuID=RPID01&amp;pageIndex=0&amp;selectedIndex=1\"", _browser.Html);
        }

        [Fact]
        public void ClearEmptiesTheCriteriaButKeepsUnitAndYear()
        {
            _db.Clear(9500);
            _db.Item(9500, 1, "H5");
            _db.Item(9500, 2, "H5");

            Assert.Equal("1", ListUnit("H5", "txttsbPayeeName_RPID", "Payee 9500-1").Column("lbltsbApplySeq"));
            _browser.Click("btnClear");
            // Only the criteria are cleared: H5 is still the unit, and both of its items are
            // listed again.
            Assert.Equal("", _browser.Value("txttsbPayeeName_RPID"));
            Assert.Equal("1 2", Sorted(_browser.Column("lbltsbApplySeq")));
        }

        [Fact]
        public void ApplyWordNumberLinkSearchesForItAndLocksThePanel()
        {
            _db.Clear(9600);
            _db.Item(9600, 1, "H6");
            _db.Item(9601, 1, "H6");

            // Only apply number 9601 is listed, although 9600 is in the same unit. The buttons are
            // gone and the fields are disabled.
            _browser.Get("Default.aspx?MenuID=RPID01&tsbApplyWordNum=W9601");
            Assert.Equal("9601", _browser.Column("lbltsbApplyNo"));
            Assert.DoesNotContain("id=\"btnList\"", _browser.Html);
            Assert.DoesNotContain("id=\"btnClear\"", _browser.Html);
            Assert.Contains("name=\"txttsbPayeeName_RPID\" disabled=\"disabled\"", _browser.Html);
        }

        [Fact]
        public void SelectOpensTheWindowInNewOrEditModeWithTheKeys()
        {
            _db.Clear(9700);
            _db.Item(9700, 1, "H7");
            _db.Item(9700, 2, "H7");
            _db.Record(9700, 2);

            ListUnit("H7");
            // The title carries year, apply number, sequence, decide number, decide sequence and
            // mode: New for the item without a record, Edit for the one with a record.
            Assert.Contains("title=\"114_9700_1_1_1_New\"", _browser.Html);
            Assert.Contains("title=\"114_9700_2_1_2_Edit\"", _browser.Html);
            var seqs = _browser.Column("lbltsbApplySeq").Split(' ').ToList();
            // A grid postback's Select$ argument is the row's position on the page. The row order
            // is not fixed, so the position is looked up from the displayed sequences.
            _browser.Post("__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Select$" + seqs.IndexOf("1"));
            Assert.Contains("OpenModifyWindow('New','tsbYear=114&tsbApplyNo=9700&tsbApplySeq=1&tsbDecideNo=1&tsbDecideSeq=1');", _browser.Html);
            _browser.Post("__EVENTTARGET", "GridView1", "__EVENTARGUMENT", "Select$" + seqs.IndexOf("2"));
            Assert.Contains("OpenModifyWindow('Edit','tsbYear=114&tsbApplyNo=9700&tsbApplySeq=2&tsbDecideNo=1&tsbDecideSeq=2');", _browser.Html);
        }
    }
}
