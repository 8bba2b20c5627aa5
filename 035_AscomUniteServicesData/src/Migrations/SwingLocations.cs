namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.IO;
    using System.Reflection;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class SwingLocations : DbMigration, IMigrationMetadata
    {
        private const string ResourceFile = "Ascom.Unite.Services.Data.Migrations.Resources.AddPrimaryAndCurrentOrganization.sql";

        private readonly ResourceManager Resources = new ResourceManager(typeof(SwingLocations));

        public override void Up()
        {
            AddColumn("Platform.Locations", "PrimaryOrganization", c => c.Int(nullable: true));
            AddColumn("Platform.Locations", "CurrentOrganization", c => c.Int(nullable: true));

            Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceFile);
            if (resourceStream == null)
            {
                throw new IOException($"Unable to load embedded resource: {ResourceFile}");
            }
            using (var reader = new StreamReader(resourceStream))
            {
                string sql = reader.ReadToEnd();
                Sql(sql);
            }
        }
        
        public override void Down()
        {
            DropColumn("Platform.Locations", "PrimaryOrganization");
            DropColumn("Platform.Locations", "CurrentOrganization");
        }

        string IMigrationMetadata.Id
        {
            get { return "201605041437295_SwingLocations"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
