/*
 * Builds a tree of capability tables beneath the existing Modules table when Entity Framework
 * applies this migration. The tree runs Modules, then Capabilities, which branches into
 * ModuleInformations, IpDectCapabilities with its Relations, UniteCapabilities with its
 * UniteCapabilityInterfaces, and ModuleApis with ApiVersions, whose rows in turn own Limitations
 * and Operations. Each table gets a database-generated identity key and a rowversion column, and
 * every foreign key column gets its own index. Up creates the tables strictly parent-first, so
 * each foreign key's target table exists before the constraint that points at it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class AddModuleCapabilitiesModelTree : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Tables are created in dependency order. Moving a child CreateTable above its parent
        /// would make the foreign key operation fail, because the referenced table would not exist
        /// yet.
        /// </summary>
        public override void Up()
        {
            // Root of the tree. Modules is not created here, so that table must already exist when
            // this runs. Module_Id is nullable, so a capability row may exist without a module,
            // and deleting a module does not cascade to it.
            CreateTable(
                "Capabilities",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Module_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
            // Descriptive data hanging off a capability. String columns with no length given map
            // to nvarchar(max) and are nullable. ClientType and State are plain non-null ints, so
            // an insert must supply a value for each.
            CreateTable(
                "ModuleInformations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ClientType = c.Int(nullable: false),
                        DisplayName = c.String(),
                        Name = c.String(),
                        Description = c.String(),
                        Icon = c.String(),
                        IconDark = c.String(),
                        OptionsForm = c.String(),
                        State = c.Int(nullable: false),
                        Capability_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Capabilities", t => t.Capability_Id)
                .Index(t => t.Capability_Id);
            
            // Sibling branch under Capabilities with three non-null flags and an optional Image
            // string. It must be created before Relations, which references it.
            CreateTable(
                "IpDectCapabilities",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Type = c.Int(nullable: false),
                        PhoneConfig = c.Boolean(nullable: false),
                        WallpaperConfig = c.Boolean(nullable: false),
                        ProfileConfig = c.Boolean(nullable: false),
                        Image = c.String(),
                        Capability_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Capabilities", t => t.Capability_Id)
                .Index(t => t.Capability_Id);
            
            // Each row names a source and a target module by name and type as free strings;
            // nothing here ties those strings to rows in Modules. The link back to its
            // IpDectCapabilities parent is optional.
            CreateTable(
                "Relations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        SourceModuleName = c.String(),
                        SourceModuleType = c.String(),
                        TargetModuleName = c.String(),
                        TargetModuleType = c.String(),
                        IpDectCapability_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("IpDectCapabilities", t => t.IpDectCapability_Id)
                .Index(t => t.IpDectCapability_Id);
            
            // Settings is a single unbounded nullable string, and the capability link is optional,
            // as on the other branches.
            CreateTable(
                "UniteCapabilities",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Settings = c.String(),
                        Capability_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Capabilities", t => t.Capability_Id)
                .Index(t => t.Capability_Id);
            
            // The only required parent link in this migration: UniteCapability_Id is non-nullable
            // and cascadeDelete is true. Every interface row must belong to a UniteCapabilities
            // row, and deleting that row deletes its interfaces with it.
            CreateTable(
                "UniteCapabilityInterfaces",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Type = c.String(),
                        UniteCapability_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("UniteCapabilities", t => t.UniteCapability_Id, cascadeDelete: true)
                .Index(t => t.UniteCapability_Id);
            
            // Holds only its key, row version and optional capability link. It exists as the
            // anchor that ApiVersions points at.
            CreateTable(
                "ModuleApis",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Capability_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Capabilities", t => t.Capability_Id)
                .Index(t => t.Capability_Id);
            
            // Ten nullable foreign keys all target ModuleApis, one per named role, and each gets
            // its own index. For example, a row with ModuleApiUser_Id = 5 and every other role
            // column null is a version listed under ModuleApis row 5 in the user role. A row may
            // fill several role columns or none, since the schema enforces no choice between them.
            CreateTable(
                "ApiVersions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Major = c.Int(nullable: false),
                        Minor = c.Int(nullable: false),
                        ModuleApiAssignment_Id = c.Int(),
                        ModuleApiConnection_Id = c.Int(),
                        ModuleApiEvent_Id = c.Int(),
                        ModuleApiEventElement_Id = c.Int(),
                        ModuleApiIntegration_Id = c.Int(),
                        ModuleApiInterface_Id = c.Int(),
                        ModuleApiLocation_Id = c.Int(),
                        ModuleApiRoomConfiguration_Id = c.Int(),
                        ModuleApiSynchronization_Id = c.Int(),
                        ModuleApiUser_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiAssignment_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiConnection_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiEvent_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiEventElement_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiIntegration_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiInterface_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiLocation_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiRoomConfiguration_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiSynchronization_Id)
                .ForeignKey("ModuleApis", t => t.ModuleApiUser_Id)
                .Index(t => t.ModuleApiAssignment_Id)
                .Index(t => t.ModuleApiConnection_Id)
                .Index(t => t.ModuleApiEvent_Id)
                .Index(t => t.ModuleApiEventElement_Id)
                .Index(t => t.ModuleApiIntegration_Id)
                .Index(t => t.ModuleApiInterface_Id)
                .Index(t => t.ModuleApiLocation_Id)
                .Index(t => t.ModuleApiRoomConfiguration_Id)
                .Index(t => t.ModuleApiSynchronization_Id)
                .Index(t => t.ModuleApiUser_Id);
            
            // Each row hangs off one optional ApiVersions row. All seven count and per-unit
            // columns are non-null ints, so every insert must supply all of them.
            CreateTable(
                "Limitations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        AccessLicenseCount = c.Int(nullable: false),
                        AccessPointLicenseCount = c.Int(nullable: false),
                        AccessPointPerGateway = c.Int(nullable: false),
                        AccessPointPerLocation = c.Int(nullable: false),
                        AccessPointPerRoom = c.Int(nullable: false),
                        AlarmTransmitterLicenseCount = c.Int(nullable: false),
                        AlarmTransmitterPerRoom = c.Int(nullable: false),
                        ApiVersion_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ApiVersions", t => t.ApiVersion_Id)
                .Index(t => t.ApiVersion_Id);
            
            // Two separate optional links back to ApiVersions, ApiVersionOperation_Id and
            // ApiVersionRequestOperation_Id, let one version own operation rows in two roles.
            // Create, Read, Update and Delete are non-null flags. Like every other table here,
            // RowVersion is a SQL Server rowversion that the database fills on each insert and
            // update, so the application never writes it.
            CreateTable(
                "Operations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Create = c.Boolean(nullable: false),
                        Read = c.Boolean(nullable: false),
                        Update = c.Boolean(nullable: false),
                        Delete = c.Boolean(nullable: false),
                        ApiVersionOperation_Id = c.Int(),
                        ApiVersionRequestOperation_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ApiVersions", t => t.ApiVersionOperation_Id)
                .ForeignKey("ApiVersions", t => t.ApiVersionRequestOperation_Id)
                .Index(t => t.ApiVersionOperation_Id)
                .Index(t => t.ApiVersionRequestOperation_Id);
            
        }
    }
}
