/*
 * Adds ShowInMapping and AllowMapping boolean columns to the event template and event tables, then
 * runs an SQL script embedded in the assembly; Down removes the four columns.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.IO;
    using System.Reflection;

    public partial class AddMappingEventTemplateProperties : DbMigration
    {
        private const string ResourceFile = 
            "Ascom.Unite.Services.Data.Migrations.Resources.UpdateEventsShowInMapping.sql";

        public override void Up()
        {
            // The columns are added before the script is loaded, so the script runs against tables
            // that already have them.
            AddColumn("StaffAllocation.EventTemplates", "ShowInMapping", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.EventTemplates", "AllowMapping", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.Events", "ShowInMapping", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.Events", "AllowMapping", c => c.Boolean(nullable: false));

            // A resource name that does not match yields null here, which is turned into an
            // IOException naming the resource.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceFile);
            if (stream == null)
            {
                throw new IOException(string.Format("Unable to load embedded resource: {0}", ResourceFile));
            }

            string content;
            using (StreamReader reader = new StreamReader(stream))
            {
                content = reader.ReadToEnd();
            }

            Sql(content);
        }

        public override void Down()
        {
            // Down has no counterpart to the script; dropping the columns discards whatever values
            // they hold.
            DropColumn("StaffAllocation.Events", "AllowMapping");
            DropColumn("StaffAllocation.Events", "ShowInMapping");
            DropColumn("StaffAllocation.EventTemplates", "AllowMapping");
            DropColumn("StaffAllocation.EventTemplates", "ShowInMapping");
        }
    }
}
