/*
 * Holds the save status text, message and code that controllers fill after a login or save, along
 * with a commit flag and model state.
 */
using System.Web;
using System.Web.Mvc;

namespace IpCameraSetup.Models
{
    public class BaseModel
    {
        public string SaveChangeStatus { get; set; }
        public string SaveChangeMessage { get; set; }
        public string SaveChangeCode { get; set; }
        public bool CommitStatus { get; set; }
        public ModelStateDictionary Model_State { get; set; }
    }
}
