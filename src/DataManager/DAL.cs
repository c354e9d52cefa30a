/*
 * Opens the SQLite database and runs SQL against it. DBConnection.Open creates the tables once per
 * process. DBHelper opens a fresh connection for each call, binds positional @pN parameters, and
 * either maps rows onto objects by column name or executes a write and returns the row id.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Mono.Data.Sqlite;

namespace RSLERP.DataManager.DAL
{
    public class DBConnection
    {
        /// <summary>
        /// Static, so the schema script runs only on the first Open in each process, not once per
        /// connection.
        /// </summary>
        static bool created;

        //opens the database of Web.config, creating its tables from App_Data/schema.sql on first use
        public static SqliteConnection Open()
        {
            var con = new SqliteConnection(ConfigurationManager.ConnectionStrings["IpCameraSetup"].ConnectionString);
            con.Open();
            // The schema text runs on an already open connection before it is handed back. Because
            // of this, the first caller's query always finds the tables present.
            if (!created)
            {
                using (var cmd = con.CreateCommand())
                {
                    // DataDirectory is read from the AppDomain data. schema.sql is expected in
                    // that folder, and ReadAllText throws if it is missing, which fails the first
                    // Open.
                    cmd.CommandText = File.ReadAllText(Path.Combine((string)AppDomain.CurrentDomain.GetData("DataDirectory"), "schema.sql"));
                    cmd.ExecuteNonQuery();
                }
                created = true;
            }
            return con;
        }
    }
}

namespace RSLERP.DataManager.DAL.Repository
{
    public class DBHelper
    {
        static SqliteCommand Command(SqliteConnection con, string sql, object[] args)
        {
            var cmd = con.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            return cmd;
        }

        //rows as T, each column set to the property of its name
        public static List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            var list = new List<T>();
            using (var con = DBConnection.Open())
            using (var rd = Command(con, sql, args).ExecuteReader())
                while (rd.Read())
                {
                    T row = new T();
                    for (int i = 0; i < rd.FieldCount; i++)
                    {
                        // Columns are matched to properties by exact name, which is why the
                        // queries alias columns such as d.name AS department_name.
                        var prop = typeof(T).GetProperty(rd.GetName(i));
                        // A NULL column leaves the property at its default. Other values are
                        // converted to the property's type, so a SQLite integer can fill a string
                        // property such as Classrooms.company_id.
                        if (!rd.IsDBNull(i)) prop.SetValue(row, Convert.ChangeType(rd.GetValue(i), prop.PropertyType));
                    }
                    list.Add(row);
                }
            return list;
        }

        //returns the id of the row written
        public static int Execute(string sql, params object[] args)
        {
            using (var con = DBConnection.Open())
            {
                Command(con, sql, args).ExecuteNonQuery();
                // last_insert_rowid is kept per connection, so it has to be read on this same
                // connection right after the write.
                return Convert.ToInt32(Command(con, "SELECT last_insert_rowid()", new object[0]).ExecuteScalar());
            }
        }

        public static string Save(string sql, params object[] args)
        {
            // Any exception becomes its message string. Callers tell success apart by comparing
            // the result with Global_Success_Message.
            try { Execute(sql, args); return GLobalMessage.Global_Success_Message; }
            catch (Exception e) { return e.Message; }
        }
    }
}
