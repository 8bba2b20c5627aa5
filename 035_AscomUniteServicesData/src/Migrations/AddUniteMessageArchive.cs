/*
 * Schema migration that adds an archive table for unite messages and links existing unite messages
 * to a site. Up creates the archive table with an identity key, two optional references to
 * Platform.Users and one to Platform.Sites, each indexed, then adds a delete flag and an optional
 * site reference to Platform.UniteMessages. Down undoes all of this, removing indexes and foreign
 * keys before the columns and table they sit on. The other half of the partial class reports the
 * migration id and the stored target model through IMigrationMetadata.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddUniteMessageArchive : DbMigration
    {
        /// <summary>
        /// Applied when upgrading. The archive table's structure must exist before any of its
        /// constraints or indexes are declared, which the fluent chain on CreateTable handles in
        /// one step.
        /// </summary>
        public override void Up()
        {
            // RecipientUser_Id, SenderUser_Id and Site_Id are nullable ints, so an archive row may
            // exist without a sender, recipient or site.
            CreateTable(
                "Platform.UniteMessageArchiveItems",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastModifyDateTime = c.DateTime(nullable: false),
                        CreateDateTime = c.DateTime(nullable: false),
                        DeltaJsonData = c.String(),
                        Target = c.Int(nullable: false),
                        MessageStatus = c.Int(nullable: false),
                        AccessType = c.String(maxLength: 300),
                        Message = c.String(maxLength: 100),
                        WhenSend = c.String(),
                        RuleName = c.String(maxLength: 100),
                        VariableName = c.String(maxLength: 100),
                        Description = c.String(maxLength: 64),
                        BLOBJsonPath = c.String(maxLength: 300),
                        ModelName = c.String(maxLength: 100),
                        CollectImageFileRelativePath = c.String(),
                        SenderName = c.String(maxLength: 100),
                        RecipientName = c.String(maxLength: 100),
                        DeviceId = c.String(maxLength: 64),
                        DeviceAddress = c.String(maxLength: 300),
                        CopyMessageStatus = c.Int(nullable: false),
                        UniteSignalR = c.Int(nullable: false),
                        FileConflictStatus = c.String(),
                        AppState = c.Int(nullable: false),
                        ArchiveDateTime = c.DateTime(nullable: false),
                        FileStatus = c.Int(nullable: false),
                        RetryCount = c.Int(nullable: false),
                        ErrorMessage = c.String(),
                        Priority = c.Int(nullable: false),
                        RecipientUser_Id = c.Int(),
                        SenderUser_Id = c.Int(),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Users", t => t.RecipientUser_Id)
                .ForeignKey("Platform.Users", t => t.SenderUser_Id)
                .ForeignKey("Platform.Sites", t => t.Site_Id)
                .Index(t => t.RecipientUser_Id)
                .Index(t => t.SenderUser_Id)
                .Index(t => t.Site_Id);
            
            // Existing UniteMessages rows also need a value in this non-nullable column.
            AddColumn("Platform.UniteMessages", "IsDeleteMessage", c => c.Boolean(nullable: false));
            // Nullable, so existing rows get null and still satisfy the foreign key added next.
            AddColumn("Platform.UniteMessages", "Site_Id", c => c.Int());
            AddForeignKey("Platform.UniteMessages", "Site_Id", "Platform.Sites", "Id");
            CreateIndex("Platform.UniteMessages", "Site_Id");
        }
        
        /// <summary>
        /// Applied when downgrading. It must leave the schema exactly as it was before Up ran.
        /// </summary>
        public override void Down()
        {
            DropIndex("Platform.UniteMessageArchiveItems", new[] { "Site_Id" });
            DropIndex("Platform.UniteMessageArchiveItems", new[] { "SenderUser_Id" });
            DropIndex("Platform.UniteMessageArchiveItems", new[] { "RecipientUser_Id" });
            DropIndex("Platform.UniteMessages", new[] { "Site_Id" });
            // Foreign keys are dropped before their columns and table, since a referenced column
            // cannot be removed while a constraint still uses it.
            DropForeignKey("Platform.UniteMessageArchiveItems", "Site_Id", "Platform.Sites");
            DropForeignKey("Platform.UniteMessageArchiveItems", "SenderUser_Id", "Platform.Users");
            DropForeignKey("Platform.UniteMessageArchiveItems", "RecipientUser_Id", "Platform.Users");
            DropForeignKey("Platform.UniteMessages", "Site_Id", "Platform.Sites");
            DropColumn("Platform.UniteMessages", "Site_Id");
            DropColumn("Platform.UniteMessages", "IsDeleteMessage");
            // Dropped last, after every index and constraint on it is gone.
            DropTable("Platform.UniteMessageArchiveItems");
        }
    }
}
