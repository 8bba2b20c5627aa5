namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ApplicationSettingsEnhancements : DbMigration, IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApplicationSettingsEnhancements));
        
        string IMigrationMetadata.Id {
            get { return "201810111224412_ApplicationSettingsEnhancements"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            CreateTable(
                    "Platform.ApplicationSettingCategories",
                    c => new {
                        Id = c.Int(nullable: false, identity: true),
                        ApplicationIdentifier = c.Guid(nullable: false),
                        SortPriority = c.Int(nullable: false),
                        DefaultCategory = c.Boolean(nullable: false),
                        AnonymisationLevel = c.Int(nullable: false),
                        DisplayName = c.String(),
                        Description = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Applications", t => t.ApplicationIdentifier, cascadeDelete: true)
                .Index(t => t.ApplicationIdentifier);
            
            AddColumn("Platform.ApplicationSettings", "Hidden", c => c.Boolean(nullable: false));
            AddColumn("Platform.ApplicationSettings", "SortOrder", c => c.Int(nullable: false));
            AddColumn("Platform.ApplicationSettings", "HelpText", c => c.String());
            AddColumn("Platform.ApplicationSettings", "DefaultValue", c => c.String());
            AddColumn("Platform.ApplicationSettings", "ConstraintType", c => c.Int(nullable: false));
            AddColumn("Platform.ApplicationSettings", "ConstraintSpecification", c => c.String());
            AddColumn("Platform.ApplicationSettings", "Category_Id", c => c.Int());
            CreateIndex("Platform.ApplicationSettings", "Category_Id");
            AddForeignKey("Platform.ApplicationSettings", "Category_Id", "Platform.ApplicationSettingCategories", "Id");
        }
        
        public override void Down() {
            DropForeignKey("Platform.ApplicationSettings", "Category_Id", "Platform.ApplicationSettingCategories");
            DropForeignKey("Platform.ApplicationSettingCategories", "ApplicationIdentifier", "Platform.Applications");
            DropIndex("Platform.ApplicationSettings", new[] { "Category_Id" });
            DropIndex("Platform.ApplicationSettingCategories", new[] { "ApplicationIdentifier" });
            DropColumn("Platform.ApplicationSettings", "Category_Id");
            DropColumn("Platform.ApplicationSettings", "ConstraintSpecification");
            DropColumn("Platform.ApplicationSettings", "ConstraintType");
            DropColumn("Platform.ApplicationSettings", "DefaultValue");
            DropColumn("Platform.ApplicationSettings", "HelpText");
            DropColumn("Platform.ApplicationSettings", "SortOrder");
            DropColumn("Platform.ApplicationSettings", "Hidden");
            DropTable("Platform.ApplicationSettingCategories");
        }
    }
}
