/*
 * Reads and writes the departments table through DBHelper, filtered by company or by id, using the
 * same id-0-means-new save pattern as the other stores.
 */
using System.Collections.Generic;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace RSLERP.DataManager.BLL
{
    public class DepartmentBLL
    {
        public List<Departments> GetDepartmentsByComapanyAll(string company_id)
        {
            return DBHelper.Query<Departments>("SELECT * FROM departments WHERE company_id=@p0", company_id);
        }

        public List<Departments> GetDepartmentsByID(string id)
        {
            return DBHelper.Query<Departments>("SELECT * FROM departments WHERE id=@p0", id);
        }

        public string InsertDepartment(Departments dep)
        {
            // NULLIF(@p0,0) turns a new department's id of 0 into NULL. company_id comes from the
            // Departments object, so a caller has to set it before saving, or the row is stored
            // under that value.
            return DBHelper.Save("INSERT OR REPLACE INTO departments VALUES (NULLIF(@p0,0),@p1,@p2)", dep.id, dep.company_id, dep.name);
        }
    }
}
