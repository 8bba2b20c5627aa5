/*
 * Adds a required integer Kind column to SourceTopology.SourceLocations on upgrade, and drops it
 * on downgrade, which discards any stored values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddKindToSourceLocation : DbMigration
    {
        public override void Up()
        {
            AddColumn("SourceTopology.SourceLocations", "Kind", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("SourceTopology.SourceLocations", "Kind");
        }
    }
}
