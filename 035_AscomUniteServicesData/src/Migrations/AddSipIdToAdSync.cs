namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddSipIdToAdSync : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddSipIdToAdSync));
        
        public override void Up()
        {
            this.AddColumn("Platform.ActiveDirectoryGroups", "SipIdAttributeContainer", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            this.DropColumn("Platform.ActiveDirectoryGroups", "SipIdAttributeContainer");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201902081205176_AddSipIdToAdSync"; }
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
