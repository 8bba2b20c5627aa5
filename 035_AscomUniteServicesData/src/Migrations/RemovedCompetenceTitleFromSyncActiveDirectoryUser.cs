/*
 * Removes the optional CompetenceTitle link from SyncActiveDirectoryUsers on upgrade and recreates
 * it on downgrade.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RemovedCompetenceTitleFromSyncActiveDirectoryUser : DbMigration
    {
        public override void Up()
        {
            // The foreign key and the index depend on the column, so they must be dropped before
            // it.
            DropForeignKey("Platform.SyncActiveDirectoryUsers", "CompetenceTitle_Id", "Platform.CompetenceTitles");
            DropIndex("Platform.SyncActiveDirectoryUsers", new[] { "CompetenceTitle_Id" });
            DropColumn("Platform.SyncActiveDirectoryUsers", "CompetenceTitle_Id");
        }
        
        public override void Down()
        {
            // The column comes back nullable and empty, so earlier title ids are not restored and
            // every row holds null.
            AddColumn("Platform.SyncActiveDirectoryUsers", "CompetenceTitle_Id", c => c.Int());
            CreateIndex("Platform.SyncActiveDirectoryUsers", "CompetenceTitle_Id");
            AddForeignKey("Platform.SyncActiveDirectoryUsers", "CompetenceTitle_Id", "Platform.CompetenceTitles", "Id");
        }
    }
}
