/*
 * Applies all pending code-based migrations for a context to a SQL Server database. Returns a text
 * log listing the pending migrations and the last migration applied.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Ascom.Unite.UtilityLibrary.EntityFramework.Migration
{
    public static class Helpers
    {
        /// <summary>
        /// Automatic migrations are off, so only migration classes are applied. These come from
        /// MigrationsNamespace in the assembly of migrationsType, or of contextType when
        /// migrationsType is null. CommandTimeout is given in seconds, here 60000.
        /// </summary>
        public static string DoMigration(
            string connectionString,
            string contextKey,
            Type contextType,
            string migrationNamespace,
            SqlServerMigrationGenerator generator,
            Type migrationsType = null)
        {
            var stringBuilder = new StringBuilder();

            var migrationConfiguration = new DbMigrationsConfiguration
            {
                AutomaticMigrationDataLossAllowed = false,
                AutomaticMigrationsEnabled = false,
                CommandTimeout = 60000,
                ContextKey = contextKey,
                ContextType = contextType,
                MigrationsAssembly = migrationsType == null ? Assembly.GetAssembly(contextType) : Assembly.GetAssembly(migrationsType),
                MigrationsNamespace = migrationNamespace,
                TargetDatabase = new DbConnectionInfo(connectionString, "System.Data.SqlClient")
            };

            // Registering the custom generator for the SqlClient provider lets
            // CreateIndexIfNotExistsOperation and SqlMigrationOperation be turned into SQL.
            migrationConfiguration.SetSqlGenerator("System.Data.SqlClient", generator);

            var migrator = new DbMigrator(migrationConfiguration);

            foreach (var pendingMigration in migrator.GetPendingMigrations())
            {
                stringBuilder.AppendLine("Pending migration: " + pendingMigration);
            }

            var lastPendingMigration = migrator.GetPendingMigrations().LastOrDefault();
            if (lastPendingMigration != null)
            {
                // Updating to the last pending migration applies every pending migration in order
                // up to it. With none pending, nothing runs and the returned log is empty.
                migrator.Update(lastPendingMigration);
                stringBuilder.AppendLine("Updated database to migration: " + lastPendingMigration);
            }

            return stringBuilder.ToString();

        }
    }
}
