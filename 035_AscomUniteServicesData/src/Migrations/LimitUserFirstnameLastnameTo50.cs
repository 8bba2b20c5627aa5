/*
 * Shrinks Firstname and Lastname on Platform.Users from 100 to 50 characters (Down restores 100).
 * Because all three user-search indexes cover both columns, they are dropped before the change and
 * rebuilt after it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class LimitUserFirstnameLastnameTo50 : DbMigration
    {
        public override void Up()
        {
            // SQL Server refuses to alter a column that an index depends on, so every index
            // covering Firstname or Lastname must go first.
            DropIndex("Platform.Users", "IX_UserSearch_Lastname_Etc");
            DropIndex("Platform.Users", "IX_UserSearch_Firstname_Etc");
            DropIndex("Platform.Users", "IX_UserSearch_CallId_Etc");
            // Rows whose names are longer than 50 characters make this alteration fail at the
            // database rather than being shortened.
            AlterColumn("Platform.Users", "Firstname", c => c.String(nullable: false, maxLength: 50));
            AlterColumn("Platform.Users", "Lastname", c => c.String(nullable: false, maxLength: 50));
            // The indexes are recreated under the same names and with the same key orders, each
            // leading with IsHidden, so Down can drop them by name.
            CreateIndex("Platform.Users", new[] { "IsHidden", "Lastname", "Firstname", "CallId" }, name: "IX_UserSearch_Lastname_Etc");
            CreateIndex("Platform.Users", new[] { "IsHidden", "Firstname", "Lastname", "CallId" }, name: "IX_UserSearch_Firstname_Etc");
            CreateIndex("Platform.Users", new[] { "IsHidden", "CallId", "Firstname", "Lastname" }, name: "IX_UserSearch_CallId_Etc");
        }
        
        /// <summary>
        /// Mirrors Up with the old 100-character length, again dropping the indexes before altering
        /// the columns and rebuilding them afterwards.
        /// </summary>
        public override void Down()
        {
            DropIndex("Platform.Users", "IX_UserSearch_Lastname_Etc");
            DropIndex("Platform.Users", "IX_UserSearch_Firstname_Etc");
            DropIndex("Platform.Users", "IX_UserSearch_CallId_Etc");
            AlterColumn("Platform.Users", "Lastname", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("Platform.Users", "Firstname", c => c.String(nullable: false, maxLength: 100));
            CreateIndex("Platform.Users", new[] { "IsHidden", "Lastname", "Firstname", "CallId" }, name: "IX_UserSearch_Lastname_Etc");
            CreateIndex("Platform.Users", new[] { "IsHidden", "Firstname", "Lastname", "CallId" }, name: "IX_UserSearch_Firstname_Etc");
            CreateIndex("Platform.Users", new[] { "IsHidden", "CallId", "Firstname", "Lastname" }, name: "IX_UserSearch_CallId_Etc");
        }
    }
}
