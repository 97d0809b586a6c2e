/*
 * Provides the list of unit codes and names from the codDepartName table. The service asks the
 * repository for every row with empty select and filter texts and a sort on dptCode; the
 * repository supplies a fixed base SELECT that SelectExtension combines with those texts, the
 * GenericADORepository base runs it, and AutoMapper copies the entities into DTOs through the
 * profile Global registers at start-up.
 */
using System.Collections.Generic;
using AutoMapper;
using Core.Repository;
using MyLibrary;
using codDepartNameT.Domain;
using codDepartNameT.Domain.DTOs;
using codDepartNameT.Interface.Repository;
using codDepartNameT.Interface.Service;

namespace codDepartNameT.Domain
{
    /// <summary>
    /// codDepartName 單位代號檔
    /// </summary>
    public class codDepartName
    {
        public string dptCode { get; set; }
        public string dptName { get; set; }
    }
}

namespace codDepartNameT.Domain.DTOs
{
    public class codDepartNameDTO
    {
        public string dptCode { get; set; }
        public string dptName { get; set; }
    }
}

namespace codDepartNameT.Interface.AutoMapperProfile
{
    public class codDepartNameProfile : Profile
    {
        public codDepartNameProfile()
        {
            // Only entity to DTO is mapped, as nothing here writes the table back.
            CreateMap<codDepartName, codDepartNameDTO>();
        }
    }
}

namespace codDepartNameT.Interface.Repository
{
    public interface IcodDepartNameRepository
    {
        IEnumerable<codDepartName> SelectAnyData(string pSELECT, string pWHERE, string pORDER);
    }
}

namespace codDepartNameT.Interface.Service
{
    public interface IcodDepartNameService
    {
        IEnumerable<codDepartNameDTO> SelectAllData();
    }
}

namespace codDepartNameT.Repository
{
    public class codDepartNameRepository : GenericADORepository<codDepartName>, IcodDepartNameRepository
    {
        public codDepartNameRepository(string pConnectionString, string pProviderName)
            : base(pConnectionString, pProviderName)
        {
        }

        protected override string SelectAnySQL(string pSELECT, string pWHERE, string pORDER)
        {
            // The base query names both columns explicitly, so a column added to the table is not
            // read until it is listed here and in both classes.
            return "SELECT dptCode, dptName FROM codDepartName".SelectExtension(pSELECT, pWHERE, pORDER);
        }
    }
}

namespace codDepartNameT.Service
{
    public class codDepartNameService : IcodDepartNameService
    {
        /// <summary>
        /// Set once by the constructor from the repository Unity resolves.
        /// </summary>
        private IcodDepartNameRepository _codDepartNameRepository;
        public codDepartNameService(IcodDepartNameRepository codDepartNameRepository)
        {
            _codDepartNameRepository = codDepartNameRepository;
        }

        public IEnumerable<codDepartNameDTO> SelectAllData()
        {
            // Passes empty select and filter texts and only a sort on dptCode, the sort naming its
            // column through alias A; Mapper.Map depends on codDepartNameProfile having been
            // registered by Global.CreateContainer.
            return Mapper.Map<IEnumerable<codDepartNameDTO>>(_codDepartNameRepository.SelectAnyData("", "", "A.dptCode"));
        }
    }
}
