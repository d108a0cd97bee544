/*
 * Runs once when the application starts, and fills the framework's shared collections in order:
 * areas, then Web API settings, then global MVC filters, then MVC routes.
 */
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace EAD_Project
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            WebApiConfig.Register(GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
