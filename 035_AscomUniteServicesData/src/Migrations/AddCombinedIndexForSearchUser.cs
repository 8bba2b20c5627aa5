/*
 * Replaces the single-column Firstname and Lastname indexes on Platform.Users with two composite
 * indexes, one led by Lastname and one by Firstname, and Down restores the single-column pair. Id
 * orders the migration among the others, and Target reads the resulting model from the resources
 * bound to this class.
 */
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class AddCombinedIndexForSearchUser : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddCombinedIndexForSearchUser));
    
        public override void Up()
        {
			// Drop indices.
			DropIndex("Platform.Users", "IX_Firstname");
			DropIndex("Platform.Users", "IX_Lastname");
            
			// Create indices.
			CreateIndex("Platform.Users", new [] {
				"Lastname",
				"Firstname"
			});
			// An unnamed index gets the default name IX_ plus its columns joined by underscores,
			// so this one is IX_Firstname_Lastname, the name Down drops.
			CreateIndex("Platform.Users", new [] {
				"Firstname",
				"Lastname"
			});
        }
        
        public override void Down()
        {
			// Re-create old indices.
			CreateIndex("Platform.Users", "Firstname");
			CreateIndex("Platform.Users", "Lastname");
			
			// Drop combined indices.
			DropIndex("Platform.Users", "IX_Lastname_Firstname");
			DropIndex("Platform.Users", "IX_Firstname_Lastname");
        }

        string IMigrationMetadata.Id
        {
            get { return "201306170729099_AddCombinedIndexForSearchUser"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
