/*
 * Rebuilds the event condition templates table in Up with a GUID key, a rowversion concurrency
 * column and an optional link to an event assignment template; Down changes nothing.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RecreateEventConditionTemplates : DbMigration
    {
        public override void Up()
        {
            // Dropping the table discards any rows it held, so the new table starts empty.
            DropTable("StaffAllocation.EventConditionTemplates");
            // The assignment template column is nullable, and cascade delete removes conditions
            // when their assignment template is deleted.
            CreateTable(
                "StaffAllocation.EventConditionTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Severity = c.Int(nullable: false),
                        Template = c.String(),
                        SortOrder = c.Int(nullable: false),
                        EventAssignmentTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.EventAssignmentTemplates", t => t.EventAssignmentTemplate_Id, cascadeDelete: true)
                .Index(t => t.EventAssignmentTemplate_Id);
        }
        
        public override void Down()
        {
        }
    }
}
