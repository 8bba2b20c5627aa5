/*
 * Entity Framework migration that adds a nullable integer SignatureVersion column to the
 * Platform.Licenses table and drops it again on rollback.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ReAddLicenseSignatureVersion : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Licenses", "SignatureVersion", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("Platform.Licenses", "SignatureVersion");
        }
    }
}
