/*
 * Adds a non-nullable integer Port column to Platform.ServerEndpoints, then runs a SQL script read
 * from a resource embedded in the executing assembly. Down drops the column again. The migration's
 * Id and target model come from explicit IMigrationMetadata members.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Reflection;
    using System.Resources;

    public sealed class AddPortToServerEndpoint : DbMigration, IMigrationMetadata
    {
        private const string ResourceFile = "Ascom.Unite.Services.Data.Migrations.Resources.SetServerEndpointPortTo443.sql";

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddPortToServerEndpoint));

        public override void Up()
        {
            // Migration operations run in the order they are queued, so the column exists before
            // the script below executes.
            this.AddColumn("Platform.ServerEndpoints", "Port", c => c.Int(false));

            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceFile);
            // GetManifestResourceStream returns null when no resource has exactly this name.
            if (stream == null)
            {
                throw new System.IO.IOException($"Unable to load embedded resource: {ResourceFile}");
            }

            string sql;

            // Disposing the reader also closes the resource stream.
            using (var reader = new System.IO.StreamReader(stream))
            {
                sql = reader.ReadToEnd();
            }

            this.Sql(sql);
        }
        
        public override void Down()
        {
            this.DropColumn("Platform.ServerEndpoints", "Port");
        }

        /// <summary>
        /// The leading timestamp orders this migration among the others.
        /// </summary>
        string IMigrationMetadata.Id => "201310220753302_AddPortToServerEndpoint";

        string IMigrationMetadata.Source => null;

        /// <summary>
        /// Looked up by the key "Target" in the resources bound to this class's type.
        /// </summary>
        string IMigrationMetadata.Target => Resources.GetString("Target");
    }
}
