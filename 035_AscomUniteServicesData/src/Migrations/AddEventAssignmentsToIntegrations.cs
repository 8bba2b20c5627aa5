/*
 * Defines an Entity Framework code-first migration that adds event assignment and event condition
 * tables to the StaffAllocation schema. Up creates the tables in dependency order: assignment
 * templates hang off integration templates, condition templates off assignment templates,
 * assignments tie an event to an integration, and a join table links assignments to conditions
 * many-to-many. Down reverses this by dropping indexes, then foreign keys, then tables, children
 * first. The IMigrationMetadata members give the migrations framework this migration's identity
 * and its stored model snapshot.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddEventAssignmentsToIntegrations : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Resources are looked up by this class's full name; only the Target property reads from
        /// them.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddEventAssignmentsToIntegrations));
        
        /// <summary>
        /// The migrations framework records this Id in its history table to decide whether the
        /// migration has already been applied, so it must not change once deployed.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201309261438056_AddEventAssignmentsToIntegrations"; }
        }
        
        /// <summary>
        /// No source model snapshot is supplied, so null is returned.
        /// </summary>
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // Returns the serialized model as it stands after this migration, which the framework
            // compares against the current model to detect pending changes.
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// Tables are created parents first because each foreign key must reference a table that
        /// already exists; IntegrationTemplates, Integrations and Events are expected to exist from
        /// earlier migrations.
        /// </summary>
        public override void Up()
        {
            // RowStamp is a server-generated rowversion column used as a concurrency token. With
            // cascade delete, removing an integration template removes its assignment templates,
            // and through the next table their condition templates too.
            CreateTable(
                "StaffAllocation.EventAssignmentTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowStamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        AssignmentOrder = c.Int(nullable: false),
                        AssignmentType = c.Int(nullable: false),
                        IntegrationTemplate_Id = c.Int(nullable: false),
                        Configuration = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.IntegrationTemplates", t => t.IntegrationTemplate_Id, cascadeDelete: true)
                .Index(t => t.IntegrationTemplate_Id);
            
            CreateTable(
                "StaffAllocation.EventConditionTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowStamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ConditionType = c.Int(nullable: false),
                        Filter = c.String(),
                        FilterOperator = c.Int(nullable: false),
                        EventAssignmentTemplate_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.EventAssignmentTemplates", t => t.EventAssignmentTemplate_Id, cascadeDelete: true)
                .Index(t => t.EventAssignmentTemplate_Id);
            
            // Event_Id has no cascade, so deleting an event that still has assignments is rejected
            // by the database, while deleting an integration removes its assignments.
            CreateTable(
                "StaffAllocation.EventAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowStamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        AssignmentOrder = c.Int(nullable: false),
                        AssignmentType = c.Int(nullable: false),
                        Event_Id = c.Int(nullable: false),
                        Integration_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.Events", t => t.Event_Id)
                .ForeignKey("StaffAllocation.Integrations", t => t.Integration_Id, cascadeDelete: true)
                .Index(t => t.Event_Id)
                .Index(t => t.Integration_Id);
            
            // Integration_Id is nullable and not cascaded, so a condition can exist with no
            // integration and is not removed when its integration is deleted.
            CreateTable(
                "StaffAllocation.EventConditions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowStamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ConditionType = c.Int(nullable: false),
                        Filter = c.String(),
                        FilterOperator = c.Int(nullable: false),
                        Integration_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.Integrations", t => t.Integration_Id)
                .Index(t => t.Integration_Id);
            
            // The composite key on both ids allows each assignment and condition pair only once;
            // both keys cascade, so a link row disappears when either side is deleted.
            CreateTable(
                "StaffAllocation.EventAssignmentEventConditions",
                c => new
                    {
                        EventAssignment_Id = c.Int(nullable: false),
                        EventCondition_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.EventAssignment_Id, t.EventCondition_Id })
                .ForeignKey("StaffAllocation.EventAssignments", t => t.EventAssignment_Id, cascadeDelete: true)
                .ForeignKey("StaffAllocation.EventConditions", t => t.EventCondition_Id, cascadeDelete: true)
                .Index(t => t.EventAssignment_Id)
                .Index(t => t.EventCondition_Id);
        }
        
        /// <summary>
        /// Indexes and foreign keys are dropped before the tables that carry them, and the join
        /// table goes first because it references both EventAssignments and EventConditions;
        /// reordering these calls would make a drop fail on a still-referenced table.
        /// </summary>
        public override void Down()
        {
            DropIndex("StaffAllocation.EventAssignmentEventConditions", new[] { "EventCondition_Id" });
            DropIndex("StaffAllocation.EventAssignmentEventConditions", new[] { "EventAssignment_Id" });
            DropIndex("StaffAllocation.EventConditions", new[] { "Integration_Id" });
            DropIndex("StaffAllocation.EventAssignments", new[] { "Integration_Id" });
            DropIndex("StaffAllocation.EventAssignments", new[] { "Event_Id" });
            DropIndex("StaffAllocation.EventConditionTemplates", new[] { "EventAssignmentTemplate_Id" });
            DropIndex("StaffAllocation.EventAssignmentTemplates", new[] { "IntegrationTemplate_Id" });
            DropForeignKey("StaffAllocation.EventAssignmentEventConditions", "EventCondition_Id", "StaffAllocation.EventConditions");
            DropForeignKey("StaffAllocation.EventAssignmentEventConditions", "EventAssignment_Id", "StaffAllocation.EventAssignments");
            DropForeignKey("StaffAllocation.EventConditions", "Integration_Id", "StaffAllocation.Integrations");
            DropForeignKey("StaffAllocation.EventAssignments", "Integration_Id", "StaffAllocation.Integrations");
            DropForeignKey("StaffAllocation.EventAssignments", "Event_Id", "StaffAllocation.Events");
            DropForeignKey("StaffAllocation.EventConditionTemplates", "EventAssignmentTemplate_Id", "StaffAllocation.EventAssignmentTemplates");
            DropForeignKey("StaffAllocation.EventAssignmentTemplates", "IntegrationTemplate_Id", "StaffAllocation.IntegrationTemplates");
            DropTable("StaffAllocation.EventAssignmentEventConditions");
            DropTable("StaffAllocation.EventConditions");
            DropTable("StaffAllocation.EventAssignments");
            DropTable("StaffAllocation.EventConditionTemplates");
            DropTable("StaffAllocation.EventAssignmentTemplates");
        }
    }
}
