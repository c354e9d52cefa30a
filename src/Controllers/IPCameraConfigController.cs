/*
 * Manages IP camera configurations for the company whose id is held in session, and only the User
 * and sa roles may use it. Index lists that company's cameras and departments, and Load fills the
 * edit form with one camera or a blank one. Store validates and inserts the posted camera, then
 * hands the model and its status to Index through TempData and a redirect. Search filters the list
 * by department, SelectClassRoom renders the classroom choices for a department, and onchangeevent
 * redisplays the form. Every action calls ToString on the session company id, so that id must be
 * set first.
 */
using IpCameraSetup.Authorization;
using IpCameraSetup.Models;
using RSLERP.DataManager;
using RSLERP.DataManager.BLL;
using RSLERP.DataManager.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace IpCameraSetup.Controllers
{
    [IPAuthorization(AccessLevels = new string[] { "User", "sa" }, AccessAction = "common")]
    public class IPCameraConfigController : Controller
    {
        // A new controller instance serves each request, so this model starts empty in every
        // action unless Index swaps in one left by Store.
        private ViewModel vm = new ViewModel();
        private IPCameraConfigBLL ipccbll = new IPCameraConfigBLL();
        private DepartmentBLL depbll = new DepartmentBLL();
        private CompanyBLL combll = new CompanyBLL();
        private ClassroomBLL clsBll = new ClassroomBLL();
        private Utility util = new Utility();
        // GET: IPCameraConfig
        public ActionResult Index()
        {
            string cmp_id = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            if (TempData["ViewModel"] != null)
            {
                vm = (ViewModel)TempData["ViewModel"];
            }
            // The list is reloaded even for a model taken from TempData, so the status from Store
            // is kept while the list includes the new insert.
            vm.VM_IPCAMERACONFIGS = ipccbll.GetIPCameraConfigsByComapanyAll(cmp_id);
            vm.VM_IPCAMERACONFIG = new IPCameraConfigs();
            vm.VM_IPCAMERACONFIG.company_id = cmp_id;
            vm.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(cmp_id);
            vm.VM_DEPARTMENT = new Departments();
            return View(vm);
        }

        public ActionResult Load(string id)
        {
            string cmp_id = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            if (id != null)
            {
                // Single throws if the id has no camera of this company or more than one, so only
                // a camera of the session company can be loaded.
                vm.VM_IPCAMERACONFIG = ipccbll.GetIPCameraConfigsByID(id).Single(ipc => ipc.company_id == cmp_id);
            }
            else
            {
                vm.VM_IPCAMERACONFIG = new IPCameraConfigs();
                // A new form starts with department "0" rather than null.
                vm.VM_IPCAMERACONFIG.department_id = "0";
            }
            vm.VM_IPCAMERACONFIG.company_id = cmp_id;
            vm.VM_IPCAMERACONFIGS = new List<IPCameraConfigs>();
            vm.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(cmp_id);
            return View(vm);
        }

        [HttpPost]
        public ActionResult Store(ViewModel vmdl)
        {
            string cmp_id = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            // The company is always taken from session, overwriting any posted value before the
            // model is validated and inserted.
            vmdl.VM_IPCAMERACONFIG.company_id = cmp_id;
            if (ModelState.IsValid)
            {
                // Success is detected by comparing the returned text with the global success
                // message, and any other text counts as failure.
                if(ipccbll.InsertIPCameraConfig(vmdl.VM_IPCAMERACONFIG) == GLobalMessage.Global_Success_Message)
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
                // The department list is refilled so the redisplayed Load form has its choices,
                // and the error text from ModelState goes into the status.
                vmdl.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(cmp_id);
                GLobalStatus.Global_Status(ref vmdl, false, Utility.errorstate.errors(ModelState, 0), ModelState);
                return View("Load", vmdl);
            }
            // TempData keeps the model across the single redirect, so Index can show this status.
            TempData["ViewModel"] = vmdl;
            return RedirectToAction("Index");
        }

        [HttpPost]
        public ActionResult Search(ViewModel vmdl)
        {
            string cmp_id = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            // Department id 0 is sent as an empty string, and any other id is turned into text, so
            // 7 becomes "7".
            if (vmdl.VM_DEPARTMENT.id == 0)
            {
                vmdl.VM_IPCAMERACONFIGS = ipccbll.GetIPCameraConfigsByDept(cmp_id, "");
            }
            else
            {
                vmdl.VM_IPCAMERACONFIGS = ipccbll.GetIPCameraConfigsByDept(cmp_id, vmdl.VM_DEPARTMENT.id + "");
            }
            vmdl.VM_IPCAMERACONFIG = new IPCameraConfigs();
            vmdl.VM_IPCAMERACONFIG.company_id = cmp_id;
            vmdl.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(cmp_id);
            return View("Index", vmdl);
        }

        public PartialViewResult SelectClassRoom(string deptID, string classID)
        {
            // A missing classroom id is treated as 0 before it is converted to an int.
            if (classID == null)
            {
                classID = "0";
            }
            string cmp_id = HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString();
            vm.VM_IPCAMERACONFIG = new IPCameraConfigs();
            vm.VM_IPCAMERACONFIG.classroom_id = Convert.ToInt32(classID);
            vm.VM_IPCAMERACONFIG.department_id = deptID;
            vm.VM_CLASSROOMS = clsBll.GetClassroomsByDeptId(cmp_id, deptID);
            return PartialView(vm);
        }

        [HttpPost]
        public ActionResult onchangeevent(ViewModel vmdl)
        {
            // Only the department list is reloaded, and the posted form values go back to the Load
            // view unchanged.
            vmdl.VM_DEPARTMENTS = depbll.GetDepartmentsByComapanyAll(HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY].ToString());
            return View("Load", vmdl);
        }
    }
}
