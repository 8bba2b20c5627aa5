namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddUniqueSourceHostIdString : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddUniqueSourceHostIdString));
        
        public override void Up()
        {
            AddColumn("SourceTopology.SourceHosts", "UniqueSourceIdString", c => c.String());
            DropColumn("SourceTopology.SourceHosts", "UniqueSourceId");
        }
        
        public override void Down()
        {
            AddColumn("SourceTopology.SourceHosts", "UniqueSourceId", c => c.Int(nullable: false));
            DropColumn("SourceTopology.SourceHosts", "UniqueSourceIdString");
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201605242004100_AddUniqueSourceHostIdString"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
