/*
 * Entity Framework migration that adds a table of predefined messages and a join table linking
 * each message to organizations. Up creates the message table first because the join table's
 * foreign key refers to it, and Down undoes the work in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedUniteMessagePredefinedTable : DbMigration
    {
        public override void Up()
        {
            // The rowversion column is changed by the database on every row write, so Entity
            // Framework can use it to detect concurrent edits.
            CreateTable(
                "Platform.UniteMessagePredefineds",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Code = c.String(nullable: false),
                        Description = c.String(nullable: false, maxLength: 1000),
                        Info = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // The composite key allows each message-organization pair once, and cascade delete
            // removes link rows when either the message or the organization is deleted.
            CreateTable(
                "Platform.UniteMessagePredefinedOrganizations",
                c => new
                    {
                        UniteMessagePredefined_Id = c.Int(nullable: false),
                        Organization_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.UniteMessagePredefined_Id, t.Organization_Id })
                .ForeignKey("Platform.UniteMessagePredefineds", t => t.UniteMessagePredefined_Id, cascadeDelete: true)
                .ForeignKey("Platform.Organizations", t => t.Organization_Id, cascadeDelete: true)
                .Index(t => t.UniteMessagePredefined_Id)
                .Index(t => t.Organization_Id);
            
        }
        
        public override void Down()
        {
            // Keys and indexes go before the join table, and the join table before the message
            // table it references.
            DropForeignKey("Platform.UniteMessagePredefinedOrganizations", "Organization_Id", "Platform.Organizations");
            DropForeignKey("Platform.UniteMessagePredefinedOrganizations", "UniteMessagePredefined_Id", "Platform.UniteMessagePredefineds");
            DropIndex("Platform.UniteMessagePredefinedOrganizations", new[] { "Organization_Id" });
            DropIndex("Platform.UniteMessagePredefinedOrganizations", new[] { "UniteMessagePredefined_Id" });
            DropTable("Platform.UniteMessagePredefinedOrganizations");
            DropTable("Platform.UniteMessagePredefineds");
        }
    }
}
