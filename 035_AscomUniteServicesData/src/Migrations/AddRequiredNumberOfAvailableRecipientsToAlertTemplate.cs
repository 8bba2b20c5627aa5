/*
 * Adds a required integer column RequiredNumberOfAvailableRecipients to AlertTemplates; Down drops
 * it along with its stored values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddRequiredNumberOfAvailableRecipientsToAlertTemplate : DbMigration
    {
        public override void Up()
        {
            // nullable: false means every alert template row must hold a value; no default is
            // given in this call.
            AddColumn("Platform.AlertTemplates", "RequiredNumberOfAvailableRecipients", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.AlertTemplates", "RequiredNumberOfAvailableRecipients");
        }
    }
}
