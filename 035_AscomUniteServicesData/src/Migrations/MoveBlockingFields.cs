namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class MoveBlockingFields : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("Platform.PasswordPolicies", "FailedLoginLimit", c => c.Int(nullable: false));
            AddColumn("Platform.PasswordPolicies", "BlockingPeriodTicks", c => c.Long(nullable: false));
            DropColumn("Platform.Sites", "FailedLoginLimit");
            DropColumn("Platform.Sites", "BlockingPeriodTicks");
        }
        
        public override void Down()
        {
            AddColumn("Platform.Sites", "BlockingPeriodTicks", c => c.Long(nullable: false));
            AddColumn("Platform.Sites", "FailedLoginLimit", c => c.Int(nullable: false));
            DropColumn("Platform.PasswordPolicies", "BlockingPeriodTicks");
            DropColumn("Platform.PasswordPolicies", "FailedLoginLimit");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201507020926220_MoveBlockingFields"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(MoveBlockingFields));
    }
}
