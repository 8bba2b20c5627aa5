namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddSettingGroupPriorityToMessagingGroup : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSettingGroupPriorityToMessagingGroup));
        
        string IMigrationMetadata.Id
        {
            get { return "202002101026350_AddSettingGroupPriorityToMessagingGroup"; }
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
            AddColumn("Platform.MessagingGroups", "SettingGroupPriority", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.MessagingGroups", "SettingGroupPriority");
        }
    }
}
