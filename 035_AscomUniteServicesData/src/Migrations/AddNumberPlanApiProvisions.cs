using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.CodeDom.Compiler;

namespace Ascom.Unite.Services.Data.Migrations
{
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddNumberPlanApiProvisions : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof (AddNumberPlanApiProvisions));
        
        public override void Up()
        {
            AddColumn("Platform.Modules", "Prefix", c => c.String());
            AddColumn("Platform.Modules", "Mode", c => c.Int(nullable: false, defaultValue: 0));
            AddColumn("Platform.Modules", "ForwardingAddress", c => c.String());
            AddColumn("Platform.ApiVersions", "ModuleApiNumberPlan_Id", c => c.Int());
            CreateIndex("Platform.ApiVersions", "ModuleApiNumberPlan_Id");
            AddForeignKey("Platform.ApiVersions", "ModuleApiNumberPlan_Id", "Platform.ModuleApis", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.ApiVersions", "ModuleApiNumberPlan_Id", "Platform.ModuleApis");
            DropIndex("Platform.ApiVersions", new[] { "ModuleApiNumberPlan_Id" });
            DropColumn("Platform.ApiVersions", "ModuleApiNumberPlan_Id");
            DropColumn("Platform.Modules", "ForwardingAddress");
            DropColumn("Platform.Modules", "Mode");
            DropColumn("Platform.Modules", "Prefix");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201703090829066_AddNumberPlanApiProvisions"; }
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
