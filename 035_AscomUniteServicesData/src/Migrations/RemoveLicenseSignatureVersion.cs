/*
 * Drops the SignatureVersion column from Platform.Licenses, which AddLicenseSignatureVersion
 * created. Down adds the column back.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RemoveLicenseSignatureVersion : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveLicenseSignatureVersion));

        string IMigrationMetadata.Id
        {
            get { return "201305060825391_RemoveLicenseSignatureVersion"; }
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
            DropColumn("Platform.Licenses", "SignatureVersion");
        }
        
        public override void Down()
        {
            // The column comes back as a non-nullable int, but the values dropped in Up are not
            // restored.
            AddColumn("Platform.Licenses", "SignatureVersion", c => c.Int(nullable: false));
        }
    }
}
