/*
 * Creates Platform.ContextSeeds and its child table Platform.ContextSeedActions, where each action
 * row belongs to exactly one seed through Seed_Id. Down removes both in reverse dependency order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedContextSeedInformation : DbMigration
    {
        public override void Up()
        {
            // Id is a database-generated identity key; Version is a nullable string.
            CreateTable(
                "Platform.ContextSeeds",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ExecutedOn = c.DateTime(nullable: false),
                        Version = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Seed_Id is required and indexed, and the cascade delete removes a seed's actions
            // together with the seed row.
            CreateTable(
                "Platform.ContextSeedActions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionId = c.Int(nullable: false),
                        Type = c.String(),
                        Executed = c.Boolean(nullable: false),
                        Seed_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.ContextSeeds", t => t.Seed_Id, cascadeDelete: true)
                .Index(t => t.Seed_Id);
            
        }
        
        /// <summary>
        /// The foreign key goes first, then the index, then the child table before the parent,
        /// because a table cannot be dropped while another table references it.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("Platform.ContextSeedActions", "Seed_Id", "Platform.ContextSeeds");
            DropIndex("Platform.ContextSeedActions", new[] { "Seed_Id" });
            DropTable("Platform.ContextSeedActions");
            DropTable("Platform.ContextSeeds");
        }
    }
}
