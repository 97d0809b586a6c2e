/*
 * Stores the share-organization rows of a report record in tsbRptInputDataDtl, each keyed by the
 * record's five numbers plus an organization name and carrying one int value. The service turns
 * its key arguments into an entity that supplies the values for the @ parameters of one shared
 * WHERE clause, used both to list rows sorted by organization name and to delete them. A null
 * organization name matches every organization of the record, while a given name narrows to that
 * one. New rows go in with one INSERT per DTO, and AutoMapper converts between entity and DTO in
 * both directions.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Core.Repository;
using MyLibrary;
using tsbRptInputDataDtlT.Domain;
using tsbRptInputDataDtlT.Domain.DTOs;
using tsbRptInputDataDtlT.Interface.Repository;
using tsbRptInputDataDtlT.Interface.Service;

namespace tsbRptInputDataDtlT.Domain
{
    /// <summary>
    /// tsbRptInputDataDtl 統計資料分攤捐助款明細檔
    /// </summary>
    public class tsbRptInputDataDtl
    {
        public int tsbYear { get; set; }
        public int tsbApplyNo { get; set; }
        public int tsbApplySeq { get; set; }
        public int tsbDecideNo { get; set; }
        public int tsbDecideSeq { get; set; }
        /// <summary>
        /// Together with the five numbers this forms the row's identity in KeysWHERE.
        /// </summary>
        public string tsbShareOrgName { get; set; }
        public int tsbOtherNum { get; set; }
    }
}

namespace tsbRptInputDataDtlT.Domain.DTOs
{
    /// <summary>
    /// 分攤捐助款明細 DTO (存於 ViewState)
    /// </summary>
    [Serializable]
    public class tsbRptInputDataDtlDTO
    {
        /// <summary>
        /// Same seven properties as the entity, so the two maps in the profile copy every field in
        /// each direction.
        /// </summary>
        public int tsbYear { get; set; }
        public int tsbApplyNo { get; set; }
        public int tsbApplySeq { get; set; }
        public int tsbDecideNo { get; set; }
        public int tsbDecideSeq { get; set; }
        public string tsbShareOrgName { get; set; }
        public int tsbOtherNum { get; set; }
    }
}

namespace tsbRptInputDataDtlT.Interface.AutoMapperProfile
{
    public class tsbRptInputDataDtlProfile : Profile
    {
        public tsbRptInputDataDtlProfile()
        {
            // Entity to DTO serves SelectDataByKeys.
            CreateMap<tsbRptInputDataDtl, tsbRptInputDataDtlDTO>();
            // DTO to entity serves NewData.
            CreateMap<tsbRptInputDataDtlDTO, tsbRptInputDataDtl>();
        }
    }
}

namespace tsbRptInputDataDtlT.Interface.Repository
{
    public interface ItsbRptInputDataDtlRepository
    {
        /// <summary>
        /// The argument only supplies the key values for the query's parameters; its tsbOtherNum is
        /// not used.
        /// </summary>
        IEnumerable<tsbRptInputDataDtl> SelectData(tsbRptInputDataDtl pKeys);
        int Insert(tsbRptInputDataDtl pEntity);
        /// <summary>
        /// The service passes an empty extra condition, so the key clause alone decides which rows
        /// go.
        /// </summary>
        int Delete(tsbRptInputDataDtl pEntity, string pWHERE);
    }
}

namespace tsbRptInputDataDtlT.Interface.Service
{
    public interface ItsbRptInputDataDtlService
    {
        IEnumerable<tsbRptInputDataDtlDTO> SelectDataByKeys(int tsbYear, int tsbDecideNo, int tsbApplyNo, int tsbApplySeq, int tsbDecideSeq, string tsbShareOrgName);
        void DeleteDataByKeys(int tsbYear, int tsbDecideNo, int tsbApplyNo, int tsbApplySeq, int tsbDecideSeq, string tsbShareOrgName);
        void NewData(IEnumerable<tsbRptInputDataDtlDTO> pDTOs);
    }
}

namespace tsbRptInputDataDtlT.Repository
{
    /// <summary>
    /// tsbRptInputDataDtl 資料存取類別 (Repository Pattern)
    /// </summary>
    public class tsbRptInputDataDtlRepository : GenericADORepository<tsbRptInputDataDtl>, ItsbRptInputDataDtlRepository
    {
        private const string KeysWHERE = @"
    WHERE 1 = 1
        AND A.tsbYear = @tsbYear
        AND A.tsbApplyNo = @tsbApplyNo
        AND A.tsbApplySeq = @tsbApplySeq
        AND A.tsbDecideNo = @tsbDecideNo
        AND A.tsbDecideSeq = @tsbDecideSeq
        AND (A.tsbShareOrgName = @tsbShareOrgName OR @tsbShareOrgName IS NULL)
";

        public tsbRptInputDataDtlRepository(string pConnectionString, string pProviderName)
            : base(pConnectionString, pProviderName)
        {
        }

        /// <summary>
        /// ORDER BY relies on the newline that ends KeysWHERE, otherwise it would run into the last
        /// condition.
        /// </summary>
        protected override string SelectSQL()
        {
            return "SELECT A.* FROM tsbRptInputDataDtl A" + KeysWHERE + "ORDER BY A.tsbShareOrgName";
        }

        protected override string InsertSQL()
        {
            // Every column is written from the entity, so an int left unset goes in as 0 and a
            // null name as null.
            return @"
INSERT INTO tsbRptInputDataDtl
    (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbShareOrgName, tsbOtherNum)
VALUES
    (@tsbYear, @tsbApplyNo, @tsbApplySeq, @tsbDecideNo, @tsbDecideSeq, @tsbShareOrgName, @tsbOtherNum)
";
        }

        protected override string DeleteSQL(string pWHERE)
        {
            // DELETE A FROM table A is T-SQL's aliased delete, needed because KeysWHERE names each
            // column through the alias A.
            return ("DELETE A FROM tsbRptInputDataDtl A" + KeysWHERE).DeleteSqlExtension(pWHERE);
        }
    }
}

namespace tsbRptInputDataDtlT.Service
{
    public class tsbRptInputDataDtlService : ItsbRptInputDataDtlService
    {
        /// <summary>
        /// Set once by the constructor from the repository Unity resolves.
        /// </summary>
        private ItsbRptInputDataDtlRepository _tsbRptInputDataDtlRepository;
        public tsbRptInputDataDtlService(ItsbRptInputDataDtlRepository tsbRptInputDataDtlRepository)
        {
            _tsbRptInputDataDtlRepository = tsbRptInputDataDtlRepository;
        }

        public IEnumerable<tsbRptInputDataDtlDTO> SelectDataByKeys(int tsbYear, int tsbDecideNo, int tsbApplyNo, int tsbApplySeq, int tsbDecideSeq, string tsbShareOrgName)
        {
            // A null tsbShareOrgName returns every share row of the record, sorted by name.
            return Mapper.Map<IEnumerable<tsbRptInputDataDtlDTO>>(_tsbRptInputDataDtlRepository.SelectData(Keys(tsbYear, tsbDecideNo, tsbApplyNo, tsbApplySeq, tsbDecideSeq, tsbShareOrgName)));
        }

        public void DeleteDataByKeys(int tsbYear, int tsbDecideNo, int tsbApplyNo, int tsbApplySeq, int tsbDecideSeq, string tsbShareOrgName)
        {
            // With a null tsbShareOrgName this removes every share row of the record, not just
            // one.
            _tsbRptInputDataDtlRepository.Delete(Keys(tsbYear, tsbDecideNo, tsbApplyNo, tsbApplySeq, tsbDecideSeq, tsbShareOrgName), "");
        }

        public void NewData(IEnumerable<tsbRptInputDataDtlDTO> pDTOs)
        {
            // Rows are inserted one at a time, so if the third DTO fails the first two are already
            // stored unless a transaction surrounds the call; an empty list inserts nothing.
            foreach (var vEntity in Mapper.Map<IEnumerable<tsbRptInputDataDtl>>(pDTOs))
                _tsbRptInputDataDtlRepository.Insert(vEntity);
        }

        /// <summary>
        /// Arguments run year, decide number, apply number, apply sequence, decide sequence, unlike
        /// the property order, and all are int, so callers must keep this order; tsbOtherNum stays
        /// 0, as KeysWHERE does not use it.
        /// </summary>
        private static tsbRptInputDataDtl Keys(int tsbYear, int tsbDecideNo, int tsbApplyNo, int tsbApplySeq, int tsbDecideSeq, string tsbShareOrgName)
        {
            return new tsbRptInputDataDtl { tsbYear = tsbYear, tsbDecideNo = tsbDecideNo, tsbApplyNo = tsbApplyNo, tsbApplySeq = tsbApplySeq, tsbDecideSeq = tsbDecideSeq, tsbShareOrgName = tsbShareOrgName };
        }
    }
}
