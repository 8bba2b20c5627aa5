/*
 * Widens alert subjects to 1000 characters and makes the template sender flag non-nullable; Down
 * reverses both.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Resources;
    
    public partial class ModifyAlertAndAlertTemplate : DbMigration
    {
        public override void Up()
        {
            // The Subject index goes first because an indexed column cannot be altered, and Up
            // does not recreate it.
            DropIndex("Platform.Alerts", new[]{"Subject"});
            AlterColumn("Platform.Alerts", "Subject", c => c.String(maxLength: 1000));
            AlterColumn("Platform.AlertTemplates", "IncludeSenderInAlert", c => c.Boolean(nullable: false));
        }

        public override void Down()
        {
            AlterColumn("Platform.AlertTemplates", "IncludeSenderInAlert", c => c.Boolean(nullable: false, defaultValue: false));
            // Narrowing back to 100 needs every stored subject to fit.
            AlterColumn("Platform.Alerts", "Subject", c => c.String(maxLength: 100));
            CreateIndex("Platform.Alerts", "Subject");
        }
    }
}
