/*
 * Provides the plan code list from the codPlanCode table, each row carrying a code version, a
 * code, a name and two level numbers. The service asks the repository for every row with empty
 * select and filter texts, sorted by version and then code; the repository's fixed base SELECT is
 * combined with those texts by SelectExtension and run by the GenericADORepository base.
 * AutoMapper then copies the entities into DTOs through the profile registered in Global at
 * start-up.
 */
using System.Collections.Generic;
using AutoMapper;
using Core.Repository;
using MyLibrary;
using codPlanCodeT.Domain;
using codPlanCodeT.Domain.DTOs;
using codPlanCodeT.Interface.Repository;
using codPlanCodeT.Interface.Service;

namespace codPlanCodeT.Domain
{
    /// <summary>
    /// codPlanCode 計畫(經費來源)代號檔
    /// </summary>
    public class codPlanCode
    {
        /// <summary>
        /// Domain row and DTO have the same five properties with the same types, so the profile's
        /// default name matching copies every one.
        /// </summary>
        public int codCodeVer { get; set; }
        public string plnPlanCode { get; set; }
        public string plnPlanName { get; set; }
        public int plnLevel { get; set; }
        public int plnLevelEnd { get; set; }
    }
}

namespace codPlanCodeT.Domain.DTOs
{
    public class codPlanCodeDTO
    {
        public int codCodeVer { get; set; }
        public string plnPlanCode { get; set; }
        public string plnPlanName { get; set; }
        public int plnLevel { get; set; }
        public int plnLevelEnd { get; set; }
    }
}

namespace codPlanCodeT.Interface.AutoMapperProfile
{
    public class codPlanCodeProfile : Profile
    {
        public codPlanCodeProfile()
        {
            // One-way map, since this module only reads the table.
            CreateMap<codPlanCode, codPlanCodeDTO>();
        }
    }
}

namespace codPlanCodeT.Interface.Repository
{
    public interface IcodPlanCodeRepository
    {
        IEnumerable<codPlanCode> SelectAnyData(string pSELECT, string pWHERE, string pORDER);
    }
}

namespace codPlanCodeT.Interface.Service
{
    public interface IcodPlanCodeService
    {
        IEnumerable<codPlanCodeDTO> SelectAllData();
    }
}

namespace codPlanCodeT.Repository
{
    public class codPlanCodeRepository : GenericADORepository<codPlanCode>, IcodPlanCodeRepository
    {
        public codPlanCodeRepository(string pConnectionString, string pProviderName)
            : base(pConnectionString, pProviderName)
        {
        }

        protected override string SelectAnySQL(string pSELECT, string pWHERE, string pORDER)
        {
            // The five columns are listed explicitly, so a new table column stays unread until it
            // is added here and in both classes.
            return "SELECT codCodeVer, plnPlanCode, plnPlanName, plnLevel, plnLevelEnd FROM codPlanCode".SelectExtension(pSELECT, pWHERE, pORDER);
        }
    }
}

namespace codPlanCodeT.Service
{
    public class codPlanCodeService : IcodPlanCodeService
    {
        /// <summary>
        /// Set once by the constructor from the repository Unity resolves.
        /// </summary>
        private IcodPlanCodeRepository _codPlanCodeRepository;
        public codPlanCodeService(IcodPlanCodeRepository codPlanCodeRepository)
        {
            _codPlanCodeRepository = codPlanCodeRepository;
        }

        public IEnumerable<codPlanCodeDTO> SelectAllData()
        {
            // Sorts by version first, so every code of version 1 comes before any code of version
            // 2, then by plan code within a version.
            return Mapper.Map<IEnumerable<codPlanCodeDTO>>(_codPlanCodeRepository.SelectAnyData("", "", "A.codCodeVer, A.plnPlanCode"));
        }
    }
}
