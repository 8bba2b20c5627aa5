namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddUseUniteIdForLocationCondition : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.IntegrationTemplates", "UseUniteIdForLocationCondition", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.IntegrationTemplates", "UseUniteIdForLocationCondition");
        }
    }
}
