/*
 * Defines a schema migration that adds a table of users synced from Active Directory and extends
 * the Active Directory group table. Up creates the users table, then a join table linking those
 * users to organizations, then adds status, count and default-reference columns to the groups
 * table. Down undoes the same changes in reverse, removing indexes and foreign keys before the
 * columns and tables they depend on.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.Data.Entity.Migrations;
   
   public sealed partial class AddActiveDirectorySyncTable : DbMigration
   {
      /// <summary>
      /// Steps run in dependency order: the users table must exist before the join table can
      /// declare a foreign key to it, and each new group column must exist before a foreign key or
      /// index is placed on it.
      /// </summary>
      public override void Up()
      {
         // Id is an identity key. The two optional references are nullable ints, so a user row can
         // have no device type or no competence title, and each gets its own index.
         this.CreateTable("Platform.SyncActiveDirectoryUsers",
                     c => new
                     {
                        Id = c.Int(nullable: false, identity: true),
                        AccountNameWindows = c.Int(nullable: false),
                        AccountName = c.String(),
                        UserName = c.String(),
                        DisplayName = c.String(),
                        Email = c.String(),
                        CardNumber = c.String(),
                        Comment = c.String(),
                        PinCode = c.String(),
                        AdditionalDescription = c.String(),
                        AccessMode = c.String(),
                        DeviceTypeWithCategory_Id = c.Int(),
                        CompetenceTitle_Id = c.Int(),
                     }).PrimaryKey(t => t.Id)
                     .ForeignKey("Platform.DeviceTypeWithCategories", t => t.DeviceTypeWithCategory_Id)
                     .ForeignKey("Platform.CompetenceTitles", t => t.CompetenceTitle_Id, cascadeDelete: false)
                     .Index(t => t.DeviceTypeWithCategory_Id)
                     .Index(t => t.CompetenceTitle_Id);


         // The primary key is the pair of ids, so a user can be linked to a given organization at
         // most once. Both foreign keys cascade, so deleting a sync user or an organization
         // removes its link rows.
         this.CreateTable("Platform.SyncActiveDirectoryUserOrganizations",
                     c => new
                     {
                        SyncActiveDirectoryUser_Id = c.Int(nullable: false),
                        Organization_Id = c.Int(nullable: false),
                     })
                     .PrimaryKey(t => new { t.SyncActiveDirectoryUser_Id, t.Organization_Id })
                     .ForeignKey("Platform.SyncActiveDirectoryUsers", t => t.SyncActiveDirectoryUser_Id, cascadeDelete: true)
                     .ForeignKey("Platform.Organizations", t => t.Organization_Id, cascadeDelete: true)
                     .Index(t => t.SyncActiveDirectoryUser_Id)
                     .Index(t => t.Organization_Id);

         // These columns are added to a table that may already hold rows. The non-nullable ints
         // need a value for those rows, while LastImport, ResultDescription and the three
         // default-reference ids are nullable and can stay empty.
         AddColumn("Platform.ActiveDirectoryGroups", "CallIdAttributeContainer", c => c.Int(nullable: false));
         AddColumn("Platform.ActiveDirectoryGroups", "State", c => c.Int(nullable: false));
         AddColumn("Platform.ActiveDirectoryGroups", "LastImport", c => c.DateTime());
         AddColumn("Platform.ActiveDirectoryGroups", "ResultDescription", c => c.String());
         AddColumn("Platform.ActiveDirectoryGroups", "TotalCount", c => c.Int(nullable: false));
         AddColumn("Platform.ActiveDirectoryGroups", "CurrentCount", c => c.Int(nullable: false));
         AddColumn("Platform.ActiveDirectoryGroups", "DefaultDeviceTypeCategory_Id", c => c.Int());
         AddColumn("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id", c => c.Int());
         AddColumn("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id", c => c.Int());
         // Each default reference points at the Id column of its target table. Because the columns
         // are nullable, a group can have no default device type, organization or competence
         // title.
         AddForeignKey("Platform.ActiveDirectoryGroups", "DefaultDeviceTypeCategory_Id", "Platform.DeviceTypeWithCategories", "Id");
         AddForeignKey("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id", "Platform.Organizations", "Id");
         AddForeignKey("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id", "Platform.CompetenceTitles", "Id");
         CreateIndex("Platform.ActiveDirectoryGroups", "DefaultDeviceTypeCategory_Id");
         CreateIndex("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id");
         CreateIndex("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id");
      }
      
      /// <summary>
      /// Down assumes that Up has fully run, since it drops every object that Up creates.
      /// </summary>
      public override void Down()
      {
         // Indexes go first because a column cannot be dropped while an index still covers it.
         DropIndex("Platform.SyncActiveDirectoryUserOrganizations", new[] { "Organization_Id" });
         DropIndex("Platform.SyncActiveDirectoryUserOrganizations", new[] { "SyncActiveDirectoryUser_Id" });
         DropIndex("Platform.ActiveDirectoryGroups", new[] { "DefaultCompetenceTitle_Id" });
         DropIndex("Platform.ActiveDirectoryGroups", new[] { "DefaultOrganization_Id" });
         DropIndex("Platform.ActiveDirectoryGroups", new[] { "DefaultDeviceTypeCategory_Id" });
         DropIndex("Platform.SyncActiveDirectoryUsers", new[] { "CompetenceTitle_Id" });
         DropIndex("Platform.SyncActiveDirectoryUsers", new[] { "DeviceTypeWithCategory_Id" });
         // Foreign keys are removed before their columns and tables. Otherwise the columns could
         // not be dropped, and the users table could not be dropped while the link table still
         // refers to it.
         DropForeignKey("Platform.SyncActiveDirectoryUserOrganizations", "Organization_Id", "Platform.Organizations");
         DropForeignKey("Platform.SyncActiveDirectoryUserOrganizations", "SyncActiveDirectoryUser_Id", "Platform.SyncActiveDirectoryUsers");
         DropForeignKey("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id", "Platform.CompetenceTitles");
         DropForeignKey("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id", "Platform.Organizations");
         DropForeignKey("Platform.ActiveDirectoryGroups", "DefaultDeviceTypeCategory_Id", "Platform.DeviceTypeWithCategories");
         DropForeignKey("Platform.SyncActiveDirectoryUsers", "CompetenceTitle_Id", "Platform.CompetenceTitles");
         DropForeignKey("Platform.SyncActiveDirectoryUsers", "DeviceTypeWithCategory_Id", "Platform.DeviceTypeWithCategories");
         DropColumn("Platform.ActiveDirectoryGroups", "DefaultCompetenceTitle_Id");
         DropColumn("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id");
         DropColumn("Platform.ActiveDirectoryGroups", "DefaultDeviceTypeCategory_Id");
         DropColumn("Platform.ActiveDirectoryGroups", "CurrentCount");
         DropColumn("Platform.ActiveDirectoryGroups", "TotalCount");
         DropColumn("Platform.ActiveDirectoryGroups", "ResultDescription");
         DropColumn("Platform.ActiveDirectoryGroups", "LastImport");
         DropColumn("Platform.ActiveDirectoryGroups", "State");
         DropColumn("Platform.ActiveDirectoryGroups", "CallIdAttributeContainer");
         // The join table is dropped before the users table it refers to, the reverse of the order
         // in which Up created them.
         DropTable("Platform.SyncActiveDirectoryUserOrganizations");
         DropTable("Platform.SyncActiveDirectoryUsers");
      }
   }
}
