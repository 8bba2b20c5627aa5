/*
 * Makes each relational map belong to an organization: Up adds a non-null integer key column,
 * links it to Platform.Organizations and indexes it, and Down removes the three in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddRequiredOrgToRelationalMap : DbMigration
    {
        public override void Up()
        {
            AddColumn("RelationalMapping.RelationalMaps", "Organization_Id", c => c.Int(nullable: false));
            // With cascade delete, removing an organization also removes its relational maps.
            AddForeignKey("RelationalMapping.RelationalMaps", "Organization_Id", "Platform.Organizations", "Id", cascadeDelete: true);
            CreateIndex("RelationalMapping.RelationalMaps", "Organization_Id");
        }
        
        public override void Down()
        {
            DropIndex("RelationalMapping.RelationalMaps", new[] { "Organization_Id" });
            DropForeignKey("RelationalMapping.RelationalMaps", "Organization_Id", "Platform.Organizations");
            DropColumn("RelationalMapping.RelationalMaps", "Organization_Id");
        }
    }
}
