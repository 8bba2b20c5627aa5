/*
 * Adds two required Boolean columns, SubscribeEnabled and DoConnect, to
 * SharedAssignment.InterfaceConfigurations. They default to true, so existing configuration rows
 * keep both switched on. Down drops them in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class PersistSharedAssignmentConfiguration : DbMigration
    {
        public override void Up()
        {
            AddColumn("SharedAssignment.InterfaceConfigurations", "SubscribeEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("SharedAssignment.InterfaceConfigurations", "DoConnect", c => c.Boolean(nullable: false, defaultValue: true));
        }
        
        public override void Down()
        {
            // Reverting loses any false settings saved since Up ran.
            DropColumn("SharedAssignment.InterfaceConfigurations", "DoConnect");
            DropColumn("SharedAssignment.InterfaceConfigurations", "SubscribeEnabled");
        }
    }
}
