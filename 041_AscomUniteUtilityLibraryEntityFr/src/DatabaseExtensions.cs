/*
 * Extension methods on the Entity Framework Database object that act on the server database named
 * by its connection. They can end every session attached to that database, drop the database after
 * forcing single-user mode, or list its sessions as text. Each method switches to master in raw
 * T-SQL, opens the connection itself and closes it when done, so the target name is taken from the
 * connection's Database property first.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;

namespace Ascom.Unite.UtilityLibrary.EntityFramework
{
    public static class DatabaseExtensions
    {
        public static void KillConnectionsToTheDatabase(this Database database)
        {
            var databaseName = database.Connection.Database;
            var sql =
            @"
             USE master; 

             declare @kill varchar(8000) = '';
             select @kill=@kill+'kill '+convert(varchar(5),spid)+';'
             from master..sysprocesses 
             where dbid=db_id(@databaseName);

             exec (@kill);";
            using (var cmd = database.Connection.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = System.Data.CommandType.Text;
                var parameter = cmd.CreateParameter();
                parameter.ParameterName = "@databaseName";
                // A null name is sent as an empty string, so the parameter never carries a null
                // value.
                parameter.Value = databaseName ?? string.Empty;
                cmd.Parameters.Add(parameter);
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

            }
        }

        /// <summary>
        /// Returns at once when the database does not exist. Otherwise it switches to master and
        /// sets the database to single user with rollback immediate, which ends other sessions and
        /// rolls back their open work, and then drops it. Both statements check sys.databases
        /// first.
        /// </summary>
        public static void DeleteWithForce(this Database database)
        {
            if (!database.Exists())
                return;

            using (var cmd = database.Connection.CreateCommand())
            {
                if (cmd.Connection.State != System.Data.ConnectionState.Open)
                    cmd.Connection.Open();

                string databaseName = database.Connection.Database;
                // The name is escaped two ways. Doubled single quotes keep it valid inside the
                // N'...' literal, and doubled closing brackets keep it valid inside the [...]
                // identifier. For example, O'Brien]x becomes O''Brien]x and O'Brien]]x.
                string literalName = (databaseName ?? string.Empty).Replace("'", "''");
                string identifierName = (databaseName ?? string.Empty).Replace("]", "]]");

                var sql = @"USE master;";
                sql += @"IF EXISTS (SELECT name FROM sys.databases WHERE name = N'" + literalName + @"') ALTER DATABASE [" + identifierName + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;";
                sql += @"IF EXISTS (SELECT name FROM sys.databases WHERE name = N'" + literalName + @"') DROP DATABASE [" + identifierName + "] ;";

                string sqlStatement = String.Format(sql, databaseName);
                cmd.CommandText = sqlStatement;
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

        }

        /// <summary>
        /// Reads the host, login and status columns of each master..sysprocesses row for the named
        /// database and concatenates them into one string. Returns an empty string when no row
        /// matches.
        /// </summary>
        public static string GetConnectionsToTheDatabase(this Database database)
        {
            var databaseName = database.Connection.Database;
            var sql =
            @"
             USE master; 

             select hostname, loginame, status
             from master..sysprocesses 
             where dbid=db_id(@databaseName);";

            using (var cmd = database.Connection.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = System.Data.CommandType.Text;
                var parameter = cmd.CreateParameter();
                parameter.ParameterName = "@databaseName";
                parameter.Value = databaseName ?? string.Empty;
                cmd.Parameters.Add(parameter);
                cmd.Connection.Open();

                string buffer = string.Empty;

                var reader = cmd.ExecuteReader();

                while (reader.Read())
                    buffer += "HostName: " + reader["hostname"].ToString()
                      + "   Login: " + reader["loginame"].ToString()
                      + "    Status: " + reader["status"].ToString();

                cmd.Connection.Close();

                return buffer;
            }
        }
    }
}
