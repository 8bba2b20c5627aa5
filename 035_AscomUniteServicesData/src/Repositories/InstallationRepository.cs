/*
 * Records and reads the one identifier for this installation in the database, using a Context
 * built from a connection string. Each add appends a row stamped with the current time and the
 * running assembly's file version. When rows already exist, the add reuses their identifier, so
 * all rows share one. Adds and reads go through one static reader-writer lock, so adds run one at
 * a time within the process while reads can overlap.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Repositories
{
    public class InstallationRepository : Repository
    {
        public InstallationRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public InstallationRepository(string connectionString) : base(connectionString)
        {
        }

        public virtual Guid AddInstallation()
        {
            return AddInstallation(Guid.NewGuid());
        }

        public Guid AddInstallation(Guid input)
        {
            Lock.EnterWriteLock();
            try
            {
                // The version is the file version of the assembly running this code, recorded on
                // each new row.
                string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                using (Context context = new Context(connectionString))
                {
                    // When rows exist, Single needs exactly one distinct identifier among them and
                    // throws otherwise; the input is used only when the table is empty.
                    Guid installationId = context.Installations.Any() ? context.Installations.Select(item => item.UniqueId).Distinct().Single() : input;
                    Installation installation = new Installation
                    {
                        UniqueId = installationId,
                        Created = DateTimeOffset.Now,
                        Version = version                        
                    };
                    context.Installations.Add(installation);
                    context.SaveChanges();            
                    return installationId;
                }
            }
            finally
            {
                Lock.ExitWriteLock();
            }
        }

        public virtual Guid GetInstallation()
        {
            Lock.EnterReadLock();
            try
            {
                using (Context context = new Context(connectionString))
                {
                    // Throws when the table is empty or holds more than one distinct identifier.
                    return context.Installations.Select(installation => installation.UniqueId).Distinct().Single();
                }
            }
            finally
            {
                Lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Static, so every instance in the process shares one lock.
        /// </summary>
        private static readonly ReaderWriterLockSlim Lock = new ReaderWriterLockSlim();
    }
}
