using RSLERP.DataManager;
using System.Web.Mvc;
using System.Linq;
using System.Web.Routing;
using System.Web;

namespace IpCameraSetup.Authorization
{
    public class IPAuthorization : AuthorizeAttribute
    {
        public string[] AccessLevels { get; set; }
        public string AccessAction { get; set; }

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            base.AuthorizeCore(httpContext);

            var userName = httpContext.User.Identity.Name;
            string role = HttpContext.Current.Application[GLobalSessionName.GLOBAL_SESSION_ROLE].ToString();

            if (AccessLevels.Contains(role))
                return true;

            return false;
        }

        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary
        {
            { "action", "Nopermission" },
            { "controller", "access" }
        });
        }
    }
}
