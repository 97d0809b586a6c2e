/*
 * Tests the business services directly, without HTTP. The fixture is built once per test class and
 * resolves the services from the container built by Global.CreateContainer with the
 * Mono.Data.Sqlite provider. The List helpers always search year 114 in one unit through
 * SelectDataWithSearchByPage. Keys reduces rows to sorted "apply-seq:status" text so that rows can
 * be compared as one string. Each test writes items under its own apply numbers and unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MyLibrary;
using RptInputData.Biz;
using RptInputData.Domain.DTOs;
using RptInputData.Interface.Service;
using RptInputData.Web;
using shareFunction01;
using tsbRptInputDataDtlT.Domain.DTOs;
using tsbRptInputDataDtlT.Interface.Service;
using Unity;
using Xunit;

namespace RptInputData.Tests
{
    /// <summary>A database of its own, and the services as Global.asax joins them.</summary>
    public class ServiceFixture
    {
        public readonly Db Db = Db.Create();
        public readonly IUnityContainer Container;

        public ServiceFixture()
        {
            Container = Global.CreateContainer(Db.ConnectionString, "Mono.Data.Sqlite");
            // This is a static setting, so it holds for every test in the process until something
            // sets it again.
            DataBaseExt.ConnectionString = Db.ConnectionString;
        }
    }

    public class ServiceTests : IClassFixture<ServiceFixture>
    {
        private readonly Db _db;
        private readonly ItsbRptInputDataMService _service;
        private readonly ItsbRptInputDataDtlService _dtlService;

        public ServiceTests(ServiceFixture pFixture)
        {
            _db = pFixture.Db;
            _service = pFixture.Container.Resolve<ItsbRptInputDataMService>();
            _dtlService = pFixture.Container.Resolve<ItsbRptInputDataDtlService>();
        }

        private List<tsbRptInputDataMDTO> List(string pUnit, params string[] pCriteria)
        {
            int total;
            // A page of 100 rows is large enough to return every row a test writes for one unit;
            // the total is discarded.
            return List(pUnit, 0, 100, out total, pCriteria);
        }

        private List<tsbRptInputDataMDTO> List(string pUnit, int pPageIndex, int pPageSize, out int pTotal, params string[] pCriteria)
        {
            // Criteria come as key/value pairs and may replace the year or the unit.
            var search = new Dictionary<string, string> { { "tsbYear", "114" }, { "tsbWorkUnitNo_RPID", pUnit } };
            for (int i = 0; i < pCriteria.Length; i += 2)
                search[pCriteria[i]] = pCriteria[i + 1];
            return _service.SelectDataWithSearchByPage(search, null, pPageIndex, pPageSize, out pTotal).ToList();
        }

        private static string Keys(IEnumerable<tsbRptInputDataMDTO> pRows)
        {
            return string.Join(" ", pRows.Select(x => x.tsbApplyNo + "-" + x.tsbApplySeq + ":" + x.SetupStatus).OrderBy(x => x));
        }

        [Fact]
        public void ListShowsApprovedItemsWithStatusAndEachKeyNarrows()
        {
            _db.Item(100, 1, "S1");
            _db.Item(100, 2, "S1");
            _db.Record(100, 2);
            _db.Item(100, 3, "S1", pOutlay: "0300");
            _db.Item(100, 4, "S1", pPayeeNo: "PK2");
            _db.Item(100, 5, "S1", pCaseKind: "3");
            _db.Item(101, 1, "S1", pDate: "2025-08-01");
            _db.Item(102, 1, "S1", pDate: "2024-12-20");
            _db.Item(103, 1, "S9");

            // Of the eight items, four are listed: 100-3 (outlay 0300), 100-4 (payee PK2), 100-5
            // (case kind 3) and 103 (unit S9) are left out. 100-2 has status 1 because it has a
            // record.
            Assert.Equal("100-1:0 100-2:1 101-1:0 102-1:0", Keys(List("S1")));
            // 114/6/30 stands for 2025-06-30. With it, 101 (dated 2025-08-01, after it) and 102
            // (dated 2024-12-20, before year 114) both drop out; with no date key, both are
            // listed.
            Assert.Equal("100-1:0 100-2:1", Keys(List("S1", "tsbDecideDate_RPID", "114/6/30")));
            // A date written with dashes gives no rows rather than being ignored.
            Assert.Empty(List("S1", "tsbDecideDate_RPID", "114-6-30"));
            Assert.Equal("100-2:1", Keys(List("S1", "SetupStatus_RPID", "1")));
            foreach (var key in new[] { "tsbApplyWordNum_RPID:W101", "tsbWorkUserNo_RPID:U101", "tsbTrustSubsidyName_RPID:Trust 101", "tsbPayeeName_RPID:Payee 101" })
                Assert.Equal("101-1:0", Keys(List("S1", key.Split(':')[0], key.Split(':')[1])));
            // Plan 7001 matches all four listed items, and 7002 matches none.
            Assert.Equal(4, List("S1", "tsbPlanCode_RPID", "7001").Count);
            Assert.Empty(List("S1", "tsbPlanCode_RPID", "7002"));

            int total;
            // With a page size of 3, page 0 holds 3 rows, the total still counts all 4 matches,
            // and page 1 holds the 1 row left.
            Assert.Equal(3, List("S1", 0, 3, out total).Count);
            Assert.Equal(4, total);
            Assert.Single(List("S1", 1, 3, out total));
        }

        [Fact]
        public void NewEditDeleteKeepTheRecordAndItsDates()
        {
            _db.Item(200, 1, "S2");
            var dto = new tsbRptInputDataMDTO { tsbYear = 114, tsbApplyNo = 200, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbOtherNumTot = 7, tsbSelfNum = 3, tsbStartDate = new DateTime(2025, 5, 1), tsbEndDate = new DateTime(2025, 6, 30) };

            _service.NewData(new[] { dto });
            var row = List("S2").Single();
            // After NewData the item lists with status "1" and the values that were stored.
            Assert.Equal(new object[] { "1", 7, 3, new DateTime(2025, 5, 1), new DateTime(2025, 6, 30) }, new object[] { row.SetupStatus, row.tsbOtherNumTot, row.tsbSelfNum, row.tsbStartDate, row.tsbEndDate });

            dto.tsbSelfNum = 9;
            dto.tsbEndDate = new DateTime(2025, 7, 31);
            _service.EditData(new[] { dto }, 1, 200, 114, 1, 1);
            row = List("S2").Single();
            // The start date keeps its value while the self count and end date change.
            Assert.Equal(new object[] { 9, new DateTime(2025, 5, 1), new DateTime(2025, 7, 31) }, new object[] { row.tsbSelfNum, row.tsbStartDate, row.tsbEndDate });

            _service.DeleteDataByKeys(1, 200, 114, 1, 1);
            // After the delete the item is still listed, now with status "0".
            Assert.Equal("0", List("S2").Single().SetupStatus);
        }

        [Fact]
        public void SaveInOneScopeStoresNothingWhenADetailRowFails()
        {
            _db.Item(210, 1, "S3");
            var row = new tsbRptInputDataDtlDTO { tsbYear = 114, tsbApplyNo = 210, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbShareOrgName = "Org" };
            // The scope is never completed, so disposing it rolls back the enlisted work. The
            // duplicate detail row makes NewData throw. After the rollback, neither the master row
            // nor a detail row remains.
            using (new TransactionScope())
            {
                _service.NewData(new[] { new tsbRptInputDataMDTO { tsbYear = 114, tsbApplyNo = 210, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 } });
                Assert.ThrowsAny<Exception>(() => _dtlService.NewData(new[] { row, row }));
            }
            Assert.Equal("0", List("S3").Single().SetupStatus);
            Assert.Empty(_dtlService.SelectDataByKeys(114, 1, 210, 1, 1, null));
        }

        [Fact]
        public void JoinDataGivesTheItemsNamesAndZeroCountsWithoutARecord()
        {
            _db.Item(300, 1, "S4");
            _db.Item(300, 2, "S4");
            _db.Record(300, 2);

            var none = DataToEntity.ToList<tsbRptInputDataMDTO>(new RptInputDataMBase01().getJoinData(114, 300, 1, 1, 1)).Single();
            // With no record, the names are still joined in, the counts come back as 0 and the
            // dates as null.
            Assert.Equal(new object[] { "7001 Plan 7001", "Trust 300", "04379 Grant", "Payee 300-1", 0, 0, null, null },
                new object[] { none.PlanName, none.tsbTrustSubsidyName, none.oulOutlayName, none.tsbPayeeName, none.tsbOtherNumTot, none.tsbSelfNum, none.tsbStartDate, none.tsbEndDate });

            var set = DataToEntity.ToList<tsbRptInputDataMDTO>(new RptInputDataMBase01().getJoinData(114, 300, 2, 1, 2)).Single();
            Assert.Equal(new object[] { 30, 5, new DateTime(2025, 4, 1) }, new object[] { set.tsbOtherNumTot, set.tsbSelfNum, set.tsbStartDate });
            // An apply number with no item gives an empty table.
            Assert.Empty(new RptInputDataMBase01().getJoinData(114, 399, 1, 1, 1).Rows);
        }
    }
}
