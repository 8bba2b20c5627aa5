namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddDeviceShareKindToDeviceTypeWithDataContract : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddDeviceShareKindToDeviceTypeWithDataContract));
        
        public override void Up()
        {
            this.AddColumn("Platform.DeviceTypeWithCategories", "ShareKind", c => c.Int(nullable: false, defaultValue: 0));
            Sql("UPDATE Platform.DeviceTypeWithCategories SET ShareKind=1 WHERE IsShared=1");
        }
        
        public override void Down()
        {
            this.DropColumn("Platform.DeviceTypeWithCategories", "ShareKind");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201901221432588_AddDeviceShareKindToDeviceTypeWithDataContract"; }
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
