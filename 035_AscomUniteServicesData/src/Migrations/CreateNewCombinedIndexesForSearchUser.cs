/*
 * Swaps the two name indexes and the CallId index on Platform.Users for three named composite
 * indexes that each start with IsHidden, then lead with Lastname, Firstname or CallId. Up builds
 * the new indexes before dropping the old ones, and Down reverses this in the same
 * create-then-drop order.
 */
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class CreateNewCombinedIndexesForSearchUser : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateNewCombinedIndexesForSearchUser));
    
        /// <summary>
        /// Because IsHidden leads each index, a lookup filtering on IsHidden plus a Lastname value
        /// can seek on IX_UserSearch_Lastname_Etc; the remaining columns are stored in the index as
        /// well.
        /// </summary>
        public override void Up()
        {
			// Create indices.
			CreateIndex("Platform.Users", new [] {
				"IsHidden",
				"Lastname",
				"Firstname",
				"CallId"
			}, name: "IX_UserSearch_Lastname_Etc");
			CreateIndex("Platform.Users", new [] {
				"IsHidden",
				"Firstname",
				"Lastname",
				"CallId"
			}, name: "IX_UserSearch_Firstname_Etc");
			CreateIndex("Platform.Users", new [] {
				"IsHidden",
				"CallId",
				"Firstname",
				"Lastname"
			}, name: "IX_UserSearch_CallId_Etc");

			// Drop indices.
			DropIndex("Platform.Users", "IX_Lastname_Firstname");
			DropIndex("Platform.Users", "IX_Firstname_Lastname");
			DropIndex("Platform.Users", "IX_CallId");
        }
        
        public override void Down()
        {
			// Re-create old indices.
			CreateIndex("Platform.Users", new[]{
				"Lastname",
				"Firstname"
			});
			CreateIndex("Platform.Users", new[]{
				"Firstname",
				"Lastname"
			});
			// Left unnamed, this becomes IX_CallId, and the two above become IX_Lastname_Firstname
			// and IX_Firstname_Lastname, matching the indexes Up dropped.
			CreateIndex("Platform.Users", new[]{
				"CallId"
			});

			// Drop new indices.
            DropIndex("Platform.Users", "IX_UserSearch_Lastname_Etc");
            DropIndex("Platform.Users", "IX_UserSearch_Firstname_Etc");
            DropIndex("Platform.Users", "IX_UserSearch_CallId_Etc");
        }

        string IMigrationMetadata.Id
        {
            get { return "201306201428445_CreateNewCombinedIndexesForSearchUser";  }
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
