/*
 * Runs an embedded SQL script for the Up step; Down is empty, so rolling back leaves the database
 * as Up left it. The script text is read whole and handed to Sql, and the metadata members give
 * the migration Id and target model.
 */
using System.Data.Entity.Migrations;
using System.IO;
using System.Reflection;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class SetIsUserMainDeviceAddressForDevicesConnectedToUsers : DbMigration, IMigrationMetadata
    {
        #region Constants

        /// <summary>
        /// Must exactly match the manifest name the build gives the embedded .sql file, or the
        /// stream lookup below finds nothing.
        /// </summary>
        private const string ResourceFile = @"Ascom.Unite.Services.Data.Migrations.Resources.SetIsUserMainDeviceAddressForDevicesConnectedToUsers.sql";

        #endregion


        #region Fields

        private readonly ResourceManager Resources = new ResourceManager(typeof(SetIsUserMainDeviceAddressForDevicesConnectedToUsers));

        #endregion


        #region Migration overrides

        public override void Up()
        {
            var assembly = Assembly.GetExecutingAssembly();

            using (var stream = assembly.GetManifestResourceStream(ResourceFile))
            {
                // A missing resource yields a null stream, not an exception, so without this check
                // the reader constructor would fail with a less telling error.
                if (stream == null)
                {
                    throw new IOException($"Unable to load embedded resource: {ResourceFile}");
                }

                using (var reader = new StreamReader(stream))
                {
                    // The entire file becomes one Sql operation, run in order with the migration's
                    // other operations.
                    Sql(reader.ReadToEnd());
                }
            }
        }
        
        public override void Down()
        {
        }

        #endregion


        #region IMigrationMetadata implementation

        string IMigrationMetadata.Id
        {
            get { return "201308140730260_SetIsUserMainDeviceAddressForDevicesConnectedToUsers"; }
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
