/*
 * Entity Framework migration that rebuilds Platform.Applications around a Guid key, adds the
 * ApplicationSettings and DataLinks tables that point at it, drops the subscription and
 * active-assignment tables, and renames foreign-key columns in three EventView settings tables.
 * The other half of this partial class supplies the migration Id and target model. Up must run in
 * its written order: constraints on the old Applications table are removed first, then the new
 * tables are built, then Applications is dropped and recreated, and only after that are foreign
 * keys to it attached. Down is empty.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Upgradeto20 : DbMigration
    {
        public override void Up()
        {
            // The link from SubscribeNotifications to SubscribeTopics is removed here. Both tables
            // are dropped further down, notifications before topics.
            DropForeignKey("Platform.SubscribeNotifications", "SubscribeTopic_Id", "Platform.SubscribeTopics");
            DropIndex("Platform.SubscribeNotifications", new[] { "SubscribeTopic_Id" });
            // Constraints that reference Platform.Applications, and its primary key, are removed
            // before that table is dropped and recreated below.
            DropForeignKey("dbo.ApplicationSettings", "ApplicationIdentifier", "Platform.Applications");
            DropForeignKey("Platform.DataLinks", "Application_ApplicationIdentifier", "Platform.Applications");
            DropPrimaryKey("Platform.Applications");
            // ApplicationSettings is created while the old Applications table still exists; its
            // foreign key to Platform.Applications is added once that table has been recreated.
            CreateTable(
                "dbo.ApplicationSettings",
                c => new
                    {
                        ApplicationIdentifier = c.Guid(nullable: false),
                        SettingKey = c.String(nullable: false, maxLength: 255),
                        IsRoaming = c.Boolean(nullable: false),
                        UserId = c.Int(),
                        LastUpdate = c.DateTime(),
                        TimeOut = c.Time(precision: 7),
                        SettingValue = c.String(maxLength: 4000),
                        XmlSettingValue = c.String(storeType: "xml"),
                    })
                .PrimaryKey(t => new { t.ApplicationIdentifier, t.SettingKey })
                .Index(t => t.ApplicationIdentifier);
            
            // Application_ApplicationIdentifier gets only an index here, because its foreign key
            // can be added only once Applications is recreated. The other seven links use cascade
            // delete, so deleting, for example, a user also deletes that user's data links.
            // Application_Id has no key or index.
            CreateTable(
                "Platform.DataLinks",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, storeType: "rowversion"),
                        Name = c.String(nullable: false, maxLength: 255),
                        Key = c.String(nullable: false),
                        Application_Id = c.Int(nullable: false),
                        Application_ApplicationIdentifier = c.Guid(nullable: false),
                        AssignmentArea_Id = c.Int(nullable: false),
                        DeviceAddress_Id = c.Int(nullable: false),
                        EventKind_Id = c.Int(nullable: false),
                        Location_Id = c.Int(nullable: false),
                        MessagingGroup_Id = c.Int(nullable: false),
                        Organization_Id = c.Int(nullable: false),
                        User_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.AssignmentAreas", t => t.AssignmentArea_Id, cascadeDelete: true)
                .ForeignKey("Platform.DeviceAddresses", t => t.DeviceAddress_Id, cascadeDelete: true)
                .ForeignKey("StaffAllocation.EventKinds", t => t.EventKind_Id, cascadeDelete: true)
                .ForeignKey("Platform.Locations", t => t.Location_Id, cascadeDelete: true)
                .ForeignKey("Platform.MessagingGroups", t => t.MessagingGroup_Id, cascadeDelete: true)
                .ForeignKey("Platform.Organizations", t => t.Organization_Id, cascadeDelete: true)
                .ForeignKey("Platform.Users", t => t.User_Id, cascadeDelete: true)
                .Index(t => t.Application_ApplicationIdentifier)
                .Index(t => t.AssignmentArea_Id)
                .Index(t => t.DeviceAddress_Id)
                .Index(t => t.EventKind_Id)
                .Index(t => t.Location_Id)
                .Index(t => t.MessagingGroup_Id)
                .Index(t => t.Organization_Id)
                .Index(t => t.User_Id);
            
            // The old rows of Platform.Applications are not copied, so the recreated table starts
            // empty.
            DropTable("Platform.Applications");
            CreateTable(
                "Platform.Applications",
                c => new
                    {
                        ApplicationIdentifier = c.Guid(nullable: false),
                        ApplicationName = c.String(nullable: false),
                        Description = c.String(nullable: false),
                        Version = c.String(nullable: false),
                        SortIndex = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.ApplicationIdentifier);
            // No cascadeDelete argument is passed, so it stays off. An application that still has
            // settings or data links cannot be deleted until they are removed.
            AddForeignKey("dbo.ApplicationSettings", "ApplicationIdentifier", "Platform.Applications", "ApplicationIdentifier");
            AddForeignKey("Platform.DataLinks", "Application_ApplicationIdentifier", "Platform.Applications", "ApplicationIdentifier");
            
            // IsActive can be added as non-null without a default value only because Applications
            // was recreated empty just above.
            AddColumn("Platform.Applications", "DataLinkPluginFolder", c => c.String());
            AddColumn("Platform.Applications", "IsActive", c => c.Boolean(nullable: false));
            AddColumn("Platform.Applications", "WarmUpRelativeUrlList", c => c.String());
            // Dropping this column and the four tables below discards their data. None of it is
            // moved elsewhere.
            DropColumn("SourceTopology.SourceLocations", "Kind");
            DropTable("Platform.SubscribeNotifications");
            DropTable("Platform.SubscribeTopics");
            DropTable("Platform.SubscribeTopicCallbacks");
            DropTable("StaffAllocation.ActiveAssignments");
            
            // The foreign key and index on each old column are dropped before the rename. Up does
            // not add any back under the new names.
            DropForeignKey("EventView.EventViewClientSettingsEventKinds", "EventKind_Id", "StaffAllocation.EventKinds");
            DropForeignKey("EventView.EventViewClientSettingsLocations", "Location_Id", "Platform.Locations");
            DropForeignKey("EventView.EventViewClientSettingsOrganizations", "Organization_Id", "Platform.Organizations");
            DropIndex("EventView.EventViewClientSettingsEventKinds", new[] { "EventKind_Id" });
            DropIndex("EventView.EventViewClientSettingsLocations", new[] { "Location_Id" });
            DropIndex("EventView.EventViewClientSettingsOrganizations", new[] { "Organization_Id" });
            RenameColumn("EventView.EventViewClientSettingsEventKinds", "EventKind_Id", "EventKindId");
            RenameColumn("EventView.EventViewClientSettingsLocations", "Location_Id", "LocationId");
            RenameColumn("EventView.EventViewClientSettingsOrganizations", "Organization_Id", "OrganizationId");
        }
        
        /// <summary>
        /// With no steps here, rolling back past this migration leaves the schema as Up left it.
        /// </summary>
        public override void Down()
        {
        }
    }
}
