using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace Ascom.Unite.Services.Data.Repositories
{
	/// <summary>
	/// Repository for database management
	/// </summary>
	public class DataManagementRepository : Repository
    {
		/// <summary>
		/// Initiate with default connection string
		/// </summary>
		public DataManagementRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
		{

		}

		/// <summary>
		/// Initate with provided connection string
		/// </summary>
		/// <param name="connectionString"></param>
		public DataManagementRepository(string connectionString) : base(connectionString)
		{

		}

		/// <summary>
		/// Perform full backup on the current database
		/// </summary>
		/// <param name="path"></param>
		public void BackupDatabase(string path)
		{
            // get datbase name
            var dbName = GetDatabaseName();
            // form the command to back up database
			var sqlCommand = new SqlCommand($"BACKUP DATABASE [{dbName.Replace("]", "]]")}] TO DISK = @path", new SqlConnection(connectionString));
			// The backup target goes in as a parameter, not text; a null path is sent as an empty
			// string.
			sqlCommand.Parameters.AddWithValue("@path", (object)path ?? string.Empty);
            // open connection to run command
			if (sqlCommand.Connection.State == ConnectionState.Closed)
			{
				// A new SqlConnection always starts closed, so this check always opens it.
				sqlCommand.Connection.Open();
			}
            // run command then close the connection afterwards
            sqlCommand.ExecuteNonQuery();
            // The connection is only closed when the backup succeeds.
            sqlCommand.Connection.Close();
		}

        /// <summary>
        /// Deletes the current database being used
        /// </summary>
        public void DropDatabase()
        {
            // get dbName from servre
            var dbName = String.Empty;
            // The database name is read from the server rather than parsed from the connection
            // string, so it matches whatever the connection actually attaches to.
            using (var getCommand = new SqlCommand($"SELECT DB_NAME() AS [Current Database]", new SqlConnection(connectionString)))
            {
                getCommand.Connection.Open();
                using (var reader = getCommand.ExecuteReader())
                {
                    reader.Read();
                    dbName = (string)reader[0];
                    reader.Close();
                }
                getCommand.Connection.Close();
            }
            // Kill all connection to db and set it to single user
            using (var killCommand = new SqlCommand(@"
             USE master; 

             DECLARE @databaseName SYSNAME;
             SET @databaseName = @dbName;

             declare @kill varchar(8000) = '';
             select @kill=@kill+'kill '+convert(varchar(5),spid)+';'
             from master..sysprocesses 
             where dbid=db_id(@databaseName);

             exec (@kill);", new SqlConnection(connectionString)))
            {
                killCommand.CommandType = CommandType.Text;
                // The name is passed to the batch as a parameter and copied into a sysname
                // variable, which holds any database name in full before db_id looks it up.
                killCommand.Parameters.AddWithValue("@dbName", dbName);
                killCommand.Connection.Open();
                killCommand.ExecuteNonQuery();
                killCommand.Connection.Close();
            }
            
            // create master connection
            var connectSB = new SqlConnectionStringBuilder(connectionString);
            // Clearing AttachDBFilename keeps this connection from attaching the file again, so
            // the DROP does not run against a database this connection holds open.
            connectSB.AttachDBFilename = String.Empty;
            // perform command
            using (var dropCommand = new SqlCommand($"DROP Database [{dbName.Replace("]", "]]")}]", new SqlConnection(connectSB.ConnectionString)))
            {
                dropCommand.CommandType = CommandType.Text;
                dropCommand.Connection.Open();
                dropCommand.ExecuteNonQuery();
                dropCommand.Connection.Close();
            }
        }

		/// <summary>
		/// Restore the database using the full back up file provided
		/// </summary>
		/// <param name="backupFilePath"></param>
		public void RestoreDatabase(string backupFilePath)
        {
            // get default connection to master db
            var masterSB = new SqlConnectionStringBuilder(connectionString);
            // The attached file path is kept before it is cleared; it is used as the existence
            // check, the restore target and the base of the log path.
            var firstDatabasePath = masterSB.AttachDBFilename;
            masterSB.AttachDBFilename = String.Empty;
            string connectSQL = masterSB.ConnectionString;
            // check to see if database exists and drop it
            if (File.Exists(firstDatabasePath))
            {
                // The existing database is dropped first because the restore writes to the same
                // data file path.
                DropDatabase();
            }
            // get Logical file names from back up
            var dataFileName = string.Empty;
            var logFileName = string.Empty;
            var logFilePath = string.Empty;
            var sqlGetFileNames = string.Empty;
            // FILELISTONLY reads the logical file names stored in the backup, which the MOVE
            // clauses need.
            using (var command = new SqlCommand("RESTORE FILELISTONLY FROM DISK = @backupFilePath", new SqlConnection(connectSQL)))
            {
                command.Parameters.AddWithValue("@backupFilePath", (object)backupFilePath ?? string.Empty);
                var dt = new DataTable();
                command.Connection.Open();
                var dataReader = command.ExecuteReader();
                dt.Load(dataReader);
                foreach (DataRow dr in dt.Rows)
                {
                    // Type D marks a data file and L a log file; if the backup has several of one
                    // type, the last row read wins.
                    if (dr.Field<string>("Type") == "D")
                    {
                        dataFileName = dr.Field<string>("LogicalName");
                    }
                    if (dr.Field<string>("Type") == "L")
                    {
                        logFileName = dr.Field<string>("LogicalName");
                    }
                }
                // form command to create db and add the db path
                logFilePath = Path.Combine(Path.GetDirectoryName(firstDatabasePath), Path.GetFileNameWithoutExtension(firstDatabasePath) + "_log.ldf");
                // The restore places the data file at the original attached path and the log next
                // to it, e.g. C:\db\App.mdf gives C:\db\App_log.ldf; REPLACE overwrites files
                // already present.
                sqlGetFileNames = @"USE [MASTER];
                RESTORE DATABASE @databaseName FROM DISK = @backupFilePath 
                WITH MOVE @dataFileName TO @databasePath, MOVE @logFileName TO @logFilePath, REPLACE;";
                // The reader is closed before the connection so the restore runs on a fresh master
                // connection.
                dataReader.Close();
                command.Connection.Close();
            }
            // run the created command above from master connection
            using (var restoreCommand = new SqlCommand(sqlGetFileNames, new SqlConnection(connectSQL)))
            {
                // The attached file path is also used as the database name for the restored
                // database.
                restoreCommand.Parameters.AddWithValue("@databaseName", firstDatabasePath);
                restoreCommand.Parameters.AddWithValue("@backupFilePath", (object)backupFilePath ?? string.Empty);
                restoreCommand.Parameters.AddWithValue("@dataFileName", (object)dataFileName ?? string.Empty);
                restoreCommand.Parameters.AddWithValue("@databasePath", firstDatabasePath);
                restoreCommand.Parameters.AddWithValue("@logFileName", (object)logFileName ?? string.Empty);
                restoreCommand.Parameters.AddWithValue("@logFilePath", logFilePath);
                restoreCommand.Connection.Open();
                restoreCommand.ExecuteNonQuery();
                restoreCommand.Connection.Close();
            }
        }

		/// <summary>
		/// Get database name
		/// </summary>
		/// <returns></returns>
        private string GetDatabaseName()
        {
            // The same DB_NAME() query as in DropDatabase; it reads exactly one row and casts the
            // first column to string.
            string dbName;
            // get dbName from servre
            using (var getCommand = new SqlCommand($"SELECT DB_NAME() AS [Current Database]", new SqlConnection(connectionString)))
            {
                getCommand.Connection.Open();
                using (var reader = getCommand.ExecuteReader())
                {
                    reader.Read();
                    dbName = (string)reader[0];
                    reader.Close();
                }
                getCommand.Connection.Close();
            }
            return dbName;
        }
    }
}
