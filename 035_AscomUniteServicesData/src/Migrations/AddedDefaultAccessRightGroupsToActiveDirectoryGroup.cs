/*
 * Gives each ActiveDirectoryGroup an optional link to a default AccessRightGroup through a
 * nullable Guid column, and removes the link on downgrade.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedDefaultAccessRightGroupsToActiveDirectoryGroup : DbMigration
    {
        public override void Up()
        {
            // Because the column is nullable, existing groups start with no default.
            AddColumn("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id", c => c.Guid());
            CreateIndex("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id");
            // Without cascadeDelete, an AccessRightGroup that is still referenced as a default
            // cannot be deleted.
            AddForeignKey("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id", "Platform.AccessRightGroups", "Id");
        }
        
        public override void Down()
        {
            // Runs in reverse of Up.
            DropForeignKey("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id", "Platform.AccessRightGroups");
            DropIndex("Platform.ActiveDirectoryGroups", new[] { "DefaultAcessRightGroup_Id" });
            DropColumn("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id");
        }
    }
}
