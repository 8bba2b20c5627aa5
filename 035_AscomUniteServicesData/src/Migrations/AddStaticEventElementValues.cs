/*
 * Up adds two tables and a flag column. The first table holds per-event values with an int
 * identity key. The second holds their template counterparts, keyed by GUIDs. Each table gets a
 * foreign key and an index on every link column, and Up then adds a required AllowConfiguration
 * flag to both element tables. Down reverses all of this: constraints first, then indexes, columns
 * and finally the two tables, so names must match across both methods for a rollback to succeed.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddStaticEventElementValues : DbMigration
    {
        public override void Up()
        {
            // The database assigns Id as an identity, and RowVersion is a SQL Server rowversion
            // that changes on every update, which EF can use as a concurrency token. Event_Id is
            // required, while Integration_Id and EventElement_Id may be null. Deleting an event or
            // event element cascades to its rows here. The integration link has no cascade, so the
            // database refuses to delete an integration a row still references.
            CreateTable(
                "StaffAllocation.StaticEventElementValues",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        StringValue = c.String(),
                        IntValue = c.Int(nullable: false),
                        Event_Id = c.Int(nullable: false),
                        Integration_Id = c.Int(),
                        EventElement_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.Events", t => t.Event_Id, cascadeDelete: true)
                .ForeignKey("StaffAllocation.Integrations", t => t.Integration_Id)
                .ForeignKey("StaffAllocation.EventElements", t => t.EventElement_Id, cascadeDelete: true)
                .Index(t => t.Event_Id)
                .Index(t => t.Integration_Id)
                .Index(t => t.EventElement_Id);
            
            // Id is a GUID with no identity, so whoever inserts a row must supply the key. Only
            // EventTemplate_Id is required, and only it cascades on delete. The element and
            // integration template links are optional and block deletion of a template that is
            // still referenced.
            CreateTable(
                "StaffAllocation.StaticEventElementValueTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        EventTemplate_Id = c.Guid(nullable: false),
                        EventElementTemplate_Id = c.Guid(),
                        IntegrationTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.EventTemplates", t => t.EventTemplate_Id, cascadeDelete: true)
                .ForeignKey("StaffAllocation.EventElementTemplates", t => t.EventElementTemplate_Id)
                .ForeignKey("StaffAllocation.IntegrationTemplates", t => t.IntegrationTemplate_Id)
                .Index(t => t.EventTemplate_Id)
                .Index(t => t.EventElementTemplate_Id)
                .Index(t => t.IntegrationTemplate_Id);
            
            // The same flag goes on the element table and its template table, so the two stay in
            // step, and Down removes both.
            AddColumn("StaffAllocation.EventElements", "AllowConfiguration", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.EventElementTemplates", "AllowConfiguration", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Foreign keys are dropped before the indexes on the same columns, in reverse of their
            // creation, so Down undoes Up step by step.
            DropForeignKey("StaffAllocation.StaticEventElementValueTemplates", "IntegrationTemplate_Id", "StaffAllocation.IntegrationTemplates");
            DropForeignKey("StaffAllocation.StaticEventElementValueTemplates", "EventElementTemplate_Id", "StaffAllocation.EventElementTemplates");
            DropForeignKey("StaffAllocation.StaticEventElementValueTemplates", "EventTemplate_Id", "StaffAllocation.EventTemplates");
            DropForeignKey("StaffAllocation.StaticEventElementValues", "EventElement_Id", "StaffAllocation.EventElements");
            DropForeignKey("StaffAllocation.StaticEventElementValues", "Integration_Id", "StaffAllocation.Integrations");
            DropForeignKey("StaffAllocation.StaticEventElementValues", "Event_Id", "StaffAllocation.Events");
            DropIndex("StaffAllocation.StaticEventElementValueTemplates", new[] { "IntegrationTemplate_Id" });
            DropIndex("StaffAllocation.StaticEventElementValueTemplates", new[] { "EventElementTemplate_Id" });
            DropIndex("StaffAllocation.StaticEventElementValueTemplates", new[] { "EventTemplate_Id" });
            DropIndex("StaffAllocation.StaticEventElementValues", new[] { "EventElement_Id" });
            DropIndex("StaffAllocation.StaticEventElementValues", new[] { "Integration_Id" });
            DropIndex("StaffAllocation.StaticEventElementValues", new[] { "Event_Id" });
            // The flag columns are removed before the tables, and the two new tables are dropped
            // last, once their own constraints and indexes are gone.
            DropColumn("StaffAllocation.EventElementTemplates", "AllowConfiguration");
            DropColumn("StaffAllocation.EventElements", "AllowConfiguration");
            DropTable("StaffAllocation.StaticEventElementValueTemplates");
            DropTable("StaffAllocation.StaticEventElementValues");
        }
    }
}
