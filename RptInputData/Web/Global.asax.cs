/*
 * Sets up dependency injection for the web application. At start-up it reads the
 * DBConnectionString entry, registers the four AutoMapper profiles and builds a Unity container
 * that maps each repository interface to its ADO class, constructed with the connection string and
 * provider name, and each service interface to its class. Before each request handler runs, if the
 * handler is a Web Forms page, the container fills that page's injectable properties, so a page's
 * services arrive with their repositories already resolved.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using AutoMapper;
using Unity;
using Unity.Injection;
using RptInputData.Interface.Repository;
using RptInputData.Interface.Service;
using RptInputData.Repository;
using RptInputData.Service;
using tsbRptInputDataDtlT.Interface.Repository;
using tsbRptInputDataDtlT.Interface.Service;
using tsbRptInputDataDtlT.Repository;
using tsbRptInputDataDtlT.Service;
using codPlanCodeT.Interface.Repository;
using codPlanCodeT.Interface.Service;
using codPlanCodeT.Repository;
using codPlanCodeT.Service;
using codDepartNameT.Interface.Repository;
using codDepartNameT.Interface.Service;
using codDepartNameT.Repository;
using codDepartNameT.Service;

namespace RptInputData.Web
{
    /// <summary>
    /// 應用程式啟動：AutoMapper 規則、Unity 註冊，每個頁面執行前注入 [Dependency] 屬性
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// Built once in Application_Start and shared by all requests; the per-request BuildUp
        /// depends on it having been set first.
        /// </summary>
        private static IUnityContainer _container;

        protected void Application_Start(object sender, EventArgs e)
        {
            // A missing DBConnectionString entry leaves cs null, so reading its ConnectionString
            // throws and the application does not start.
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["DBConnectionString"];
            _container = CreateContainer(cs.ConnectionString, cs.ProviderName);
        }

        /// <summary>
        /// Runs just before each handler executes, which for a page is before its lifecycle events,
        /// so injected services are ready by Page_Load.
        /// </summary>
        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            // Handlers that are not pages get nothing injected.
            Page page = Context.Handler as Page;
            // BuildUp is given the page's runtime type so that properties declared on the page's
            // own class, not only on Page, are filled.
            if (page != null)
                _container.BuildUp(page.GetType(), page);
        }

        public static IUnityContainer CreateContainer(string pConnectionString, string pProviderName)
        {
            // Sets AutoMapper's static configuration, which the services read later through
            // Mapper.Map; the maps must be registered here before any service maps data.
            Mapper.Initialize(cfg =>
            {
                cfg.AddProfile<RptInputData.Interface.AutoMapperProfile.tsbRptInputDataMProfile>();
                cfg.AddProfile<tsbRptInputDataDtlT.Interface.AutoMapperProfile.tsbRptInputDataDtlProfile>();
                cfg.AddProfile<codPlanCodeT.Interface.AutoMapperProfile.codPlanCodeProfile>();
                cfg.AddProfile<codDepartNameT.Interface.AutoMapperProfile.codDepartNameProfile>();
            });

            IUnityContainer container = new UnityContainer();
            // Each repository gets the connection string and provider name through its
            // constructor; with no lifetime manager given, Unity builds a new instance on every
            // resolve.
            container.RegisterType<ItsbRptInputDataMRepository, tsbRptInputDataMRepository>(new InjectionConstructor(pConnectionString, pProviderName));
            container.RegisterType<ItsbRptInputDataDtlRepository, tsbRptInputDataDtlRepository>(new InjectionConstructor(pConnectionString, pProviderName));
            container.RegisterType<IcodPlanCodeRepository, codPlanCodeRepository>(new InjectionConstructor(pConnectionString, pProviderName));
            container.RegisterType<IcodDepartNameRepository, codDepartNameRepository>(new InjectionConstructor(pConnectionString, pProviderName));
            // Services take their repository through the constructor, which Unity resolves from
            // the registrations above.
            container.RegisterType<ItsbRptInputDataMService, tsbRptInputDataMService>();
            container.RegisterType<ItsbRptInputDataDtlService, tsbRptInputDataDtlService>();
            container.RegisterType<IcodPlanCodeService, codPlanCodeService>();
            container.RegisterType<IcodDepartNameService, codDepartNameService>();
            return container;
        }
    }
}
