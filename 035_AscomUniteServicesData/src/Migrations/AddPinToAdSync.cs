namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddPinToAdSync : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddPinToAdSync));
        
        string IMigrationMetadata.Id
        {
            get { return "202001271611007_AddPinToAdSync"; }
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
            AddColumn("Platform.ActiveDirectoryGroups", "PinAttribute", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.ActiveDirectoryGroups", "PinAttribute");
        }
    }
}
