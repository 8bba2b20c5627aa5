/*
 * Adds a hash-kind column and a PIN hash column to users. Adds hash kind, salt, password and PIN
 * columns to sync users. Down removes the same six columns in the reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PasswordAndPinHash : DbMigration
    {
        public override void Up()
        {
            // The column is required, so every existing user row is given 2 as its hash kind.
            AddColumn("Platform.Users", "PasswordHashKind", c => c.Int(nullable: false, defaultValue: 2));
            AddColumn("Platform.Users", "PinHash", c => c.String());
            // This column is required but has no default here, so existing sync rows take whatever
            // value the database provider fills in.
            AddColumn("Platform.SyncUsers", "PasswordHashKind", c => c.Int(nullable: false));
            AddColumn("Platform.SyncUsers", "PasswordSalt", c => c.String());
            AddColumn("Platform.SyncUsers", "Password", c => c.String());
            AddColumn("Platform.SyncUsers", "Pin", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncUsers", "Pin");
            DropColumn("Platform.SyncUsers", "Password");
            DropColumn("Platform.SyncUsers", "PasswordSalt");
            DropColumn("Platform.SyncUsers", "PasswordHashKind");
            DropColumn("Platform.Users", "PinHash");
            DropColumn("Platform.Users", "PasswordHashKind");
        }
    }
}
