/*
 * Entity Framework migration that creates Platform.LicenseUtilizationRecords, whose rows may point
 * to a Platform.Sites row through Site_Id; Down removes the foreign key and index before dropping
 * the table.
 */
using System.Data.Entity.Migrations;
    
namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AddedLicenseUtilizationRecords : DbMigration
    {
        public override void Up()
        {
            // Id is an identity key, and Site_Id is nullable, so a record may have no site;
            // Site_Id is also indexed.
            CreateTable(
                "Platform.LicenseUtilizationRecords",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LicenseId = c.String(),
                        Description = c.String(),
                        MaxCount = c.Int(nullable: false),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Sites", t => t.Site_Id)
                .Index(t => t.Site_Id);
        }
        
        public override void Down()
        {
            // The foreign key and index are removed first, undoing Up in reverse order.
            DropForeignKey("Platform.LicenseUtilizationRecords", "Site_Id", "Platform.Sites");
            DropIndex("Platform.LicenseUtilizationRecords", new[] { "Site_Id" });
            DropTable("Platform.LicenseUtilizationRecords");
        }
    }
}
