using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;

namespace Ascom.Unite.Services.Data.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveModuleAddSiteToRtlsBadge : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof (RemoveModuleAddSiteToRtlsBadge));
        private const string ResourceFile = "Ascom.Unite.Services.Data.Migrations.Resources.UpdateRTLSBadgSiteWithModuleSite.sql";
        
        public override void Up()
        {
            DropForeignKey("Platform.RtlsBadges", "Module_Id", "Platform.Modules");
            DropIndex("Platform.RtlsBadges", new[] { "Module_Id" });
            AddColumn("Platform.RtlsBadges", "Site_Id", c => c.Int(nullable: false));
            CreateIndex("Platform.RtlsBadges", "Site_Id");
            
            // Load the embedded sql query resource
            var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceFile);

            if (resourceStream == null)
            {
                throw new IOException("Unable to load embedded resource: " + ResourceFile);
            }

            string sql;
            using (var reader = new StreamReader(resourceStream))
            {
                sql = reader.ReadToEnd();
            }

            Sql(sql);
            Sql(sql);
            // Added once the script has set each badge's site, so existing badges pass its check.
            AddForeignKey("Platform.RtlsBadges", "Site_Id", "Platform.Sites", "Id");

            DropColumn("Platform.RtlsBadges", "Module_Id");
        }
        
        public override void Down()
        {
            AddColumn("Platform.RtlsBadges", "Module_Id", c => c.Int(nullable: false));
            DropForeignKey("Platform.RtlsBadges", "Site_Id", "Platform.Sites");
            DropIndex("Platform.RtlsBadges", new[] { "Site_Id" });
            DropColumn("Platform.RtlsBadges", "Site_Id");
            CreateIndex("Platform.RtlsBadges", "Module_Id");
            AddForeignKey("Platform.RtlsBadges", "Module_Id", "Platform.Modules", "Id", cascadeDelete: true);
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201703281822569_RemoveModuleAddSiteToRtlsBadge"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
