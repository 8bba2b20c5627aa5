namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddMessageTemplateDataLink : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.DataLinks", "MessageTemplate_Id", c => c.Int());
            CreateIndex("Platform.DataLinks", "MessageTemplate_Id");
            AddForeignKey("Platform.DataLinks", "MessageTemplate_Id", "Platform.MessageTemplates", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.DataLinks", "MessageTemplate_Id", "Platform.MessageTemplates");
            DropIndex("Platform.DataLinks", new[] { "MessageTemplate_Id" });
            DropColumn("Platform.DataLinks", "MessageTemplate_Id");
        }
    }
}
