/*
 * Reads and writes the companys table through DBHelper, with every column mapped onto the Companys
 * property of the same name.
 */
using System.Collections.Generic;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace RSLERP.DataManager.BLL
{
    public class CompanyBLL
    {
        public List<Companys> GetCompanysAll()
        {
            return DBHelper.Query<Companys>("SELECT * FROM companys");
        }

        public List<Companys> GetCompanysByID(string id)
        {
            return DBHelper.Query<Companys>("SELECT * FROM companys WHERE id=@p0", id);
        }

        //inserts when id is 0, else updates
        public string InsertCompany(Companys com)
        {
            // The values are positional, so id and name must match the table's column order. Save
            // reports a failure as the exception text instead of throwing it.
            return DBHelper.Save("INSERT OR REPLACE INTO companys VALUES (NULLIF(@p0,0),@p1)", com.id, com.name);
        }
    }
}
