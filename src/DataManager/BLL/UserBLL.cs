/*
 * Reads users, checks a username and password pair, and saves a user while returning its new id.
 * Passwords are compared and stored exactly as they arrive here.
 */
using System;
using System.Collections.Generic;
using RSLERP.DataManager.DAL.Repository;
using RSLERP.DataManager.Entity;

namespace RSLERP.DataManager.BLL
{
    public class UserBLL
    {
        public List<Users> GetUsersAll()
        {
            return DBHelper.Query<Users>("SELECT * FROM users");
        }

        public List<Users> GetUsersByID(string id)
        {
            return DBHelper.Query<Users>("SELECT * FROM users WHERE id=@p0", id);
        }

        //password already encoded
        public List<Users> UserCredentials(Users usr)
        {
            // An empty list means no user has that exact username and stored password string.
            return DBHelper.Query<Users>("SELECT * FROM users WHERE username=@p0 AND password=@p1", usr.username, usr.password);
        }

        //inserts when id is 0, else updates keeping the stored password when none is given; id 0 when it failed
        public Users InsertUserGetID(Users usr)
        {
            try
            {
                // When usr.password is null, IFNULL keeps the password already stored for that id,
                // so an edit that sends no password leaves the login unchanged. For a new user (id
                // 0) the subquery finds nothing. Execute returns last_insert_rowid, which is also
                // the id of a replaced row.
                usr.id = DBHelper.Execute("INSERT OR REPLACE INTO users VALUES (NULLIF(@p0,0),@p1,IFNULL(@p2,(SELECT password FROM users WHERE id=@p0)),@p3,@p4)",
                    usr.id, usr.username, usr.password, usr.role, usr.company_id);
            }
            catch (Exception) { usr.id = 0; }
            // The same object is returned with its id filled in, or set to 0 if the statement
            // threw.
            return usr;
        }
    }
}
