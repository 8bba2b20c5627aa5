/*
 * Creates the Platform.Applications table on Up and drops it on Down, with an identity key, a
 * rowversion concurrency column and a unique application identifier.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddApplication : DbMigration
    {
        public override void Up()
        {
            // The 450 length keeps the unique index key within SQL Server's 900-byte limit, and a
            // second row with the same identifier is rejected.
            CreateTable(
                "Platform.Applications",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ApplicationIdentifier = c.String(nullable: false, maxLength: 450),
                        ApplicationClientId = c.Guid(nullable: false),
                        LoginEnabled = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.ApplicationIdentifier, unique: true);
            
        }
        
        public override void Down()
        {
            DropTable("Platform.Applications");
        }
    }
}
