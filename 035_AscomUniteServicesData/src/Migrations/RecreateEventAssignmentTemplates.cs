/*
 * Replaces the StaffAllocation event assignment and event condition tables with newly defined
 * ones, as an Entity Framework code-first migration. Up drops both tables, discarding their rows,
 * and then recreates them. In the new schema each condition row points to one assignment row, and
 * each assignment row points to one integration template. The metadata properties identify the
 * migration to the migrations runner.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RecreateEventAssignmentTemplates : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Resource lookup keyed by this type. Target reads the serialized model snapshot stored
        /// under the name "Target".
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(RecreateEventAssignmentTemplates));
        
        string IMigrationMetadata.Id
        {
            // Entity Framework orders migrations by this Id, so its leading digits decide when it
            // runs relative to the other migrations.
            get { return "201310081212433_RecreateEventAssignmentTemplates"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            // Conditions are dropped first, which matches the dependency that the recreated schema
            // gives them on assignments.
            DropTable("StaffAllocation.EventConditionTemplates");
            DropTable("StaffAllocation.EventAssignmentTemplates");
            // The Guid key has no identity option, so the application supplies key values rather
            // than the database.
            CreateTable(
                "StaffAllocation.EventAssignmentTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Timeout = c.Int(nullable: false),
                        LogicalOperator = c.String(nullable: false),
                        AssignmentOrder = c.Int(nullable: false),
                        Index = c.Int(nullable: false),
                        IntegrationTemplate_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.IntegrationTemplates", t => t.IntegrationTemplate_Id)
                .Index(t => t.IntegrationTemplate_Id);
            
            // Created after the assignment table, because its foreign key must reference a table
            // that already exists.
            CreateTable(
                "StaffAllocation.EventConditionTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        TemplateLocationKind = c.Int(nullable: false),
                        TemplateLocationKind_Name = c.String(),
                        Index = c.Int(nullable: false),
                        EventAssignmentTemplate_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.EventAssignmentTemplates", t => t.EventAssignmentTemplate_Id)
                .Index(t => t.EventAssignmentTemplate_Id);
        }
        
        public override void Down()
        {
        }
    }
}
