/*
 * Entity Framework code-first migration that creates the Platform.SyncBroadcastMessagingGroups
 * table, linked to Platform.Modules, and drops it again on rollback. Up builds the table with an
 * identity key, a foreign key and an index on Module_Id, and Down removes them in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations {

    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    public sealed class AddSyncBroadcastMessagingGroups : DbMigration, IMigrationMetadata {

        public override void Up() {
            CreateTable(
                "Platform.SyncBroadcastMessagingGroups",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Description = c.String(nullable: false, maxLength: 100),
                        CallId = c.String(nullable: false, maxLength: 100),
                        Name = c.String(),
                        Data = c.String(),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id, cascadeDelete: true)
                .Index(t => t.Module_Id);
            
        }
        
        public override void Down() {
            // The index and the foreign key are dropped before the table that holds them.
            DropIndex("Platform.SyncBroadcastMessagingGroups", new[] { "Module_Id" });
            DropForeignKey("Platform.SyncBroadcastMessagingGroups", "Module_Id", "Platform.Modules");
            DropTable("Platform.SyncBroadcastMessagingGroups");
        }

        string IMigrationMetadata.Id {
            // The timestamp prefix orders this migration in the history, before the
            // 201304231057265 migration that alters the same table.
            get { return "201304230826031_AddSyncBroadcastMessagingGroups"; }
        }

        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            // Target holds the model state after this migration, read from the resources embedded
            // with this class.
            get { return Resources.GetString("Target"); }
        }

        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddSyncBroadcastMessagingGroups));
    }
}
