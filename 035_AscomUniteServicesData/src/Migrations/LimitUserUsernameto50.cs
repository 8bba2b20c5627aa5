/*
 * Shrinks Username on Platform.Users from 64 to 50 characters (Down restores 64), rebuilding the
 * IX_Username index around the change.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class LimitUserUsernameto50 : DbMigration
    {
        public override void Up()
        {
            // The index is dropped first because the column cannot be altered while it is indexed.
            // Usernames longer than 50 characters make the alteration fail.
            DropIndex("Platform.Users", "IX_Username");
            AlterColumn("Platform.Users", "Username", c => c.String(nullable: false, maxLength: 50));
            CreateIndex("Platform.Users", "Username", name: "IX_Username");
        }
        
        public override void Down()
        {
            DropIndex("Platform.Users", "IX_Username");
            AlterColumn("Platform.Users", "Username", c => c.String(nullable: false, maxLength: 64));
            CreateIndex("Platform.Users", "Username", name: "IX_Username");
        }
    }
}
