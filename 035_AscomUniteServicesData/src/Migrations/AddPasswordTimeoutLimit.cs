namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddPasswordTimeoutLimit : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("Platform.Sites", "FailedLoginLimit", c => c.Int(nullable: false));
            AddColumn("Platform.Sites", "BlockingPeriodTicks", c => c.Long(nullable: false));
            AddColumn("Platform.Users", "BlockedUntil", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("Platform.Users", "FailedLoginAttempts", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.Users", "FailedLoginAttempts");
            DropColumn("Platform.Users", "BlockedUntil");
            DropColumn("Platform.Sites", "BlockingPeriodTicks");
            DropColumn("Platform.Sites", "FailedLoginLimit");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201506301209246_AddPasswordTimeoutLimit"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddPasswordTimeoutLimit));
    }
}
