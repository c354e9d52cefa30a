/*
 * Manages user accounts across all companies, and only the Admin and sa roles may use it. Index
 * lists every user, Load shows one user or a blank form, and Views shows a user with their chosen
 * departments. Store validates the form, encodes the password, inserts the user and then that
 * user's chosen department links, and returns to Index with the status in TempData.
 * SelectDepartment renders the department checklist for a company, user and department, and
 * onchangeevent redisplays the form with the company list reloaded.
 */
using IpCameraSetup.Authorization;
using IpCameraSetup.Models;
using RSLERP.DataManager;
using RSLERP.DataManager.BLL;
using RSLERP.DataManager.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace IpCameraSetup.Controllers
{
    [IPAuthorization(AccessLevels = new string[] { "Admin", "sa" }, AccessAction = "common")]
    public class UserController : Controller
    {
        private ViewModel vm = new ViewModel();
        private UserBLL usrbll = new UserBLL();
        private CompanyBLL combll = new CompanyBLL();
        private DepartmentBLL depbll = new DepartmentBLL();
        private UserDeptBLL usdbll = new UserDeptBLL();
        private Utility util = new Utility();
        // GET: User
        public ActionResult Index()
        {
            // A model left by Store keeps its status, and the user list is then reloaded.
            if (TempData["ViewModel"] != null)
            {
                vm = (ViewModel)TempData["ViewModel"];
            }
            vm.VM_USERS = usrbll.GetUsersAll();
            vm.VM_USER = new Users();
            return View(vm);
        }

        public ActionResult Load(string id)
        {
            vm.VM_COMPANYS = combll.GetCompanysAll();
            if (id != null)
            {
                // Single throws unless exactly one user has this id.
                vm.VM_USER = usrbll.GetUsersByID(id).Single();
            }
            else
            {
                vm.VM_USER = new Users();
            }
            vm.VM_USERS = new List<Users>();
            return View(vm);
        }

        public ActionResult Views(string id)
        {
            vm.VM_COMPANYS = combll.GetCompanysAll();
            vm.VM_USER = usrbll.GetUsersByID(id).Single();
            vm.VM_USERS = new List<Users>();
            // Only department links marked as chosen are shown.
            vm.VM_USERDEPTS = usdbll.GetUserDeptsByUserID("", "", id + "").FindAll(dep => dep.choose);
            
            return View(vm);
        }

        [HttpPost]
        public ActionResult Store(ViewModel vmdl)
        {
            if (ModelState.IsValid)
            {
                // A user with role 1 is stored with company id 0.
                if(vmdl.VM_USER.role == 1)
                {
                    vmdl.VM_USER.company_id = 0;
                }
                // The password is encoded only when one was posted, and a null password is
                // inserted as it is.
                if (vmdl.VM_USER.password != null)
                {
                    vmdl.VM_USER.password = util.Encode(vmdl.VM_USER.password);
                }
                // The returned user's id is above zero on success and becomes the user_id of each
                // department link.
                Users usr = usrbll.InsertUserGetID(vmdl.VM_USER);

                if (usr.id > 0 && vmdl.VM_USERDEPTS != null && vmdl.VM_USERDEPTS.Count > 0)
                {
                    // Unchosen rows are dropped, and each remaining link takes the user's company,
                    // which is 0 after the role 1 step.
                    vmdl.VM_USERDEPTS = vmdl.VM_USERDEPTS.FindAll(x => x.choose);
                    vmdl.VM_USERDEPTS.ForEach(usd => { 
                        usd.company_id = vmdl.VM_USER.company_id;
                        usd.user_id = usr.id;
                    });
                    usdbll.InsertUserDepts(vmdl.VM_USERDEPTS);
                }
                
                // The status reflects only the user insert, not the department links.
                if (usr.id > 0)
                {
                    GLobalStatus.Global_Status(ref vmdl, true, "", null);
                }
                else
                {
                    GLobalStatus.Global_Status(ref vmdl, false, "", null);
                }
            }
            else
            {
                Utility.errorstate.errors(ModelState, 0);
                vmdl.VM_COMPANYS = combll.GetCompanysAll();
                GLobalStatus.Global_Status(ref vmdl, false, Utility.errorstate.errors(ModelState, 0), ModelState);
                return View("Load", vmdl);
            }
            TempData["ViewModel"] = vmdl;
            return RedirectToAction("Index");
        }

        public PartialViewResult SelectDepartment(string deptID, string comID, string usrID)
        {
            // A missing company id is sent as "0".
            if (comID == null)
            {
                comID = "0";
            }
            vm.VM_USER = new Users();
            vm.VM_USERDEPTS = usdbll.GetUserDeptsByUserID(comID, deptID, usrID);
            
            return PartialView(vm);
        }

        [HttpPost]
        public ActionResult onchangeevent(ViewModel vmdl)
        {
            vmdl.VM_COMPANYS = combll.GetCompanysAll();
            return View("Load", vmdl);
        }
    }
}
