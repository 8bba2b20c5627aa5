/*
 * Adds an integer SignatureVersion column to Platform.Licenses, and Down drops it.
 * RemoveLicenseSignatureVersion, whose Id sorts later, drops the same column again.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddLicenseSignatureVersion : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddLicenseSignatureVersion));

        string IMigrationMetadata.Id
        {
            // Entity Framework orders migrations by this Id, so this one runs before
            // RemoveLicenseSignatureVersion when both are pending.
            get { return "201304261214302_AddLicenseSignatureVersion"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            AddColumn("Platform.Licenses", "SignatureVersion", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.Licenses", "SignatureVersion");
        }
    }
}
