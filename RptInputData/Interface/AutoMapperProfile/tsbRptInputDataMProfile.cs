using AutoMapper;
using RptInputData.Domain;
using RptInputData.Domain.DTOs;

namespace RptInputData.Interface.AutoMapperProfile
{
    /// <summary>
    /// 報送原始資料維護-AutoMapper 規則
    /// </summary>
    public class tsbRptInputDataMProfile : Profile
    {
        /// <summary>
        /// The static Mapper takes these rules app-wide once it is initialised with this profile.
        /// </summary>
        public tsbRptInputDataMProfile()
        {
            // Both directions are needed; AutoMapper only maps the type pairs registered, so
            // dropping either breaks that conversion.
            CreateMap<tsbRptInputDataM, tsbRptInputDataMDTO>();
            CreateMap<tsbRptInputDataMDTO, tsbRptInputDataM>();
        }
    }
}
