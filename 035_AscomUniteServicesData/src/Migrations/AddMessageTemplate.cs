namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddMessageTemplate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddMessageTemplate));
        
        string IMigrationMetadata.Id
        {
            get { return "201905201457199_AddMessageTemplate"; }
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
                "Platform.MessageTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        MessageTemplateId = c.Guid(nullable: false),
                        Json = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.MessageTemplateId, unique: true);
            
        }
        
        public override void Down()
        {
            DropIndex("Platform.MessageTemplates", new[] { "MessageTemplateId" });
            DropTable("Platform.MessageTemplates");
        }
    }
}
