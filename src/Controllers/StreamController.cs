/*
 * Streams the most recent recording in a camera's record folder to a logged-in user. It does so
 * only when the requested folder is the record_path of a camera belonging to the session company.
 * The view action renders a page with the folder id as its model.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.IO;
using RSLERP.DataManager;
using RSLERP.DataManager.BLL;

namespace IpCameraSetup.Controllers
{
    [Authorize]
    public class StreamController : Controller
    {
        private IPCameraConfigBLL ipccbll = new IPCameraConfigBLL();
        // GET: Stream
        public ActionResult Index(string id)
        {
            //only the record folder of a camera of the logged-in company
            if (!ipccbll.GetIPCameraConfigsByComapanyAll(HttpContext.Session[GLobalSessionName.GLOBAL_SESSION_COMPANY] + "").Exists(ipc => ipc.record_path == id))
                return HttpNotFound();
            // This finds the newest non-empty file by last write time. For example, a 0-byte file
            // written at 10:00 and a 5 MB file written at 09:00 give the 09:00 file.
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(id);
            System.IO.FileInfo[] fileInfoArray = dirInfo.GetFiles();
            DateTime maxDate = DateTime.MinValue;
            string filename = "";
            foreach (FileInfo fileInfo in fileInfoArray)
            {
                if (fileInfo.LastWriteTime > maxDate && fileInfo.Length > 0)
                {
                    maxDate = fileInfo.LastWriteTime;
                    filename = fileInfo.FullName;
                }
            }
            // A folder with no files, or with only empty files, returns 404.
            if (filename == "")
                return HttpNotFound();
            return File(filename, "video/mp4");
        }

        public ActionResult view(string id)
        {
            return View((object)id);
        }
    }
}
