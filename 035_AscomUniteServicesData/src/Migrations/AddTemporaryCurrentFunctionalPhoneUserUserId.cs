namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddTemporaryCurrentFunctionalPhoneUserUserId : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTemporaryCurrentFunctionalPhoneUserUserId));
        
        string IMigrationMetadata.Id
        {
            get { return "201903251220247_AddTemporaryCurrentFunctionalPhoneUserUserId"; }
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
            AddColumn("Platform.Users", "CurrentFunctionalPhoneUser_UserId", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("Platform.Users", "CurrentFunctionalPhoneUser_UserId");
        }
    }
}
