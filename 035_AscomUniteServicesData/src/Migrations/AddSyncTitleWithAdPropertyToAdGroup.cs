/*
 * Replaces the ActiveDirectoryGroups reference to CompetenceTitles with a required boolean
 * SyncTitleWithActiveDirectory flag; Up applies the change and Down puts the reference back.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSyncTitleWithAdPropertyToAdGroup : DbMigration
    {
        public override void Up()
        {
            // The foreign key and index are removed first, since the column cannot be dropped
            // while they still use it.
            DropForeignKey("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id", "Platform.CompetenceTitles");
            DropIndex("Platform.ActiveDirectoryGroups", new[] { "DefaultCompetenceTitle_Id" });
            AddColumn("Platform.ActiveDirectoryGroups", "SyncTitleWithActiveDirectory", c => c.Boolean(nullable: false));
            DropColumn("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id");
        }
        
        public override void Down()
        {
            // The column comes back nullable, so rows get null and earlier title references are
            // not restored.
            AddColumn("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id", c => c.Int());
            DropColumn("Platform.ActiveDirectoryGroups", "SyncTitleWithActiveDirectory");
            CreateIndex("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id");
            AddForeignKey("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id", "Platform.CompetenceTitles", "Id");
        }
    }
}
