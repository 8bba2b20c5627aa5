/*
 * Migration that switches the foreign keys from Platform.MessagingGroupUsers and
 * Platform.RelatedMessagingGroups to Platform.MessagingGroups over to cascade delete. After Up,
 * deleting a messaging group also deletes its rows in those two tables. Each step drops the
 * foreign keys and indexes on MessagingGroup_Id and builds them again. Down repeats the same steps
 * in reverse table order and recreates the keys without cascade.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddedMessageGroupCascadeDelete : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedMessageGroupCascadeDelete));

        string IMigrationMetadata.Id
        {
            get { return "201301141233301_AddedMessageGroupCascadeDelete"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // SQL Server cannot change a foreign key's delete rule in place, so both constraints
            // are dropped here and added again below with the new rule.
            DropForeignKey("Platform.MessagingGroupUsers", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropForeignKey("Platform.RelatedMessagingGroups", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropIndex("Platform.MessagingGroupUsers", new[] { "MessagingGroup_Id" });
            DropIndex("Platform.RelatedMessagingGroups", new[] { "MessagingGroup_Id" });
            // With cascadeDelete set, deleting a MessagingGroups row also removes every
            // referencing row in the two child tables.
            AddForeignKey("Platform.MessagingGroupUsers", "MessagingGroup_Id", "Platform.MessagingGroups", "Id", cascadeDelete: true);
            AddForeignKey("Platform.RelatedMessagingGroups", "MessagingGroup_Id", "Platform.MessagingGroups", "Id", cascadeDelete: true);
            // The indexes are rebuilt on the same MessagingGroup_Id columns, so lookups and joins
            // from the child tables keep an index.
            CreateIndex("Platform.MessagingGroupUsers", "MessagingGroup_Id");
            CreateIndex("Platform.RelatedMessagingGroups", "MessagingGroup_Id");
        }
        
        public override void Down()
        {
            DropIndex("Platform.RelatedMessagingGroups", new[] { "MessagingGroup_Id" });
            DropIndex("Platform.MessagingGroupUsers", new[] { "MessagingGroup_Id" });
            DropForeignKey("Platform.RelatedMessagingGroups", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropForeignKey("Platform.MessagingGroupUsers", "MessagingGroup_Id", "Platform.MessagingGroups");
            CreateIndex("Platform.RelatedMessagingGroups", "MessagingGroup_Id");
            CreateIndex("Platform.MessagingGroupUsers", "MessagingGroup_Id");
            // AddForeignKey without cascadeDelete creates a key with no cascade. Deleting a group
            // that still has user or related-group rows is then rejected again.
            AddForeignKey("Platform.RelatedMessagingGroups", "MessagingGroup_Id", "Platform.MessagingGroups", "Id");
            AddForeignKey("Platform.MessagingGroupUsers", "MessagingGroup_Id", "Platform.MessagingGroups", "Id");
        }
    }
}
