/*
 * Handles sign-in and sign-out. Signup encodes the posted password and asks UserBLL for users
 * matching the credentials. On a match it sets a forms-authentication cookie and three session
 * values (company id, user id and role name) that the other controllers read. With no match it
 * redisplays Login with an error status. Logout removes the authentication cookie and redirects to
 * Login.
 */
using IpCameraSetup.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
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
    public class AccountController : Controller
    {
        // GET: Account
        public ActionResult Index()
        {
            return View();
        }

        [AllowAnonymous]
        [HttpGet]
        public ActionResult Login()
        {
            // MVC creates a new controller instance per request, so this field starts fresh each
            // time, and the empty Users gives the form an object to bind to.
            vm.VM_USER = new Users();
            return View(vm);
        }

        UserBLL usrbll = new UserBLL();
        Utility util = new Utility();
        ViewModel vm = new ViewModel();
        [AllowAnonymous]
        [HttpPost]
        public ActionResult Signup(ViewModel vmdl)
        {
            //mask password
            if (vmdl.VM_USER.password != null) {
                // The lookup receives the encoded password rather than the typed one; a null
                // password skips encoding and reaches the lookup as null.
                vmdl.VM_USER.password = util.Encode(vmdl.VM_USER.password);
            }
 
            List<Users> userLogged = usrbll.UserCredentials(vmdl.VM_USER);

            //if credentioal is corrent
            if (userLogged.Count > 0)
            {

                FormsAuthentication.SetAuthCookie(vmdl.VM_USER.username, false);
                // If the lookup returns several users, only the first one's company, id and role
                // are stored.
                HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY] = userLogged[0].company_id + "";
                HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_USERID] = userLogged[0].id + "";
                //get role
                string _role = "sa";
                // Role codes map to names: 1 gives "Admin", 2 gives "User", and any other value,
                // including 0, gives "sa". These strings must match the role lists in
                // AccessController and in the IPAuthorization attributes.
                if (userLogged[0].role == 1)
                {
                    _role = "Admin";
                }
                else if(userLogged[0].role == 2)
                {
                    _role = "User";
                }

                HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_ROLE] = _role;


                return RedirectToAction("Index", "Home");
            }
            else //if credential is incorrent
            {
              
                // The posted user, including its encoded password, is replaced with an empty one,
                // so the Login form comes back blank.
                vmdl.VM_USER = new Users();
                vmdl.SaveChangeCode = GlobalMessageCode.Global_Error_Message_Code;
                vmdl.SaveChangeMessage = GLobalMessage.Global_User_login_Credentials_Error;
                vmdl.SaveChangeStatus = GLobalStatus.Global_Error_Status;
                return View("Login", vmdl);
            }

        }


        [AllowAnonymous]
        [HttpGet]
        public ActionResult Logout()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("Login");
        }
    }
}
