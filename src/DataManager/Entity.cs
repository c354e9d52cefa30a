/*
 * Row classes whose property names match the table columns and SQL aliases, so DBHelper.Query can
 * fill them by name. [Required] marks the fields whose absence gives the "field is required"
 * validation messages.
 */
using System.ComponentModel.DataAnnotations;

namespace RSLERP.DataManager.Entity
{
    public class Companys
    {
        /// <summary>
        /// 0 means not yet saved. The BLL saves turn 0 into NULL so a new row is inserted, and any
        /// other value replaces the row with that id.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Validation on this attribute produces "The name field is required." when a form sends an
        /// empty name.
        /// </summary>
        [Required]
        public string name { get; set; }
    }

    public class Departments
    {
        public int id { get; set; }
        public int company_id { get; set; }
        [Required]
        public string name { get; set; }
    }

    public class Classrooms
    {
        public int id { get; set; }
        public string company_id { get; set; }
        public string department_id { get; set; }
        [Required]
        public string name { get; set; }
    }

    public class Users
    {
        public int id { get; set; }
        [Required]
        public string username { get; set; }
        public string password { get; set; }
        public int role { get; set; }
        public int company_id { get; set; }
    }

    public class UserDepts
    {
        public int id { get; set; }
        public int company_id { get; set; }
        public int user_id { get; set; }
        public int department_id { get; set; }
        public bool choose { get; set; }
        public string department_name { get; set; }
        public string username { get; set; }
    }

    public class DomainConfigs
    {
        public int id { get; set; }
        public string domain_name { get; set; }
        public string ip_address { get; set; }
    }

    public class IPCameraConfigs
    {
        public int id { get; set; }
        public string company_id { get; set; }
        public string department_id { get; set; }
        public int classroom_id { get; set; }
        [Required]
        public string camera_name { get; set; }
        public string camera_ip { get; set; }
        public string record_path { get; set; }
    }
}
