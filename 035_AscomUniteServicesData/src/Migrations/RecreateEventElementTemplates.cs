/*
 * Replaces the StaffAllocation.EventElementTemplates table with a freshly created one, so any rows
 * it held are lost. The metadata members identify the migration and its model snapshot to Entity
 * Framework, and Up drops the table before creating it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RecreateEventElementTemplates : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RecreateEventElementTemplates));

        /// <summary>
        /// Entity Framework records this Id in its migration history to tell whether this migration
        /// has already been applied.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201310020633551_RecreateEventElementTemplates"; }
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
            // The drop has to run first because the new table takes the same name, and it fails if
            // the table is missing.
            DropTable("StaffAllocation.EventElementTemplates");
            // Cascade delete removes these rows with their integration template, while the
            // nullable IntegrationTemplate_Id lets a row exist without one.
            CreateTable(
                "StaffAllocation.EventElementTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Rowversion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Position = c.Int(nullable: false),
                        Caption = c.String(),
                        Description = c.String(),
                        Required = c.Boolean(nullable: false),
                        IntegrationTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.IntegrationTemplates", t => t.IntegrationTemplate_Id, cascadeDelete: true)
                .Index(t => t.IntegrationTemplate_Id);
        }
        
        public override void Down()
        {
        }
    }
}
