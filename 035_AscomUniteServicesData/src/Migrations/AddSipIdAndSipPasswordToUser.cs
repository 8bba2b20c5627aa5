namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddSipIdAndSipPasswordToUser : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSipIdAndSipPasswordToUser));
        
        public override void Up()
        {
            AddColumn("Platform.Users", "SipId", c => c.String());
            AddColumn("Platform.Users", "SipPassword", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.Users", "SipPassword");
            DropColumn("Platform.Users", "SipId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201705090635012_AddSipIdAndSipPasswordToUser"; }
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
