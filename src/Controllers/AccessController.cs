/*
 * Decides per resource name whether the current session's role may see it, returning empty text or
 * an inline style that hides an element when written into its tag. The role is the string that
 * AccountController stores in session at login, and a missing or unknown role always gives the
 * hidden style. Index and nopermission only render their views.
 */
using IpCameraSetup.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using RSLERP.DataManager;
using RSLERP.DataManager.BLL;
using RSLERP.DataManager.DAL;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace IpCameraSetup.Controllers
{
    public class AccessController : Controller
    {
        // GET: Access
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult nopermission()
        {
            return View();
        }


        /// <summary>
        /// Each role has its own list, and a name matches only by exact, case-sensitive equality,
        /// so "Company" or a null name is hidden for every role. Example: role "User" with
        /// "department" returns empty text, and with "company" returns the hidden style.
        /// </summary>
        public ActionResult linkshowhide(string resourseName)
        {
            string[] adminResources = new string[2]{
                           "company","user"
                         };

            string[] userResources = new string[4]{
                           "classroom","department","domainConfig","ipCameraConfig"
                         };

            string[] saResources = new[]{
                          "company","user","classroom","department","domainConfig","ipCameraConfig"
                         };

            string role ="";
            // Reading the role throws when the session entry is absent; the empty catch keeps role
            // as empty text, so the request ends in the final hidden branch instead of an error.
            try { role = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_ROLE].ToString(); } catch { }

            if (role == "Admin")
            {
                if (adminResources.Contains(resourseName))
                {
                    return Content("");
                }
                else
                {
                    return Content("style='display:none'");
                }
            }
            else if (role == "User")
            {
                if (userResources.Contains(resourseName))
                {
                    return Content("");
                }
                else
                {
                    return Content("style='display:none'");
                }
            }
            else if (role == "sa")
            {
                if (saResources.Contains(resourseName))
                {
                    return Content("");
                }
                else
                {
                    return Content("style='display:none'");
                }
            }
            else
            {
                return Content("style='display:none'");
            }
           
        }
    
    }
}
