/*
 * Adds a nullable Module_Id column to Platform.Categories that references Platform.Modules, with
 * cascade delete and an index, then runs a SQL script embedded in the assembly. Up reads the
 * script when the migration is applied, so a missing resource stops the migration with an
 * IOException. Down removes the index, key and column in the reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.IO;
    using System.Reflection;
    using System.Resources;

    public sealed class AddCategoryModule : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Manifest resource name of the script. It must match the embedded file's full name
        /// exactly, or GetManifestResourceStream returns null and Up throws.
        /// </summary>
        private const string ResourceFile = "Ascom.Unite.Services.Data.Migrations.Resources.AddModuleToCategories.sql";

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddCategoryModule));

        string IMigrationMetadata.Id
        {
            get { return "201303110717568_AddCategoryModule"; }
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
            this.AddColumn("Platform.Categories", "Module_Id", c => c.Int());
            this.AddForeignKey("Platform.Categories", "Module_Id", "Platform.Modules", "Id", true);
            this.CreateIndex("Platform.Categories", "Module_Id");

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceFile))
            {     
                if (stream == null)
                {
                    throw new IOException(string.Format("Unable to load embedded resource: {0}", ResourceFile));
                }   
      
                using (StreamReader reader = new StreamReader(stream))
                {            
                    // The script is queued after the column, key and index operations, so it runs
                    // against a table that already has Module_Id.
                    this.Sql(reader.ReadToEnd());
                }
            }
        }
        
        public override void Down()
        {
            this.DropIndex("Platform.Categories", new[] { "Module_Id" });
            this.DropForeignKey("Platform.Categories", "Module_Id", "Platform.Modules");
            this.DropColumn("Platform.Categories", "Module_Id");
        }
    }
}
