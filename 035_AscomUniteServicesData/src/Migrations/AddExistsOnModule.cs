/*
 * Adds a required ExistsOnModule flag to Platform.Users, then runs an SQL script embedded in this
 * assembly against the database. Downgrading only drops the column again.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.IO;
    using System.Reflection;
    
    public partial class AddExistsOnModule : DbMigration
    {
        /// <summary>
        /// Full manifest resource name. It must match the embedded file's name exactly, including
        /// the namespace and folder prefix, or the lookup below returns null.
        /// </summary>
        private const string ResourceFile = "Ascom.Unite.Services.Data.Migrations.Resources.UpdateUsersExistsOnModule.sql";

        public override void Up()
        {
            AddColumn("Platform.Users", "ExistsOnModule", c => c.Boolean(nullable: false));

            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceFile);
            if(stream == null)
            {
                throw new IOException(string.Format("Unable to load embedded resource: {0}",ResourceFile));
            }

            string script;
            using(var reader = new StreamReader(stream))
            {
                script = reader.ReadToEnd();
            }
            // Migration operations run in the order they are queued, so the column already exists
            // when the script executes.
            Sql(script);
        }
        
        public override void Down()
        {
            DropColumn("Platform.Users", "ExistsOnModule");
        }
    }
}
