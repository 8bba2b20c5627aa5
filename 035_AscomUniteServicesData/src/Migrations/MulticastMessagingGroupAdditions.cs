/*
 * Adds two multicast columns to Platform.MessagingGroups, and Down drops them in reverse order,
 * discarding their values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MulticastMessagingGroupAdditions : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.MessagingGroups", "MulticastMessagingGroupNumber", c => c.String());
            // Unlike the string column above, this one is non-nullable, so existing group rows
            // need a value when it is added.
            AddColumn("Platform.MessagingGroups", "NeedToCheckMulticastStatus", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.MessagingGroups", "NeedToCheckMulticastStatus");
            DropColumn("Platform.MessagingGroups", "MulticastMessagingGroupNumber");
        }
    }
}
