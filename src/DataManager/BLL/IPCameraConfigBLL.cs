/*
 * Data access for the ipcameraconfigs table. Reads filter by company, optionally narrowed by
 * department, or by id. The single save writes the camera's company, department, classroom, name,
 * IP and recording folder.
 */
using System.Collections.Generic;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace RSLERP.DataManager.BLL
{
    public class IPCameraConfigBLL
    {
        public List<IPCameraConfigs> GetIPCameraConfigsByComapanyAll(string company_id)
        {
            // An empty department string turns off the department filter in
            // GetIPCameraConfigsByDept, so this lists every camera of the company.
            return GetIPCameraConfigsByDept(company_id, "");
        }

        //department "" or null = all
        public List<IPCameraConfigs> GetIPCameraConfigsByDept(string company_id, string department_id)
        {
            return DBHelper.Query<IPCameraConfigs>("SELECT * FROM ipcameraconfigs WHERE company_id=@p0 AND (IFNULL(@p1,'')='' OR department_id=@p1)", company_id, department_id);
        }

        public List<IPCameraConfigs> GetIPCameraConfigsByID(string id)
        {
            return DBHelper.Query<IPCameraConfigs>("SELECT * FROM ipcameraconfigs WHERE id=@p0", id);
        }

        public string InsertIPCameraConfig(IPCameraConfigs ipc)
        {
            // The seven positional values must follow the table's column order. An id of 0 becomes
            // NULL and creates a new camera, while any other id replaces that row entirely. The
            // outcome comes back as Save's message string.
            return DBHelper.Save("INSERT OR REPLACE INTO ipcameraconfigs VALUES (NULLIF(@p0,0),@p1,@p2,@p3,@p4,@p5,@p6)",
                ipc.id, ipc.company_id, ipc.department_id, ipc.classroom_id, ipc.camera_name, ipc.camera_ip, ipc.record_path);
        }
    }
}
