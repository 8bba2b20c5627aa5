/*
 * Applies a SQL script in each direction instead of schema builder calls. Up and Down each read a
 * script embedded in this assembly under a fixed name and pass its whole text to Sql.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.IO;
    using System.Reflection;

    public partial class OrganizationsToAllLocations : DbMigration
    {
        /// <summary>
        /// These names must match exactly the names under which the .sql files are embedded in this
        /// assembly, or the lookups below find nothing.
        /// </summary>
        private const string ResourceFileAdd = "Ascom.Unite.Services.Data.Migrations.Resources.AddOrganizationsToBedsAndChildrenOfRooms.sql";
        private const string ResourceFileRemove = "Ascom.Unite.Services.Data.Migrations.Resources.RemoveOrganizationsFromBedsAndChildrenOfRooms.sql";

        public override void Up()
        {
            // Load the embedded script file and execute it.
            var assembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null rather than throwing when no resource has
            // that name, hence the explicit check and IOException.
            var resourceStream = assembly.GetManifestResourceStream(ResourceFileAdd);
            if (resourceStream == null)
            {
                throw new IOException(string.Format(@"Unable to load embedded resource: {0}", ResourceFileAdd));
            }
            string scriptContent;
            // Disposing the reader also closes the resource stream it wraps.
            using (var reader = new StreamReader(resourceStream))
            {
                scriptContent = reader.ReadToEnd();
            }
            // Sql only queues the script as a migration operation, and EF executes it when it
            // applies this migration.
            Sql(scriptContent);
        }

        public override void Down()
        {
            // Load the embedded script file and execute it.
            var assembly = Assembly.GetExecutingAssembly();
            // Down follows the same loading steps as Up but uses the reversing script. A missing
            // resource aborts the rollback with an IOException before any SQL is queued.
            var resourceStream = assembly.GetManifestResourceStream(ResourceFileRemove);
            if (resourceStream == null)
            {
                throw new IOException(string.Format(@"Unable to load embedded resource: {0}", ResourceFileRemove));
            }
            string scriptContent;
            using (var reader = new StreamReader(resourceStream))
            {
                scriptContent = reader.ReadToEnd();
            }
            Sql(scriptContent);
        }
    }
}
