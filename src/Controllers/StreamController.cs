using System;
using System.Web;
using System.Web.Mvc;
using System.IO;

namespace IpCameraSetup.Controllers
{
    public class StreamController : Controller
    {
        // GET: Stream
        public ActionResult Index(string id)
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(id);
            System.IO.FileInfo[] fileInfoArray = dirInfo.GetFiles();
            DateTime maxDate = DateTime.MinValue;
            string filename = "";
            foreach (FileInfo fileInfo in fileInfoArray)
            {
                if (fileInfo.LastWriteTime > maxDate && fileInfo.Length > 0)
                {
                    maxDate = fileInfo.LastWriteTime;
                    string name = fileInfo.Name;
                    filename = fileInfo.FullName;
                }
            }
            return File(filename, "video/mp4");
        }

        public ActionResult view(string id)
        {
            return View((object)id);
        }
    }
}
