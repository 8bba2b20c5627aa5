namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class MessageGroupAddDescription : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.MessagingGroups", "Description", c => c.String(maxLength: 200));
        }
        
        public override void Down()
        {
            DropColumn("Platform.MessagingGroups", "Description");
        }
    }
}
