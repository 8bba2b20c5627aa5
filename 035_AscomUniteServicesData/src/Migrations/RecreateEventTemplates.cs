/*
 * Rebuilds the StaffAllocation.EventTemplates table from scratch, dropping the old one and every
 * row in it. Entity Framework reads the identity and target model from the metadata members, then
 * runs Up, which links each new row to an event kind and an integration template.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RecreateEventTemplates : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RecreateEventTemplates));

        string IMigrationMetadata.Id
        {
            get { return "201310020840486_RecreateEventTemplates"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // The serialized model after this migration, read from this class's resource file
            // under the key Target.
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            // Dropping before creating avoids a name clash with the table that CreateTable builds.
            DropTable("StaffAllocation.EventTemplates");
            // Only the integration template key cascades, so deleting an event kind that rows
            // still reference is refused by the plain foreign key, and both nullable keys are
            // indexed for lookups.
            CreateTable(
                "StaffAllocation.EventTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Rowversion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Priority = c.Int(nullable: false),
                        Name = c.String(),
                        Description = c.String(),
                        COMarkup = c.Int(nullable: false),
                        Kind_Id = c.Guid(),
                        IntegrationTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.EventKinds", t => t.Kind_Id)
                .ForeignKey("StaffAllocation.IntegrationTemplates", t => t.IntegrationTemplate_Id, cascadeDelete: true)
                .Index(t => t.Kind_Id)
                .Index(t => t.IntegrationTemplate_Id);
        }
        
        public override void Down()
        {
        }
    }
}
