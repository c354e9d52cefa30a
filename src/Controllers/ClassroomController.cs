/*
 * Lists, loads and saves classrooms for the company id held in session. Store forces the posted
 * classroom's company id from session. It then either saves and redirects to Index with the result
 * in TempData, or redisplays Load with validation errors and a reloaded department list. Index
 * picks up that TempData view model so the status survives the redirect.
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
    /// <summary>
    /// These role names match the strings written to session at login; "Admin" is not listed.
    /// </summary>
    [IPAuthorization(AccessLevels = new[] { "User", "sa" }, AccessAction = "common")]
    public class ClassroomController : Controller
    {
        // GET: Classroom      

        public ActionResult Index()
        {
            // ToString throws when the session has no company entry, so each action here needs a
            // signed-in session.
            string companyid = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            if (TempData["ViewModel"] != null)
            {
                vm = (ViewModel)TempData["ViewModel"];
            }

            vm.VM_CLASSROOMS = clrbll.GetClassroomsByComapanyAll(companyid ?? "");
            vm.VM_CLASSROOM = new Classrooms();
            vm.VM_CLASSROOM.company_id = companyid ?? "";
            return View(vm);

        }

        public ActionResult Load(string id)
        {
            string companyid = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            // Single with the company filter throws unless exactly one returned classroom belongs
            // to the session's company, so an id from another company fails instead of loading.
            if (id != null) { vm.VM_CLASSROOM = clrbll.GetClassroomsByID(id).Single(cls => cls.company_id == companyid); } else { vm.VM_CLASSROOM = new Classrooms(); }
            vm.VM_CLASSROOM.company_id = companyid ?? "";
            vm.VM_CLASSROOMS = new List<Classrooms>();
            vm.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(companyid);
            return View(vm);
        }

        [HttpPost]
        public ActionResult Store(ViewModel vmdl)
        {
            string companyid = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            // Overwriting company_id from session means any posted value for it is ignored.
            vmdl.VM_CLASSROOM.company_id = companyid;
            if (ModelState.IsValid) {

                if (clrbll.InsertClassroom(vmdl.VM_CLASSROOM) == GLobalMessage.Global_Success_Message)
                    GLobalStatus.Global_Status(ref vmdl, true);
                else
                    GLobalStatus.Global_Status(ref vmdl, false);
            }
            else {
                RSLERP.DataManager.Utility.errorstate.errors(ModelState, 0);
                // The redisplayed form gets the department list reloaded for the session's
                // company.
                vmdl.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(companyid);
                GLobalStatus.Global_Status(ref vmdl, false, "", ModelState);
                return View("Load", vmdl);                 
            }

            
            TempData["ViewModel"] = vmdl;
            return RedirectToAction("Index");
        }

        [HttpPost]   
        public ActionResult onchangeevent(ViewModel vmdl)
        {
            // Rerenders Load with the posted values and a fresh department list for the session's
            // company.
            vmdl.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString());
            return View("Load", vmdl);
        }

        // These fields are built per request, so vm starts empty in each action.
        RSLERP.DataManager.Utility util = new RSLERP.DataManager.Utility();
        ViewModel vm = new ViewModel();
        ClassroomBLL clrbll = new ClassroomBLL();
        DepartmentBLL depbll = new DepartmentBLL();
        CompanyBLL combll = new CompanyBLL();

        
    }
}
