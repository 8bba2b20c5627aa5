/*
 * Rebuilds the StaffAllocation template location kinds table and adds a join table linking
 * integration templates to location kinds, as an Entity Framework code-first migration. Up drops
 * the old table, losing its rows, and recreates it with only a key, a row version and an index. It
 * then creates the join table that references both sides.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RecreateTemplateLocationKinds : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RecreateTemplateLocationKinds));
        
        string IMigrationMetadata.Id
        {
            // Entity Framework sorts migrations by this Id, so its leading digits fix the order in
            // which this migration runs.
            get { return "201310030648514_RecreateTemplateLocationKinds"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // Returns the model snapshot stored in this type's resources under the name "Target".
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            // Dropping and recreating the table loses every existing location kind row.
            DropTable("StaffAllocation.TemplateLocationKinds");
            CreateTable(
                "StaffAllocation.TemplateLocationKinds",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Index = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The composite key allows each template and kind pairing only once. Each column also
            // gets its own foreign key and index, which is why this table is created after the
            // kinds table.
            CreateTable(
                "StaffAllocation.IntegrationTemplateTemplateLocationKinds",
                c => new
                    {
                        IntegrationTemplate_Id = c.Guid(nullable: false),
                        TemplateLocationKind_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.IntegrationTemplate_Id, t.TemplateLocationKind_Id })
                .ForeignKey("StaffAllocation.IntegrationTemplates", t => t.IntegrationTemplate_Id)
                .ForeignKey("StaffAllocation.TemplateLocationKinds", t => t.TemplateLocationKind_Id)
                .Index(t => t.IntegrationTemplate_Id)
                .Index(t => t.TemplateLocationKind_Id);
        }
        
        public override void Down()
        {
        }
    }
}
