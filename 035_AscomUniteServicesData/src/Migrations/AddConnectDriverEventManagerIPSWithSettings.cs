/*
 * Defines an Entity Framework 6 schema migration that adds a Connect schema of drivers, settings,
 * event managers and image presentation servers, and links staff allocation integrations to
 * drivers and event managers. Up creates the seven tables, then adds two nullable columns to
 * StaffAllocation.Integrations with their indexes and foreign keys. Down undoes this by dropping
 * constraints first, then indexes and columns, then tables. The explicit IMigrationMetadata
 * members give the migrations runner this migration's identifier and target model, the latter read
 * through the ResourceManager field.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddConnectDriverEventManagerIPSWithSettings : DbMigration
    {
        /// <summary>
        /// Referenced tables are created before the join tables and the Integrations columns,
        /// because each foreign key needs the table it points at to exist already.
        /// </summary>
        public override void Up()
        {
            // RowVersion is a fixed-length rowversion column, which SQL Server fills in itself on
            // every insert and update.
            CreateTable(
                "Connect.Drivers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c
                            .Binary(
                                nullable: false,
                                fixedLength: true,
                                timestamp: true,
                                storeType: "rowversion"),
                        Uid = c.Guid(nullable: false),
                        Opened = c.DateTime(nullable: false),
                        LastUpdated = c.DateTime(nullable: false),
                        DisplayName = c.String(),
                        ImplementationId = c.Int(nullable: false),
                        Discipline = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Settings uses a Guid key with no identity, so the caller supplies it. Its nullable
            // Setting_Id points back at Connect.Settings itself, so a settings row can refer to
            // another settings row or to none.
            CreateTable(
                "Connect.Settings",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        PropertyName = c.String(),
                        Type = c.Int(nullable: false),
                        DefaultValueStr = c.String(),
                        ValidationStr = c.String(),
                        Setting_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Connect.Settings", t => t.Setting_Id)
                .Index(t => t.Setting_Id);
            
            // Enum options belong to a setting through the nullable Setting_Id with no cascade
            // delete, so the foreign key refuses to delete a setting that still has options.
            CreateTable(
                "Connect.SettingEnumOptions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Value = c.Int(nullable: false),
                        CaptionOption = c.String(),
                        Setting_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Connect.Settings", t => t.Setting_Id)
                .Index(t => t.Setting_Id);
            
            CreateTable(
                "Connect.EventManagers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c
                            .Binary(
                                nullable: false,
                                fixedLength: true,
                                timestamp: true,
                                storeType: "rowversion"),
                        DisplayName = c.String(),
                        Address = c.String(),
                        Opened = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Same columns as EventManagers, but kept as a separate table with its own identity
            // key.
            CreateTable(
                "Connect.ImagePresentationServers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c
                            .Binary(
                                nullable: false,
                                fixedLength: true,
                                timestamp: true,
                                storeType: "rowversion"),
                        DisplayName = c.String(),
                        Address = c.String(),
                        Opened = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Many-to-many link between drivers and settings. The composite key forbids the same
            // pair twice, and cascade delete removes the links when either the driver or the
            // setting is deleted.
            CreateTable(
                "Connect.DriverSettings",
                c => new
                    {
                        Driver_Id = c.Int(nullable: false),
                        Setting_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.Driver_Id, t.Setting_Id })
                .ForeignKey("Connect.Drivers", t => t.Driver_Id, cascadeDelete: true)
                .ForeignKey("Connect.Settings", t => t.Setting_Id, cascadeDelete: true)
                .Index(t => t.Driver_Id)
                .Index(t => t.Setting_Id);
            
            // Link table like DriverSettings, pairing image presentation servers with settings and
            // cascading deletes from both sides.
            CreateTable(
                "Connect.ImagePresentationServerSettings",
                c => new
                    {
                        ImagePresentationServer_Id = c.Int(nullable: false),
                        Setting_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ImagePresentationServer_Id, t.Setting_Id })
                .ForeignKey("Connect.ImagePresentationServers", t => t.ImagePresentationServer_Id, cascadeDelete: true)
                .ForeignKey("Connect.Settings", t => t.Setting_Id, cascadeDelete: true)
                .Index(t => t.ImagePresentationServer_Id)
                .Index(t => t.Setting_Id);
            
            // Both columns are nullable, so existing Integrations rows stay valid with no driver
            // and no event manager. Unlike the join tables, these foreign keys do not cascade.
            AddColumn("StaffAllocation.Integrations", "Driver_Id", c => c.Int());
            AddColumn("StaffAllocation.Integrations", "EventManager_Id", c => c.Int());
            CreateIndex("StaffAllocation.Integrations", "Driver_Id");
            CreateIndex("StaffAllocation.Integrations", "EventManager_Id");
            AddForeignKey("StaffAllocation.Integrations", "Driver_Id", "Connect.Drivers", "Id");
            AddForeignKey("StaffAllocation.Integrations", "EventManager_Id", "Connect.EventManagers", "Id");
        }
        
        /// <summary>
        /// Steps run in reverse dependency order: foreign keys go first because a table or column
        /// cannot be dropped while a constraint still refers to it. The join tables are dropped
        /// before Drivers, Settings and ImagePresentationServers.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("Connect.ImagePresentationServerSettings", "Setting_Id", "Connect.Settings");
            DropForeignKey("Connect.ImagePresentationServerSettings", "ImagePresentationServer_Id", "Connect.ImagePresentationServers");
            DropForeignKey("StaffAllocation.Integrations", "EventManager_Id", "Connect.EventManagers");
            DropForeignKey("StaffAllocation.Integrations", "Driver_Id", "Connect.Drivers");
            DropForeignKey("Connect.DriverSettings", "Setting_Id", "Connect.Settings");
            DropForeignKey("Connect.DriverSettings", "Driver_Id", "Connect.Drivers");
            // The self-referencing key on Settings must be dropped like the others before Settings
            // itself can be dropped.
            DropForeignKey("Connect.Settings", "Setting_Id", "Connect.Settings");
            DropForeignKey("Connect.SettingEnumOptions", "Setting_Id", "Connect.Settings");
            DropIndex("Connect.ImagePresentationServerSettings", new[] { "Setting_Id" });
            DropIndex("Connect.ImagePresentationServerSettings", new[] { "ImagePresentationServer_Id" });
            DropIndex("Connect.DriverSettings", new[] { "Setting_Id" });
            DropIndex("Connect.DriverSettings", new[] { "Driver_Id" });
            DropIndex("Connect.SettingEnumOptions", new[] { "Setting_Id" });
            DropIndex("Connect.Settings", new[] { "Setting_Id" });
            DropIndex("StaffAllocation.Integrations", new[] { "EventManager_Id" });
            DropIndex("StaffAllocation.Integrations", new[] { "Driver_Id" });
            // The columns can only be removed once their indexes and foreign keys are gone.
            DropColumn("StaffAllocation.Integrations", "EventManager_Id");
            DropColumn("StaffAllocation.Integrations", "Driver_Id");
            DropTable("Connect.ImagePresentationServerSettings");
            DropTable("Connect.DriverSettings");
            DropTable("Connect.ImagePresentationServers");
            DropTable("Connect.EventManagers");
            DropTable("Connect.SettingEnumOptions");
            DropTable("Connect.Settings");
            DropTable("Connect.Drivers");
        }

        /// <summary>
        /// Identifier under which this migration is recorded in the migrations history.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201704192032279_AddConnectDriverEventManagerIPSWithSettings"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            // No source model is supplied for this migration.
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            // The target model is looked up by name through the Resources field declared below.
            get { return Resources.GetString("Target"); }
        }

        /// <summary>
        /// Resource manager bound to this migration type. It is created with each instance, so the
        /// Target getter can use it at any time.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddConnectDriverEventManagerIPSWithSettings));
    }
}
