/*
 * Lists, loads and saves domain configurations, which are not filtered by company. Store goes
 * straight to the save with no model-state branch, then redirects to Index with the view model and
 * its status in TempData.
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
    public class DomainConfigController : Controller
    {
        // GET: DomainConfig
        public ActionResult Index()
        {
            // A view model left by Store's redirect replaces the fresh one, so its status fields
            // reach the view.
            if (TempData["ViewModel"] != null)
            {
                vm = (ViewModel)TempData["ViewModel"];
            }

            vm.VM_DOMAINCONFIGS = dconbll.GetDomainConfigsAll();
            vm.VM_DOMAINCONFIG = new DomainConfigs();


            return View(vm);

        }

        public ActionResult Load(string id)
        {
            // Single throws if the id matches no configuration or more than one; a null id gives
            // an empty form.
            if (id != null) { vm.VM_DOMAINCONFIG = dconbll.GetDomainConfigsByID(id).Single(); } else { vm.VM_DOMAINCONFIG = new DomainConfigs(); };
            vm.VM_DOMAINCONFIGS = new List<DomainConfigs>();
            return View(vm);
        }

        [HttpPost]
        public ActionResult Store(ViewModel vmdl)
        {
            if (dconbll.InsertDomainConfig(vmdl.VM_DOMAINCONFIG) == GLobalMessage.Global_Success_Message)
                GLobalStatus.Global_Status(ref vmdl, true);
            else
                GLobalStatus.Global_Status(ref vmdl, false);

            TempData["ViewModel"] = vmdl;
            return RedirectToAction("Index");
        }

        RSLERP.DataManager.Utility util = new RSLERP.DataManager.Utility();
        ViewModel vm = new ViewModel();

        DomainConfigBLL dconbll = new DomainConfigBLL();       
    }
}
