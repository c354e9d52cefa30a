/*
 * Renders a status partial from a flag and a message.
 */
using System.Web.Mvc;

namespace IpCameraSetup.Controllers
{
    public class CommonController : Controller
    {       
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// A null message forces status false and empty text, so no success state shows without a
        /// message.
        /// </summary>
        public PartialViewResult SubmitStatus(bool status, string message)
        {           

            if (message == null)
            {
                ViewBag.status = false;
                ViewBag.message = "";
            }
            else
            {
                ViewBag.status = status;
                ViewBag.message = message;
            }   
            return PartialView();
        }
       
    }
}
