/*
 * Entity Framework migration that adds two tables in the Platform schema: synchronous multicast
 * messaging groups, each owned by a module, and their members, each owned by a group. Up creates
 * the group table before the member table because the member table's foreign key refers to it.
 * Down undoes the same steps in reverse order. Removing a module cascades to its groups, and
 * removing a group cascades to its members.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SyncMulticastMessagingGroupsAndSyncMulticastMessagingGroupMembers : DbMigration
    {
        public override void Up()
        {
            // The recipient identifiers and roles are held as single nullable text columns next to
            // the envelope sender and properties. The only required column besides the key is
            // Module_Id, which is indexed for lookups by module.
            CreateTable(
                "Platform.SyncMulticastMessagingGroups",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        GroupName = c.String(),
                        GroupRecipientIdentifiers = c.String(),
                        GroupRecipientSerializedRoles = c.String(),
                        MessageEnvelopeSenderIdentifier = c.String(),
                        MessageEnvelopeSerializedApplicationProperties = c.String(),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id, cascadeDelete: true)
                .Index(t => t.Module_Id);
            
            // Members keep a Type string and free-form SerializedData, and each row needs a group
            // id.
            CreateTable(
                "Platform.SyncMulticastMessagingGroupMembers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Type = c.String(),
                        SerializedData = c.String(),
                        SyncMulticastMessagingGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.SyncMulticastMessagingGroups", t => t.SyncMulticastMessagingGroup_Id, cascadeDelete: true)
                .Index(t => t.SyncMulticastMessagingGroup_Id);
            
        }
        
        public override void Down()
        {
            // Indexes and foreign keys go before tables, so each table is free of constraints when
            // it is dropped.
            DropIndex("Platform.SyncMulticastMessagingGroupMembers", new[] { "SyncMulticastMessagingGroup_Id" });
            DropIndex("Platform.SyncMulticastMessagingGroups", new[] { "Module_Id" });
            DropForeignKey("Platform.SyncMulticastMessagingGroupMembers", "SyncMulticastMessagingGroup_Id", "Platform.SyncMulticastMessagingGroups");
            DropForeignKey("Platform.SyncMulticastMessagingGroups", "Module_Id", "Platform.Modules");
            // The members table is dropped before the groups table it references.
            DropTable("Platform.SyncMulticastMessagingGroupMembers");
            DropTable("Platform.SyncMulticastMessagingGroups");
        }
    }
}
