/*
 * Creates the Platform.ModuleFaults table, where each row holds an int Code, Severity and Area
 * tied to a module, and Down drops it again. Because the foreign key cascades, deleting a module
 * also deletes its faults.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class ModuleFaults : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModuleFaults));

        string IMigrationMetadata.Id
        {
            get { return "201303181052243_ModuleFaults"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // Module_Id is not nullable, so every fault must point at an existing module. Version
            // is a rowversion column that the server changes on each write.
            this.CreateTable(
                "Platform.ModuleFaults",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Code = c.Int(nullable: false),
                        Severity = c.Int(nullable: false),
                        Area = c.Int(nullable: false),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id, cascadeDelete: true)
                .Index(t => t.Module_Id);
        }
        
        public override void Down()
        {
            // The index and key are dropped before the table, reversing the order in which Up
            // created them.
            this.DropIndex("Platform.ModuleFaults", new[] { "Module_Id" });
            this.DropForeignKey("Platform.ModuleFaults", "Module_Id", "Platform.Modules");
            this.DropTable("Platform.ModuleFaults");
        }
    }
}
