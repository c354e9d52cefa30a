/*
 * Data access for the classrooms table. Each method hands a parameterized SQL string to DBHelper,
 * which binds the arguments in order as @p0, @p1 and so on, and maps every result column onto the
 * Classrooms property of the same name.
 */
using System.Collections.Generic;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace RSLERP.DataManager.BLL
{
    public class ClassroomBLL
    {
        public List<Classrooms> GetClassroomsByComapanyAll(string company_id)
        {
            // Passing "" as the department makes the IFNULL test in GetClassroomsByDeptId true, so
            // every classroom of the company comes back. A real id such as "3" keeps only the rows
            // whose department_id is 3.
            return GetClassroomsByDeptId(company_id, "");
        }

        //department "" or null = all
        public List<Classrooms> GetClassroomsByDeptId(string company_id, string department_id)
        {
            return DBHelper.Query<Classrooms>("SELECT * FROM classrooms WHERE company_id=@p0 AND (IFNULL(@p1,'')='' OR department_id=@p1)", company_id, department_id);
        }

        public List<Classrooms> GetClassroomsByID(string id)
        {
            return DBHelper.Query<Classrooms>("SELECT * FROM classrooms WHERE id=@p0", id);
        }

        public string InsertClassroom(Classrooms cls)
        {
            // VALUES has no column list, so the four arguments must follow the table's column
            // order. NULLIF turns an id of 0 into NULL, which stores a new row; any other id makes
            // REPLACE overwrite that row. The result is Save's text: the success message or the
            // exception message.
            return DBHelper.Save("INSERT OR REPLACE INTO classrooms VALUES (NULLIF(@p0,0),@p1,@p2,@p3)", cls.id, cls.company_id, cls.department_id, cls.name);
        }
    }
}
