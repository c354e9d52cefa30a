/*
 * Carries the entities the views need in one class, each as a single item and a list. Each
 * controller fills only the pairs its views use, and the rest stay null. The inherited BaseModel
 * fields carry save status across a redirect through TempData.
 */
using System.Collections.Generic;
using RSLERP.DataManager.Entity;

namespace IpCameraSetup.Models
{
    public class ViewModel : BaseModel
    {
        public List<Companys> VM_COMPANYS { get; set; }
        public Companys VM_COMPANY { get; set; }
        public List<Departments> VM_DEPARTMENTS { get; set; }
        public Departments VM_DEPARTMENT { get; set; }
        public List<Users> VM_USERS { get; set; }
        public Users VM_USER { get; set; }
        public List<DomainConfigs> VM_DOMAINCONFIGS { get; set; }
        public DomainConfigs VM_DOMAINCONFIG { get; set; }
        public List<IPCameraConfigs> VM_IPCAMERACONFIGS { get; set; }
        public IPCameraConfigs VM_IPCAMERACONFIG { get; set; }
        public List<Classrooms> VM_CLASSROOMS { get; set; }
        public Classrooms VM_CLASSROOM { get; set; }
        public List<UserDepts> VM_USERDEPTS { get; set; }
        public UserDepts VM_USERDEPT { get; set; }
    }
}
