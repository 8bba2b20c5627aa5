/*
 * Evolves the database schema through an Entity Framework code-first migration. Up creates nine
 * tables across the StaffAllocation, SaRelationalMapping and SharedAssignment schemas and adds an
 * OwnerId column to StaffAllocation.WorkShiftAssignments, while Down removes exactly those objects
 * again. Five SaRelationalMapping tables hang off SaMapOwners through a cascading OwnerId foreign
 * key. So SaMapOwners must exist before them on the way up, and their keys and indexes are dropped
 * before the tables on the way down. The IMigrationMetadata members let the migrator identify this
 * step and read the model snapshot stored in the class's resources.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed class SharedAssignmentMerge : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Looks up resources by this class's full type name in its own assembly; only the Target
        /// key is ever read from it.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(SharedAssignmentMerge));

        /// <summary>
        /// The migrator sorts migrations by this identifier and records it in the migration history
        /// table once Up has run, so altering the string makes an already migrated database treat
        /// this step as pending.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201310160858397_SharedAssignmentMerge"; }
        }

        string IMigrationMetadata.Source
        {
            // No source model snapshot is supplied for this step; only the target snapshot is
            // kept.
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // Returns the serialized model snapshot as it stands after this migration, which the
            // migrator compares against the current code model to decide whether further schema
            // changes are pending.
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // All time columns are plain non-nullable integers, and TeamId carries no foreign key
            // here, so the database does not check its values against any other table.
            CreateTable(
                "StaffAllocation.ActiveAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        TeamId = c.Int(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        OPriority = c.Int(nullable: false),
                        StartTime = c.Int(nullable: false),
                        EndTime = c.Int(nullable: false),
                        BaseTime = c.Int(nullable: false),
                        CMinTime = c.Int(nullable: false),
                        CMaxTime = c.Int(nullable: false),
                        MinTime = c.Int(nullable: false),
                        MaxTime = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Created first among the SaRelationalMapping tables because the five mapping tables
            // below declare foreign keys to it. OwnerName gets no length or nullability arguments,
            // so it becomes a nullable unbounded string, while OwnerType must always hold a Guid.
            CreateTable(
                "SaRelationalMapping.SaMapOwners",
                c => new
                    {
                        OwnerId = c.Int(nullable: false, identity: true),
                        OwnerName = c.String(),
                        OwnerType = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.OwnerId);
            
            // Each of the five mapping tables has the same shape: four nullable string identifiers
            // and a required OwnerId. Cascade delete means that removing an owner, say OwnerId 5,
            // also deletes every row with OwnerId 5 in all five mapping tables. The index on
            // OwnerId backs those deletes and joins on the owner.
            CreateTable(
                "SaRelationalMapping.SaOrganizationMappings",
                c => new
                    {
                        OrganizationMapId = c.Int(nullable: false, identity: true),
                        SwraveOrganizationId = c.String(),
                        VizoriOrganizationId = c.String(),
                        SlikiOrganizationId = c.String(),
                        DynamicOrganizationId = c.String(),
                        OwnerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.OrganizationMapId)
                .ForeignKey("SaRelationalMapping.SaMapOwners", t => t.OwnerId, cascadeDelete: true)
                .Index(t => t.OwnerId);
            
            CreateTable(
                "SaRelationalMapping.SaLocationMappings",
                c => new
                    {
                        LocationMapId = c.Int(nullable: false, identity: true),
                        SwraveLocationId = c.String(),
                        VizoriLocationId = c.String(),
                        SlikiLocationId = c.String(),
                        DynamicLocationId = c.String(),
                        OwnerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.LocationMapId)
                .ForeignKey("SaRelationalMapping.SaMapOwners", t => t.OwnerId, cascadeDelete: true)
                .Index(t => t.OwnerId);
            
            CreateTable(
                "SaRelationalMapping.SaUserMappings",
                c => new
                    {
                        UserMapId = c.Int(nullable: false, identity: true),
                        SwraveUserId = c.String(),
                        VizoriUserId = c.String(),
                        SlikiUserId = c.String(),
                        DynamicUserId = c.String(),
                        OwnerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.UserMapId)
                .ForeignKey("SaRelationalMapping.SaMapOwners", t => t.OwnerId, cascadeDelete: true)
                .Index(t => t.OwnerId);
            
            CreateTable(
                "SaRelationalMapping.SaDeviceMappings",
                c => new
                    {
                        DeviceMapId = c.Int(nullable: false, identity: true),
                        SwraveDeviceId = c.String(),
                        VizoriDeviceId = c.String(),
                        SlikiDeviceId = c.String(),
                        DynamicDeviceId = c.String(),
                        OwnerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.DeviceMapId)
                .ForeignKey("SaRelationalMapping.SaMapOwners", t => t.OwnerId, cascadeDelete: true)
                .Index(t => t.OwnerId);
            
            CreateTable(
                "SaRelationalMapping.SaTeamMappings",
                c => new
                    {
                        TeamMapId = c.Int(nullable: false, identity: true),
                        SwraveTeamId = c.String(),
                        VizoriTeamId = c.String(),
                        SlikiTeamId = c.String(),
                        DynamicTeamId = c.String(),
                        OwnerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.TeamMapId)
                .ForeignKey("SaRelationalMapping.SaMapOwners", t => t.OwnerId, cascadeDelete: true)
                .Index(t => t.OwnerId);
            
            CreateTable(
                "SharedAssignment.InterfaceConfigurations",
                c => new
                    {
                        InterfaceConfigId = c.Int(nullable: false, identity: true),
                        InterfaceConfigurationName = c.String(),
                        InterfaceConfigDescription = c.String(),
                        InterfaceConfigVersion = c.String(),
                        InterfaceConfigIsEnable = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.InterfaceConfigId);
            
            // CSharedAssignmentId and PSharedAssignmentId are required integers without foreign
            // keys, so the database does not check that they refer to existing rows.
            CreateTable(
                "SharedAssignment.ActiveSharedAssignmentUnits",
                c => new
                    {
                        ActiveUnitsId = c.Int(nullable: false, identity: true),
                        CSharedAssignmentId = c.Int(nullable: false),
                        PSharedAssignmentId = c.Int(nullable: false),
                        IsNormalized = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ActiveUnitsId);
            
            // Adds a required OwnerId to a table that Up does not create; no foreign key or index
            // is declared for it here, so the database does not link it to SaMapOwners.
            AddColumn("StaffAllocation.WorkShiftAssignments", "OwnerId", c => c.Int(nullable: false));
        }
        
        /// <summary>
        /// Undoes Up in reverse dependency order. Indexes and foreign keys on the mapping tables go
        /// first, then the added column, then the tables. SaMapOwners is dropped only after every
        /// table that referenced it.
        /// </summary>
        public override void Down()
        {
            DropIndex("SaRelationalMapping.SaTeamMappings", new[] { "OwnerId" });
            DropIndex("SaRelationalMapping.SaDeviceMappings", new[] { "OwnerId" });
            DropIndex("SaRelationalMapping.SaUserMappings", new[] { "OwnerId" });
            DropIndex("SaRelationalMapping.SaLocationMappings", new[] { "OwnerId" });
            DropIndex("SaRelationalMapping.SaOrganizationMappings", new[] { "OwnerId" });
            DropForeignKey("SaRelationalMapping.SaTeamMappings", "OwnerId", "SaRelationalMapping.SaMapOwners");
            DropForeignKey("SaRelationalMapping.SaDeviceMappings", "OwnerId", "SaRelationalMapping.SaMapOwners");
            DropForeignKey("SaRelationalMapping.SaUserMappings", "OwnerId", "SaRelationalMapping.SaMapOwners");
            DropForeignKey("SaRelationalMapping.SaLocationMappings", "OwnerId", "SaRelationalMapping.SaMapOwners");
            DropForeignKey("SaRelationalMapping.SaOrganizationMappings", "OwnerId", "SaRelationalMapping.SaMapOwners");
            // Dropping this column discards all OwnerId values stored in WorkShiftAssignments; the
            // table itself is not created by Up and therefore stays.
            DropColumn("StaffAllocation.WorkShiftAssignments", "OwnerId");
            DropTable("SharedAssignment.ActiveSharedAssignmentUnits");
            DropTable("SharedAssignment.InterfaceConfigurations");
            DropTable("SaRelationalMapping.SaTeamMappings");
            DropTable("SaRelationalMapping.SaDeviceMappings");
            DropTable("SaRelationalMapping.SaUserMappings");
            DropTable("SaRelationalMapping.SaLocationMappings");
            DropTable("SaRelationalMapping.SaOrganizationMappings");
            DropTable("SaRelationalMapping.SaMapOwners");
            DropTable("StaffAllocation.ActiveAssignments");
        }
    }
}
