/*
 * Adds a non-nullable boolean flag to alert templates and removes it again on Down.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Resources;
    
    public partial class AlertTemplateIncludeLocation : DbMigration
    {
        public override void Up()
        {
            // Being non-nullable, the column must give every existing row a value as it is added.
            AddColumn("Platform.AlertTemplates", "IncludeLocation", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.AlertTemplates", "IncludeLocation");
        }
    }
}
