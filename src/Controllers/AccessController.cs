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


        public ActionResult linkshowhide(string resourseName)
        {
            string[] array = new string[2]{
                           "company","user"
                         };

            string[] array1 = new string[4]{
                           "classroom","department","domainConfig","ipCameraConfig"
                         };

            string[] array2 = new[]{
                          "company","user","classroom","department","domainConfig","ipCameraConfig"
                         };

            string htmlAttributes ="";
            try { htmlAttributes = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_ROLE].ToString(); } catch { }

            if (htmlAttributes == "Admin")
            {
                if (array.Contains(resourseName))
                {
                    return Content("");
                }
                else
                {
                    return Content("style='display:none'");
                }
            }
            else if (htmlAttributes == "User")
            {
                if (array1.Contains(resourseName))
                {
                    return Content("");
                }
                else
                {
                    return Content("style='display:none'");
                }
            }
            else if (htmlAttributes == "sa")
            {
                if (array2.Contains(resourseName))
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
