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
        /// Registers on the static Mapper, so rules apply app-wide once this profile loads.
        /// </summary>
        protected override void Configure()
        {
            // Both directions are needed; AutoMapper only maps the type pairs registered, so
            // dropping either breaks that conversion.
            Mapper.CreateMap<tsbRptInputDataM, tsbRptInputDataMDTO>();
            Mapper.CreateMap<tsbRptInputDataMDTO, tsbRptInputDataM>();
        }
    }
}
