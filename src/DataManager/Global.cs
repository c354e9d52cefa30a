/*
 * Shared helpers for the web layer: password hashing, picking a model-state error message, session
 * key names, fixed result messages and codes, and a routine that writes a save outcome into a
 * ViewModel.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Mvc;
using IpCameraSetup.Models;

namespace RSLERP.DataManager
{
    public class Utility
    {
        //one-way: SHA-256 in Base64
        public string Encode(string password)
        {
            // The same input always gives the same 44-character Base64 text (32 hash bytes), so a
            // login can be checked by encoding the typed password and comparing strings.
            using (SHA256 sha = SHA256.Create())
                return System.Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }

        public class errorstate
        {
            public static string errors(ModelStateDictionary modelState, int index)
            {
                // Errors from all fields are flattened into one sequence. Index 0 is the first
                // error overall, and an index past the end gives "" instead of throwing.
                var error = modelState.Values.SelectMany(v => v.Errors).ElementAtOrDefault(index);
                return error == null ? "" : error.ErrorMessage;
            }
        }
    }

    /// <summary>
    /// Key names for values kept in the session.
    /// </summary>
    public class GLobalSessionName
    {
        public const string GLOBAL_SESSION_COMPANY = "GLOBAL_SESSION_COMPANY";
        public const string GLOBAL_SESSION_USERID = "GLOBAL_SESSION_USERID";
        public const string GLOBAL_SESSION_ROLE = "GLOBAL_SESSION_ROLE";
    }

    public class GLobalMessage
    {
        public const string Global_Success_Message = "Saved successfully.";
        public const string Global_Error_Message = "Save failed.";
        public const string Global_User_login_Credentials_Error = "Wrong username or password.";
    }

    public class GlobalMessageCode
    {
        /// <summary>
        /// The codes are strings and mirror HTTP's OK and server-error numbers.
        /// </summary>
        public const string Global_Success_Message_Code = "200";
        public const string Global_Error_Message_Code = "500";
    }

    public class GLobalStatus
    {
        public const string Global_Success_Status = "success";
        public const string Global_Error_Status = "error";

        /// <summary>
        /// Every status field of the view model is set at once. success picks "success"/"200" or
        /// "error"/"500".
        /// </summary>
        public static void Global_Status(ref ViewModel vm, bool status, string message = "", ModelStateDictionary modelState = null)
        {
            vm.CommitStatus = status;
            vm.SaveChangeStatus = status ? Global_Success_Status : Global_Error_Status;
            vm.SaveChangeCode = status ? GlobalMessageCode.Global_Success_Message_Code : GlobalMessageCode.Global_Error_Message_Code;
            // A non-empty message always wins. Without one, the default success or failure text is
            // used, so callers can pass Save's return value straight through.
            vm.SaveChangeMessage = !string.IsNullOrEmpty(message) ? message : status ? GLobalMessage.Global_Success_Message : GLobalMessage.Global_Error_Message;
            vm.Model_State = modelState;
        }
    }
}
