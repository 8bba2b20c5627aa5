/*
 * Entity Framework migration that adds two tables in the Platform schema: synchronous sequential
 * messaging groups, each owned by a module, and their members, each owned by a group. Up creates
 * the group table first so the member table's foreign key has a target. Down reverses this by
 * removing indexes and foreign keys, then the member table, then the group table. Deleting a
 * module cascades to its groups, and deleting a group cascades to its members.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSyncSequentialMessagingGroup : DbMigration
    {
        public override void Up()
        {
            // Module_Id is non-nullable, so each group row must point at a Platform.Modules row.
            // GroupReliablyCheckUnreadMessages is the only required flag, and all text columns may
            // be null.
            CreateTable(
                "Platform.SyncSequentialMessagingGroups",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        GroupName = c.String(),
                        MessageEnvelopeSenderIdentifier = c.String(),
                        MessageEnvelopeSerializedApplicationProperties = c.String(),
                        GroupReliablyCheckUnreadMessages = c.Boolean(nullable: false),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id, cascadeDelete: true)
                .Index(t => t.Module_Id);
            
            // Each member stores a descriptor identifier and type as nullable strings and must
            // belong to one group.
            CreateTable(
                "Platform.SyncSequentialMessagingGroupMembers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        UnitComponentDescriptorSerializedIdentifier = c.String(),
                        UnitComponentDescriptorType = c.String(),
                        SyncSequentialMessagingGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.SyncSequentialMessagingGroups", t => t.SyncSequentialMessagingGroup_Id, cascadeDelete: true)
                .Index(t => t.SyncSequentialMessagingGroup_Id);
            
        }
        
        public override void Down()
        {
            // Indexes and foreign keys are dropped first so that no table is removed while a
            // constraint still ties it to another table.
            DropIndex("Platform.SyncSequentialMessagingGroupMembers", new[] { "SyncSequentialMessagingGroup_Id" });
            DropIndex("Platform.SyncSequentialMessagingGroups", new[] { "Module_Id" });
            DropForeignKey("Platform.SyncSequentialMessagingGroupMembers", "SyncSequentialMessagingGroup_Id", "Platform.SyncSequentialMessagingGroups");
            DropForeignKey("Platform.SyncSequentialMessagingGroups", "Module_Id", "Platform.Modules");
            // The member table goes before the group table it references.
            DropTable("Platform.SyncSequentialMessagingGroupMembers");
            DropTable("Platform.SyncSequentialMessagingGroups");
        }
    }
}
