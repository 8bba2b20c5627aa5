/*
 * Moves the single Service column of Platform.DeviceTypes to a many-to-many relation through two
 * new tables, ModuleServices and the link table DeviceTypeModuleServices. Up creates the tables,
 * runs an embedded SQL script, then drops the old column; Down restores the column and removes the
 * tables in dependency order.
 */
using System;
using System.Data.Entity.Migrations;
using System.IO;
using System.Reflection;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class SupportMultipleServicesInDeviceType : DbMigration, IMigrationMetadata
    {
        #region Constants

        private const string ResourceFile = @"Ascom.Unite.Services.Data.Migrations.Resources.SupportMultipleServicesInDeviceType.sql";

        #endregion


        #region Fields

        private readonly ResourceManager Resources = new ResourceManager(typeof(SupportMultipleServicesInDeviceType));

        #endregion


        #region Migration overrides

        /// <summary>
        /// Each ModuleServices row holds one Service string keyed by a Guid; ConcurrencyToken is a
        /// rowversion the database changes on every update, which Entity Framework compares to
        /// detect conflicting writes.
        /// </summary>
        public override void Up()
        {
            // Create tables.
            CreateTable("Platform.ModuleServices", c => new {
                Id = c.Guid(false),
                ConcurrencyToken =
                    c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                Service = c.String()
                       })
                   .PrimaryKey(t => t.Id);

            // The composite key allows each DeviceType and ModuleService pair once, cascade delete
            // removes link rows when either side is deleted, and each foreign key column gets its
            // own default-named index.
            CreateTable("Platform.DeviceTypeModuleServices", c => new
            {
                DeviceType_Id = c.Guid(false),
                ModuleService_Id = c.Guid(false)
            })
                        .PrimaryKey(t => new { t.DeviceType_Id, t.ModuleService_Id })
                        .ForeignKey("Platform.DeviceTypes", t => t.DeviceType_Id, true, null, null)
                        .ForeignKey("Platform.ModuleServices", t => t.ModuleService_Id, true, null, null)
                        .Index(t => t.DeviceType_Id, name: null, unique: false, clustered: false)
                        .Index(t => t.ModuleService_Id, name: null, unique: false, clustered: false);

            // Deploy contents.
            var assembly = Assembly.GetExecutingAssembly();

            using (var stream = assembly.GetManifestResourceStream(ResourceFile))
            {
                if (stream == null)
                {
                    throw new IOException($"Unable to load embedded resource: {ResourceFile}");
                }

                using (var reader = new StreamReader(stream))
                {
                    // The script runs after both tables exist and before Service is dropped, so it
                    // can still read the old column while writing the new tables.
                    Sql(reader.ReadToEnd());
                }
            }

            // Drop column.
            DropColumn("Platform.DeviceTypes", "Service");
        }
        
        /// <summary>
        /// Service comes back as a nullable string, but Down runs no SQL, so the column returns
        /// empty and the link rows are lost with the dropped tables.
        /// </summary>
        public override void Down()
        {
            // Create column.
            AddColumn("Platform.DeviceTypes", "Service", c => c.String());

            // Drop tables.
            DropIndex("Platform.DeviceTypeModuleServices", new[] { "ModuleService_Id" });
            DropIndex("Platform.DeviceTypeModuleServices", new[] { "DeviceType_Id" });
            DropForeignKey("Platform.DeviceTypeModuleServices", "ModuleService_Id", "Platform.ModuleServices");
            DropForeignKey("Platform.DeviceTypeModuleServices", "DeviceType_Id", "Platform.DeviceTypes");
            // Indexes and foreign keys go first, and the link table goes before ModuleServices
            // because its rows reference that table.
            DropTable("Platform.DeviceTypeModuleServices");
            DropTable("Platform.ModuleServices");
        }

        #endregion


        #region IMigrationMetadata implementation

        string IMigrationMetadata.Id
        {
            get { return "201307040923459_SupportMultipleServicesInDeviceType"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        #endregion
    }
}
