/*
 * Creates Platform.UserAvailabilityInfos, which holds one IsAvailable flag per user. Its key is
 * also the foreign key to Platform.Users, and Down removes the table.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddUserAvailabilityInfo : DbMigration
    {
        public override void Up()
        {
            // Id is not an identity column, so each row takes the Id of an existing Users row,
            // which allows at most one availability row per user.
            CreateTable(
                "Platform.UserAvailabilityInfos",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        IsAvailable = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Users", t => t.Id)
                .Index(t => t.Id);
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.UserAvailabilityInfos", "Id", "Platform.Users");
            DropIndex("Platform.UserAvailabilityInfos", new[] { "Id" });
            DropTable("Platform.UserAvailabilityInfos");
        }
    }
}
