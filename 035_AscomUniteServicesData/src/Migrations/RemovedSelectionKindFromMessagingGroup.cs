/*
 * Drops SelectionKind from Platform.MessagingGroups. Down restores it only as a non-nullable
 * integer column, without the earlier values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RemovedSelectionKindFromMessagingGroup : DbMigration
    {
        public override void Up()
        {
            DropColumn("Platform.MessagingGroups", "SelectionKind");
        }
        
        public override void Down()
        {
            AddColumn("Platform.MessagingGroups", "SelectionKind", c => c.Int(nullable: false));
        }
    }
}
