/*
 * Drops the index on SubscribeNotifications.SubscribeTopic_Id and recreates it in Down, leaving
 * the table and its data unchanged.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RemoveIndexSubscribeNotificationsSubscribeTopicId : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveIndexSubscribeNotificationsSubscribeTopicId));

        string IMigrationMetadata.Id
        {
            get { return "201303140809450_RemoveIndexSubscribeNotificationsSubscribeTopicId"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // EF derives the index name from the column names, so this finds the index only if it
            // was created under that default name.
            this.DropIndex("Platform.SubscribeNotifications", new[] { "SubscribeTopic_Id" });
        }
        
        public override void Down()
        {
            // Rebuilds the index as non-unique, the CreateIndex default, under the same derived
            // name.
            this.CreateIndex("Platform.SubscribeNotifications", "SubscribeTopic_Id");
        }
    }
}
