/*
 * Switches the link from application settings to messaging groups to cascade on delete, so
 * removing a messaging group also removes the application settings rows that point to it; Down
 * restores the plain link.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddCascadeDeleteOnApplicationSettingsToMessagingGroups : DbMigration
    {
        public override void Up()
        {
            // The delete rule is part of the foreign key constraint, so the existing constraint is
            // dropped before it is created again.
            DropForeignKey("Platform.ApplicationSettings", "MessagingGroup_Id", "Platform.MessagingGroups");
            AddForeignKey("Platform.ApplicationSettings", "MessagingGroup_Id", "Platform.MessagingGroups", "Id", cascadeDelete: true);
        }
        
        /// <summary>
        /// Re-creates the key without cascadeDelete, so deleting a referenced messaging group is
        /// again blocked by the constraint.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("Platform.ApplicationSettings", "MessagingGroup_Id", "Platform.MessagingGroups");
            AddForeignKey("Platform.ApplicationSettings", "MessagingGroup_Id", "Platform.MessagingGroups", "Id");
        }
    }
}
