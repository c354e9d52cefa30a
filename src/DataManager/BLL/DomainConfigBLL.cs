/*
 * Reads and writes the domainconfigs table through DBHelper. The rows pair a domain name with an
 * IP address and belong to no company.
 */
using System.Collections.Generic;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace RSLERP.DataManager.BLL
{
    public class DomainConfigBLL
    {
        public List<DomainConfigs> GetDomainConfigsAll()
        {
            return DBHelper.Query<DomainConfigs>("SELECT * FROM domainconfigs");
        }

        public List<DomainConfigs> GetDomainConfigsByID(string id)
        {
            return DBHelper.Query<DomainConfigs>("SELECT * FROM domainconfigs WHERE id=@p0", id);
        }

        public string InsertDomainConfig(DomainConfigs dcon)
        {
            // With id 0 the row is inserted; with an existing id, REPLACE swaps out the whole row.
            // Both fields are written as given, and an omitted one is stored as null.
            return DBHelper.Save("INSERT OR REPLACE INTO domainconfigs VALUES (NULLIF(@p0,0),@p1,@p2)", dcon.id, dcon.domain_name, dcon.ip_address);
        }
    }
}
