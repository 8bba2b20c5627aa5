namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddExtensionDataToIntegrationTemplate : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.IntegrationTemplates", "ExtensionData", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.IntegrationTemplates", "ExtensionData");
        }
    }
}
