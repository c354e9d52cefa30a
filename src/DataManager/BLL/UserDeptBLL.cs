using System.Collections.Generic;
using System.Linq;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace RSLERP.DataManager.BLL
{
    public class UserDeptBLL
    {
        //the company's departments (company "" = all, department "" or null = all), choose = the user is assigned to it
        public List<UserDepts> GetUserDeptsByUserID(string company_id, string department_id, string user_id)
        {
            return DBHelper.Query<UserDepts>("SELECT d.id department_id, d.company_id, d.name department_name, @p2 user_id," +
                " EXISTS(SELECT 1 FROM userdepts WHERE user_id=@p2 AND department_id=d.id) choose FROM departments d" +
                " WHERE (@p0='' OR d.company_id=@p0) AND (IFNULL(@p1,'')='' OR d.id=@p1)", company_id, department_id, user_id);
        }

        //the company's users (company "" = all), choose = assigned to the department
        public List<UserDepts> GetUserDeptsByDept(string company_id, string department_id)
        {
            return DBHelper.Query<UserDepts>("SELECT u.id user_id, u.username, u.company_id, @p1 department_id," +
                " EXISTS(SELECT 1 FROM userdepts WHERE user_id=u.id AND department_id=@p1) choose FROM users u" +
                " WHERE @p0='' OR u.company_id=@p0", company_id, department_id);
        }

        //replaces the assignments of the list's user with the list
        public void InsertUserDepts(List<UserDepts> usds)
        {
            foreach (int user_id in usds.Select(x => x.user_id).Distinct())
                DBHelper.Execute("DELETE FROM userdepts WHERE user_id=@p0", user_id);
            foreach (UserDepts usd in usds)
                DBHelper.Execute("INSERT INTO userdepts (company_id, user_id, department_id) VALUES (@p0,@p1,@p2)", usd.company_id, usd.user_id, usd.department_id);
        }
    }
}
