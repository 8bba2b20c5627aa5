/*
 * Up adds a nullable string ExternalIdentifier column to Platform.Locations, and Down removes it
 * again, losing whatever values it held.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ExternalLocationId : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Locations", "ExternalIdentifier", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.Locations", "ExternalIdentifier");
        }
    }
}
