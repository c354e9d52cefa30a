/*
 * Lets a request through only when the base check passes and the role string stored in session is
 * one of AccessLevels. Any rejected request is redirected to the access controller's Nopermission
 * action.
 */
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
            if (!base.AuthorizeCore(httpContext))
                return false;

            // A missing session role gives null here, so Contains matches it only if AccessLevels
            // holds a null entry.
            string role = HttpContext.Current.Session[GLobalSessionName.GLOBAL_SESSION_ROLE]?.ToString();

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
