/*
 * Adds the library's custom operations to a DbMigration's operation list through the explicit
 * IDbMigration interface.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Reflection;

namespace Ascom.Unite.UtilityLibrary.EntityFramework.Migration
{
    public static class Extensions
    {
        /// <summary>
        /// Records the assembly that calls this method as the place to look up the embedded SQL
        /// resource, so the resource must live in the calling migration's assembly.
        /// </summary>
        public static void SqlMigration(this DbMigration migration, string sqlServerResourceName)
        {
            ((IDbMigration)migration).AddOperation(new SqlMigrationOperation(Assembly.GetCallingAssembly(), sqlServerResourceName));
        }

        /// <summary>
        /// The index is requested as non-unique, non-clustered and unnamed.
        /// </summary>
        public static void CreateIndexIfNotExists(this DbMigration migration, string table, string column)
        {
            ((IDbMigration)migration).AddOperation(new CreateIndexIfNotExistsOperation(table, column, false, null, false));
        }
    }
}
