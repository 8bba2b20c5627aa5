namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddSipColumnsToUserSyncTable : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSipColumnsToUserSyncTable));
        
        public override void Up()
        {
            AddColumn("Platform.SyncActiveDirectoryUsers", "SipId", c => c.String(maxLength: 50));
            AddColumn("Platform.SyncActiveDirectoryUsers", "SipPassword", c => c.String(maxLength: 50));
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncActiveDirectoryUsers", "SipPassword");
            DropColumn("Platform.SyncActiveDirectoryUsers", "SipId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201705091113278_AddSipColumnsToUserSyncTable"; }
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
