/*
 * Lists, loads and saves companies across all companies, with no session scoping. Store validates
 * the posted company, saves it, and redirects to Index with the view model in TempData so the
 * status shows after the redirect. On invalid input it redisplays Load with the errors.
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
    /// Only "Admin" and "sa" are listed, matching the roles whose AccessController lists include
    /// "company".
    /// </summary>
    [IPAuthorization(AccessLevels = new[] {"Admin", "sa"},AccessAction ="common")]
    public class CompanyController : Controller
    {
        // GET: Company
        public ActionResult Index()
        {
            if (TempData["ViewModel"] != null)
            {
                vm = (ViewModel)TempData["ViewModel"];
            }

            vm.VM_COMPANYS = combll.GetCompanysAll();
            vm.VM_COMPANY = new Companys();


            return View(vm);

        }

        public ActionResult Load(string id)
        {
            // Single throws if the id matches no company or more than one; a null id gives an
            // empty form.
            if (id != null) { vm.VM_COMPANY = combll.GetCompanysByID(id).Single(); } else { vm.VM_COMPANY = new Companys(); };
            vm.VM_COMPANYS = new List<Companys>();
            return View(vm);
        }

        [HttpPost]
        public ActionResult Store(ViewModel vmdl)
        {
            if (ModelState.IsValid) {
                if (combll.InsertCompany(vmdl.VM_COMPANY) == GLobalMessage.Global_Success_Message)
                    GLobalStatus.Global_Status(ref vmdl, true);
                else
                    GLobalStatus.Global_Status(ref vmdl, false);
            }
            else {
                RSLERP.DataManager.Utility.errorstate.errors(ModelState, 0);
                GLobalStatus.Global_Status(ref vmdl, false, "", ModelState);
                return View("Load", vmdl);
            }

            // TempData keeps the view model only for the next request, which is the redirected
            // Index.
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

        CompanyBLL combll = new CompanyBLL();
     
    }
}
