namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddCompositeCategories : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("Platform.Categories", "IsComposite", c => c.Boolean(nullable: false));
            AddColumn("Platform.Categories", "CompositeParts", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.Categories", "CompositeParts");
            DropColumn("Platform.Categories", "IsComposite");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201510081047031_AddCompositeCategories"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddCompositeCategories));
    }
}
