namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddConfigAudit : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddConfigAudit));
        
        string IMigrationMetadata.Id
        {
            get { return "201905131118025_AddConfigAudit"; }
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
            CreateTable(
                "Platform.ConfigAudits",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            DropTable("Platform.ConfigAudits");
        }
    }
}
