namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddRelatedDeviceLocId : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddRelatedDeviceLocId));
        
        string IMigrationMetadata.Id
        {
            get { return "201607181802575_AddRelatedDeviceLocId"; }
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
            AddColumn("SourceTopology.RelatedDevices", "SourceLocation_Id", c => c.Int());
            CreateIndex("SourceTopology.RelatedDevices", "SourceLocation_Id");
            AddForeignKey("SourceTopology.RelatedDevices", "SourceLocation_Id", "SourceTopology.SourceLocations", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("SourceTopology.RelatedDevices", "SourceLocation_Id", "SourceTopology.SourceLocations");
            DropIndex("SourceTopology.RelatedDevices", new[] { "SourceLocation_Id" });
            DropColumn("SourceTopology.RelatedDevices", "SourceLocation_Id");
        }
    }
}
