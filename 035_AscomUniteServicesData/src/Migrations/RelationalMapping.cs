/*
 * Entity Framework migration that creates two tables in the RelationalMapping schema: map owners,
 * and relational maps that each reference one owner through a required foreign key.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RelationalMapping : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "RelationalMapping.MapOwners",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Module = c.String(),
                        Identifier = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Owner_Id is non-nullable with cascade delete, so deleting a MapOwners row also
            // deletes its RelationalMaps rows, and the index serves lookups by owner.
            CreateTable(
                "RelationalMapping.RelationalMaps",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RelationLeft = c.String(),
                        RelationRight = c.String(),
                        RelationLeftIdentifier = c.Int(nullable: false),
                        Owner_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("RelationalMapping.MapOwners", t => t.Owner_Id, cascadeDelete: true)
                .Index(t => t.Owner_Id);
            
        }
        
        public override void Down()
        {
            // Reverses Up in dependency order: the index and foreign key go first, then the
            // dependent table, and MapOwners is dropped last.
            DropIndex("RelationalMapping.RelationalMaps", new[] { "Owner_Id" });
            DropForeignKey("RelationalMapping.RelationalMaps", "Owner_Id", "RelationalMapping.MapOwners");
            DropTable("RelationalMapping.RelationalMaps");
            DropTable("RelationalMapping.MapOwners");
        }
    }
}
