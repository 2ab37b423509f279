using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace TalleRex
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteCollection routes = RouteTable.Routes;
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.MapRoute("Success", "success.html", new { controller = "Cart", action = "Success" });
            // The order form's "./" redirect from /Cart/XuLyGioHang_... lands on /Cart/.
            routes.MapRoute("GioHang", "Cart", new { controller = "Cart", action = "GioHang" });
            // AdminController redirects to "C2/" + id and the like: the id binds to the action's own parameter.
            foreach (string url in new[] { "C1_QLSP/{id_c1}", "C2/{id_c1}", "C2_QLSP/{id_c2}", "C3/{id_c2}", "C3_QLSP/{id_c3}" })
            {
                routes.MapRoute(null, "Admin/" + url, new { controller = "Admin", action = url.Split('/')[0] });
            }
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }
    }
}
