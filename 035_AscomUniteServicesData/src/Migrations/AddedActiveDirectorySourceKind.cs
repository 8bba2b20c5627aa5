namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddedActiveDirectorySourceKind : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("Platform.ActiveDirectories", "UseSecureSocketLayer", c => c.Boolean(nullable: false));
            AddColumn("Platform.ActiveDirectories", "ActiveDirectorySourceKind", c => c.Int(nullable: false));
            AddColumn("Platform.SyncActiveDirectoryUsers", "StatusDescription", c => c.String());
            DropColumn("Platform.SyncActiveDirectoryUsers", "ActiveDirectoryGroupId");
        }
        
        public override void Down()
        {
            AddColumn("Platform.SyncActiveDirectoryUsers", "ActiveDirectoryGroupId", c => c.Int(nullable: false));
            DropColumn("Platform.SyncActiveDirectoryUsers", "StatusDescription");
            DropColumn("Platform.ActiveDirectories", "ActiveDirectorySourceKind");
            DropColumn("Platform.ActiveDirectories", "UseSecureSocketLayer");
        }

        readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddedActiveDirectorySourceKind));
        
        string IMigrationMetadata.Id
        {
            get { return "201503241516158_AddedActiveDirectorySourceKind"; }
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
