/*
 * Adds the source-topology schema through an Entity Framework code-first migration. Up creates
 * three entity tables in the SourceTopology schema, each owned by a row in Platform.Modules. It
 * then creates three many-to-many link tables between those entities and gives
 * Platform.ApiVersions an optional reference to Platform.ModuleApis. Down undoes the same objects
 * in reverse dependency order, so it can be applied after Up to return to the previous schema.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSourceTopologyAPIandRepository : DbMigration
    {
        /// <summary>
        /// Entity tables are created before the link tables because the link tables' foreign keys
        /// need their target tables to exist.
        /// </summary>
        public override void Up()
        {
            // Module_Id is required and its foreign key has no cascade delete, so a module that
            // still has source events cannot be deleted until those rows are removed.
            CreateTable(
                "SourceTopology.SourceEvents",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SourceEventId = c.Int(nullable: false),
                        SourceEventInstanceItemId = c.String(),
                        VersionNumber = c.String(),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
            // Like events, each organization needs an owning module. The database generates the
            // identity Id, which is separate from the SourceOrganizationId value stored beside it.
            CreateTable(
                "SourceTopology.SourceOrganizations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SourceOrganizationId = c.Int(nullable: false),
                        SourceOrganizationInstanceItemId = c.String(),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
            // ParentSourceLocationId is a plain required int with no foreign key, so the database
            // does not check that it names an existing location. A parent relation here is held
            // only by the value itself.
            CreateTable(
                "SourceTopology.SourceLocations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ParentSourceLocationId = c.Int(nullable: false),
                        SourceLocationId = c.Int(nullable: false),
                        SourceLocationItemId = c.Int(nullable: false),
                        SourceLocationInstanceItemId = c.String(),
                        VersionNumber = c.String(),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
            // The composite key allows each location–event pair only once, so inserting the same
            // pair twice fails. Both foreign keys cascade, so deleting a location or an event also
            // deletes its link rows, not the entity on the other side.
            CreateTable(
                "SourceTopology.SourceLocationSourceEvents",
                c => new
                    {
                        SourceLocation_Id = c.Int(nullable: false),
                        SourceEvent_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SourceLocation_Id, t.SourceEvent_Id })
                .ForeignKey("SourceTopology.SourceLocations", t => t.SourceLocation_Id, cascadeDelete: true)
                .ForeignKey("SourceTopology.SourceEvents", t => t.SourceEvent_Id, cascadeDelete: true)
                .Index(t => t.SourceLocation_Id)
                .Index(t => t.SourceEvent_Id);
            
            // Same link pattern for organizations and locations. For example, deleting
            // organization 5 removes every row whose SourceOrganization_Id is 5, and the locations
            // themselves stay.
            CreateTable(
                "SourceTopology.SourceOrganizationSourceLocations",
                c => new
                    {
                        SourceOrganization_Id = c.Int(nullable: false),
                        SourceLocation_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SourceOrganization_Id, t.SourceLocation_Id })
                .ForeignKey("SourceTopology.SourceOrganizations", t => t.SourceOrganization_Id, cascadeDelete: true)
                .ForeignKey("SourceTopology.SourceLocations", t => t.SourceLocation_Id, cascadeDelete: true)
                .Index(t => t.SourceOrganization_Id)
                .Index(t => t.SourceLocation_Id);
            
            // Completes the third pairing, organizations to events, with the same composite key
            // and cascade rules as the other link tables.
            CreateTable(
                "SourceTopology.SourceOrganizationSourceEvents",
                c => new
                    {
                        SourceOrganization_Id = c.Int(nullable: false),
                        SourceEvent_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SourceOrganization_Id, t.SourceEvent_Id })
                .ForeignKey("SourceTopology.SourceOrganizations", t => t.SourceOrganization_Id, cascadeDelete: true)
                .ForeignKey("SourceTopology.SourceEvents", t => t.SourceEvent_Id, cascadeDelete: true)
                .Index(t => t.SourceOrganization_Id)
                .Index(t => t.SourceEvent_Id);
            
            // c.Int() with no nullable argument is nullable, so existing ApiVersions rows get NULL
            // and need no default value.
            AddColumn("Platform.ApiVersions", "ModuleApiSourceTopology_Id", c => c.Int());
            // The new column references the Id column of Platform.ModuleApis. This foreign key has
            // no cascade, so a ModuleApis row that is still referenced here cannot be deleted.
            AddForeignKey("Platform.ApiVersions", "ModuleApiSourceTopology_Id", "Platform.ModuleApis", "Id");
            CreateIndex("Platform.ApiVersions", "ModuleApiSourceTopology_Id");
        }
        
        /// <summary>
        /// Reverses Up. Indexes and foreign keys are dropped first, then the added column, and last
        /// the tables, with link tables before the entity tables they reference.
        /// </summary>
        public override void Down()
        {
            DropIndex("SourceTopology.SourceOrganizationSourceEvents", new[] { "SourceEvent_Id" });
            DropIndex("SourceTopology.SourceOrganizationSourceEvents", new[] { "SourceOrganization_Id" });
            DropIndex("SourceTopology.SourceOrganizationSourceLocations", new[] { "SourceLocation_Id" });
            DropIndex("SourceTopology.SourceOrganizationSourceLocations", new[] { "SourceOrganization_Id" });
            DropIndex("SourceTopology.SourceLocationSourceEvents", new[] { "SourceEvent_Id" });
            DropIndex("SourceTopology.SourceLocationSourceEvents", new[] { "SourceLocation_Id" });
            DropIndex("SourceTopology.SourceLocations", new[] { "Module_Id" });
            DropIndex("SourceTopology.SourceOrganizations", new[] { "Module_Id" });
            DropIndex("SourceTopology.SourceEvents", new[] { "Module_Id" });
            DropIndex("Platform.ApiVersions", new[] { "ModuleApiSourceTopology_Id" });
            // Foreign keys are dropped here, before any DropTable call, so no remaining constraint
            // points at a table being removed.
            DropForeignKey("SourceTopology.SourceOrganizationSourceEvents", "SourceEvent_Id", "SourceTopology.SourceEvents");
            DropForeignKey("SourceTopology.SourceOrganizationSourceEvents", "SourceOrganization_Id", "SourceTopology.SourceOrganizations");
            DropForeignKey("SourceTopology.SourceOrganizationSourceLocations", "SourceLocation_Id", "SourceTopology.SourceLocations");
            DropForeignKey("SourceTopology.SourceOrganizationSourceLocations", "SourceOrganization_Id", "SourceTopology.SourceOrganizations");
            DropForeignKey("SourceTopology.SourceLocationSourceEvents", "SourceEvent_Id", "SourceTopology.SourceEvents");
            DropForeignKey("SourceTopology.SourceLocationSourceEvents", "SourceLocation_Id", "SourceTopology.SourceLocations");
            DropForeignKey("SourceTopology.SourceLocations", "Module_Id", "Platform.Modules");
            DropForeignKey("SourceTopology.SourceOrganizations", "Module_Id", "Platform.Modules");
            DropForeignKey("SourceTopology.SourceEvents", "Module_Id", "Platform.Modules");
            DropForeignKey("Platform.ApiVersions", "ModuleApiSourceTopology_Id", "Platform.ModuleApis");
            // The column's foreign key and index are dropped above, before this column is removed.
            DropColumn("Platform.ApiVersions", "ModuleApiSourceTopology_Id");
            // Link tables go first. Dropping an entity table while a link table still references
            // it would fail.
            DropTable("SourceTopology.SourceOrganizationSourceEvents");
            DropTable("SourceTopology.SourceOrganizationSourceLocations");
            DropTable("SourceTopology.SourceLocationSourceEvents");
            DropTable("SourceTopology.SourceLocations");
            DropTable("SourceTopology.SourceOrganizations");
            DropTable("SourceTopology.SourceEvents");
        }
    }
}
