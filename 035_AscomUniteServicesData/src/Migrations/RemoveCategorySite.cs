/*
 * Removes the Site_Id link from Platform.Categories in Up. Down restores it as a nullable column
 * with an index and a key to Platform.Sites.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RemoveCategorySite : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveCategorySite));

        string IMigrationMetadata.Id
        {
            get { return "201303131138581_RemoveCategorySite"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // The key is dropped by its constraint name, and before the index and the column,
            // because a column still covered by a key or index cannot be dropped.
            this.DropForeignKey("Platform.Categories", "FK_Categories_Sites_Site_Id");
            this.DropIndex("Platform.Categories", new[] { "Site_Id" });
            this.DropColumn("Platform.Categories", "Site_Id");
        }
        
        public override void Down()
        {
            this.AddColumn("Platform.Categories", "Site_Id", c => c.Int());
            this.CreateIndex("Platform.Categories", "Site_Id");
            // The key is restored without cascade delete. Every row comes back with a null
            // Site_Id, since the old values are not kept.
            this.AddForeignKey("Platform.Categories", "Site_Id", "Platform.Sites", "Id");
        }
    }
}
