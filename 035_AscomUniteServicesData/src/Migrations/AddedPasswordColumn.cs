/*
 * Swaps the integer PasswordHashKind column on Platform.Users for a nullable string column,
 * PasswordHash2.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedPasswordColumn : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Users", "PasswordHash2", c => c.String());
            // Existing PasswordHashKind values are discarded here. Down recreates the column as a
            // required int but cannot restore them.
            DropColumn("Platform.Users", "PasswordHashKind");
        }
        
        public override void Down()
        {
            AddColumn("Platform.Users", "PasswordHashKind", c => c.Int(nullable: false));
            DropColumn("Platform.Users", "PasswordHash2");
        }
    }
}
