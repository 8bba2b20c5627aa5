/*
 * Runs a SQL script embedded in this assembly as the whole Up step, reading it in full into one
 * Sql operation. Down is empty, so reverting this migration changes nothing in the database.
 */
using System.Data.Entity.Migrations;
using System.IO;
using System.Reflection;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class RemoveDeviceTypeModuleServiceRelations : DbMigration, IMigrationMetadata
    {
        #region Constants

        /// <summary>
        /// Manifest resource name, built from the project namespace, folder path and file name
        /// joined by dots; it must match exactly for the lookup to find the script.
        /// </summary>
        private const string ResourceFile = @"Ascom.Unite.Services.Data.Migrations.Resources.RemoveDeviceTypeModuleServiceRelations.sql";

        #endregion


        #region Fields

        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveDeviceTypeModuleServiceRelations));

        #endregion


        #region Migration overrides

        public override void Up()
        {
            var assembly = Assembly.GetExecutingAssembly();

            using (var stream = assembly.GetManifestResourceStream(ResourceFile))
            {
                // GetManifestResourceStream returns null rather than throwing when no resource has
                // this name, so this check turns a missing script into an error before any SQL is
                // queued.
                if (stream == null)
                {
                    throw new IOException($"Unable to load embedded resource: {ResourceFile}");
                }

                using (var reader = new StreamReader(stream))
                {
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
            get { return "201308270912130_RemoveDeviceTypeModuleServiceRelations"; }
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
