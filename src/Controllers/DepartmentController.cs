/*
 * Lists, loads, views and saves departments for the session's company id, converting that id to an
 * integer to match the department's numeric company_id. Store validates, saves and redirects to
 * Index with its view model in TempData, and invalid input redisplays Load. Views shows one
 * department alongside all companies and its user-department links marked as chosen.
 */
using IpCameraSetup.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using RSLERP.DataManager;
using RSLERP.DataManager.BLL;
using RSLERP.DataManager.DAL;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;
using IpCameraSetup.Authorization;

namespace IpCameraSetup.Controllers
{
    [IPAuthorization(AccessLevels = new[] { "User", "sa" }, AccessAction = "common")]
    public class DepartmentController : Controller
    {
        // GET: Department
        public ActionResult Index()
        {
            string companyid = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            vm.VM_DEPARTMENT = new Departments();
            // Convert.ToInt32 throws FormatException if the session company id is not numeric
            // text.
            vm.VM_DEPARTMENT.company_id = Convert.ToInt32(companyid);
            if (TempData["ViewModel"] != null)
            {
                vm = (ViewModel)TempData["ViewModel"];
            }

            vm.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(companyid);
             // After a TempData view model is taken, the department is reset so the Index form
             // starts empty while the status fields are kept.
             vm.VM_DEPARTMENT = new Departments();
           

            return View(vm);

        }

        public ActionResult Load(string id)
        {
            string companyid = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            // company_id is an int, so it is appended to an empty string before being compared
            // with the session text. Single throws unless exactly one match belongs to this
            // company.
            if (id != null) { vm.VM_DEPARTMENT = depbll.GetDepartmentsByID(id).Single(dep => dep.company_id + "" == companyid); } else { vm.VM_DEPARTMENT = new Departments(); };
            vm.VM_DEPARTMENTS = new List<Departments>();
            return View(vm);
        }
        public ActionResult Views(string id)
        {
            string companyid = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            vm.VM_COMPANYS = combll.GetCompanysAll();
            vm.VM_DEPARTMENT = depbll.GetDepartmentsByID(id).Single(dep => dep.company_id + "" == companyid);
            vm.VM_DEPARTMENTS = new List<Departments>();
            // Only links with choose equal to true are kept; the empty first argument goes to the
            // lookup as is.
            vm.VM_USERDEPTS = usdbll.GetUserDeptsByDept("", id).FindAll(dep => dep.choose == true);
            return View(vm);
        }

        [HttpPost]
        public ActionResult Store(ViewModel vmdl)
        {
            string companyid = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            // The company id comes from session, not from the posted form.
            vmdl.VM_DEPARTMENT.company_id = Convert.ToInt32(companyid);
            if (ModelState.IsValid)
            {

                if (depbll.InsertDepartment(vmdl.VM_DEPARTMENT) == GLobalMessage.Global_Success_Message)
                    GLobalStatus.Global_Status(ref vmdl, true);
                else
                    GLobalStatus.Global_Status(ref vmdl, false);
            }
            else
            {
                RSLERP.DataManager.Utility.errorstate.errors(ModelState, 0);
                GLobalStatus.Global_Status(ref vmdl, false, "", ModelState);
                return View("Load", vmdl);
            }


            TempData["ViewModel"] = vmdl;
            return RedirectToAction("Index");
        }

        [HttpPost]
        public ActionResult onchangeevent(ViewModel vmdl)
        {
            return View("Load", vm);
        }

        RSLERP.DataManager.Utility util = new RSLERP.DataManager.Utility();
        ViewModel vm = new ViewModel();

        DepartmentBLL depbll = new DepartmentBLL();
        CompanyBLL combll = new CompanyBLL();
        UserDeptBLL usdbll = new UserDeptBLL();
    }
}
