/*
 * Reverses the schema step that adds the module capability tables, as one partial half of an
 * Entity Framework 6 code-based migration that also supplies its migration metadata. Down removes
 * indexes, then foreign keys, then tables, so no table is dropped while another still references
 * it. The two explicit interface properties give Entity Framework the identifier it records for
 * this migration and an empty source model.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class AddModuleCapabilitiesModelTree : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Runs when the database is migrated back past this migration, and leaves the schema
        /// without any of the ten tables dropped below.
        /// </summary>
        public override void Down()
        {
            // Each index sits on a foreign key column, so this list names the same table and
            // column pairs as the foreign keys removed next.
            DropIndex("Operations", new[] { "ApiVersionRequestOperation_Id" });
            DropIndex("Operations", new[] { "ApiVersionOperation_Id" });
            DropIndex("Limitations", new[] { "ApiVersion_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiUser_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiSynchronization_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiRoomConfiguration_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiLocation_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiInterface_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiIntegration_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiEventElement_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiEvent_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiConnection_Id" });
            DropIndex("ApiVersions", new[] { "ModuleApiAssignment_Id" });
            DropIndex("ModuleApis", new[] { "Capability_Id" });
            DropIndex("UniteCapabilityInterfaces", new[] { "UniteCapability_Id" });
            DropIndex("UniteCapabilities", new[] { "Capability_Id" });
            DropIndex("Relations", new[] { "IpDectCapability_Id" });
            DropIndex("IpDectCapabilities", new[] { "Capability_Id" });
            DropIndex("ModuleInformations", new[] { "Capability_Id" });
            DropIndex("Capabilities", new[] { "Module_Id" });
            // Every constraint goes before any table, because a table cannot be dropped while a
            // foreign key still points into it.
            DropForeignKey("Operations", "ApiVersionRequestOperation_Id", "ApiVersions");
            DropForeignKey("Operations", "ApiVersionOperation_Id", "ApiVersions");
            DropForeignKey("Limitations", "ApiVersion_Id", "ApiVersions");
            DropForeignKey("ApiVersions", "ModuleApiUser_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiSynchronization_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiRoomConfiguration_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiLocation_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiInterface_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiIntegration_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiEventElement_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiEvent_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiConnection_Id", "ModuleApis");
            DropForeignKey("ApiVersions", "ModuleApiAssignment_Id", "ModuleApis");
            DropForeignKey("ModuleApis", "Capability_Id", "Capabilities");
            DropForeignKey("UniteCapabilityInterfaces", "UniteCapability_Id", "UniteCapabilities");
            DropForeignKey("UniteCapabilities", "Capability_Id", "Capabilities");
            DropForeignKey("Relations", "IpDectCapability_Id", "IpDectCapabilities");
            DropForeignKey("IpDectCapabilities", "Capability_Id", "Capabilities");
            DropForeignKey("ModuleInformations", "Capability_Id", "Capabilities");
            // Only this constraint is removed for Modules; the Modules table itself stays.
            DropForeignKey("Capabilities", "Module_Id", "Modules");
            // Tables go children first: Operations and Limitations reference ApiVersions,
            // ApiVersions references ModuleApis, and ModuleApis references Capabilities.
            DropTable("Operations");
            DropTable("Limitations");
            DropTable("ApiVersions");
            DropTable("ModuleApis");
            DropTable("UniteCapabilityInterfaces");
            DropTable("UniteCapabilities");
            DropTable("Relations");
            DropTable("IpDectCapabilities");
            DropTable("ModuleInformations");
            // Capabilities is last because ModuleApis, UniteCapabilities, IpDectCapabilities and
            // ModuleInformations all referenced it.
            DropTable("Capabilities");
        }

        /// <summary>
        /// Entity Framework matches this string against its migration history to decide whether the
        /// migration has been applied and where it sorts.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201209191005012_AddModuleCapabilitiesModelTree"; }
        }

        /// <summary>
        /// Returns null, so this migration supplies no source model.
        /// </summary>
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
    }
}
