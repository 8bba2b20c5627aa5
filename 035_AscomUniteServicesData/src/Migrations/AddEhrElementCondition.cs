namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddEhrElementCondition : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddEhrElementCondition));
        
        string IMigrationMetadata.Id
        {
            get { return "201606161414475_AddEhrElementCondition"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("EhrManagement.EhrElements", "Comparison", c => c.Int(nullable: false));
            AddColumn("EhrManagement.EhrElements", "Criteria", c => c.String());
            AddColumn("EhrManagement.EhrElementTemplates", "Comparison", c => c.Int(nullable: false));
            AddColumn("EhrManagement.EhrElementTemplates", "Criteria", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("EhrManagement.EhrElementTemplates", "Criteria");
            DropColumn("EhrManagement.EhrElementTemplates", "Comparison");
            DropColumn("EhrManagement.EhrElements", "Criteria");
            DropColumn("EhrManagement.EhrElements", "Comparison");
        }
    }
}
