/*
 * Schema migration that removes the site link from RTLS badges. Up drops the foreign key, then the
 * index, then the column, since the column cannot go while they depend on it. Down adds them back
 * in the opposite order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed class RemoveRtlsBadgeSite : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(RemoveRtlsBadgeSite));

        string IMigrationMetadata.Id => "201401220902112_RemoveRtlsBadgeSite";

        string IMigrationMetadata.Source => null;

        string IMigrationMetadata.Target => Resources.GetString("Target");
        
        public override void Up()
        {
            DropForeignKey("Platform.RtlsBadges", "Site_Id", "Platform.Sites");
            DropIndex("Platform.RtlsBadges", new[] { "Site_Id" });
            DropColumn("Platform.RtlsBadges", "Site_Id");
        }
        
        public override void Down()
        {
            // The column must exist before its index and foreign key can be created.
            AddColumn("Platform.RtlsBadges", "Site_Id", c => c.Int(nullable: false));
            CreateIndex("Platform.RtlsBadges", "Site_Id");
            AddForeignKey("Platform.RtlsBadges", "Site_Id", "Platform.Sites", "Id");
        }
    }
}
