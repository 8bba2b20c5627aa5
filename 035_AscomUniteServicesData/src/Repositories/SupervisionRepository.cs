/*
 * Tests whether the current account can write to the configured database by inserting a throwaway
 * Supervision row and deleting it again. Failures come back as a message string instead of being
 * thrown.
 */
using System;
using System.Configuration;
using System.Linq;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Repositories
{
    public class SupervisionRepository : Repository
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public SupervisionRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public SupervisionRepository(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        ///     Checks if database is accessible for current account
        /// </summary>
        /// <returns></returns>
        public string CheckDatabaseAccess()
        {
            // Declared outside the try so the catch can name the database. It stays null if the
            // failure happens before the name is read.
            string databaseName = null;
            try
            {
                using (var context = new Context(connectionString))
                {
                    databaseName = context.Database.Connection.Database;
                    // A fresh Guid keys the probe row, so the lookup below finds exactly this row.
                    var idGuid = Guid.NewGuid();

                    context.Supervision.Add(new Supervision { Id = idGuid });
                    context.SaveChanges();

                    // Single throws if the row is missing or duplicated; the catch turns that into
                    // the error message.
                    var filteredSupervision = context.Supervision.Single(row => row.Id == idGuid);
                    context.Supervision.Remove(filteredSupervision);
                    context.SaveChanges();
                }
            }
            catch (Exception exception)
            {
                return string.Format("Account: {0} have problem connecting to: {1} Error:{2}", Environment.UserName, databaseName, exception.Message);
            }
            // Null means the insert and delete both succeeded.
            return null;
        }
    }
}
