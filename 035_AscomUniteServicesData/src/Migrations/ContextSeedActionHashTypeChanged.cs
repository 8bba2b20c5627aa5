namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class ContextSeedActionHashTypeChanged : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AlterColumn("Platform.ContextSeedActions", "Hash", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("Platform.ContextSeedActions", "Hash", c => c.Int(nullable: false));
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201508101350545_ContextSeedActionHashTypeChanged"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(ContextSeedActionHashTypeChanged));
    }
}
