/*
 * Adds a nullable string column SourceAddress with no maximum length to
 * StaffAllocation.IntegrationTemplates on Up and drops it again on Down.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddSourceAddressToIntegrationTemplate : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.IntegrationTemplates", "SourceAddress", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.IntegrationTemplates", "SourceAddress");
        }
    }
}
