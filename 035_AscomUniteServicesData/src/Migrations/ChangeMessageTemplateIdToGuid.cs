/*
 * Switches the MessageTemplates key from an int identity column to the Guid column
 * MessageTemplateId, renamed to Id, and retypes the DataLinks reference to match. Both directions
 * drop the DataLinks foreign key and index first, reshape the key columns in between, and rebuild
 * the index and foreign key last, because a referenced key cannot change while a constraint points
 * at it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeMessageTemplateIdToGuid : DbMigration
    {
        public override void Up()
        {
            DropForeignKey("Platform.DataLinks", "MessageTemplate_Id", "Platform.MessageTemplates");
            DropIndex("Platform.DataLinks", new[] { "MessageTemplate_Id" });
            DropIndex("Platform.MessageTemplates", new[] { "MessageTemplateId" });
            DropPrimaryKey("Platform.MessageTemplates");
            // The int Id column is removed before the rename so that the name Id is free for the
            // Guid column.
            DropColumn("Platform.MessageTemplates", "Id");
            RenameColumn(table: "Platform.MessageTemplates", name: "MessageTemplateId", newName: "Id");
            AlterColumn("Platform.MessageTemplates", "Id", c => c.Guid(nullable: false));
            // The link column is dropped and added again as a nullable Guid rather than altered,
            // so every DataLinks row starts without a template reference.
            DropColumn("Platform.DataLinks", "MessageTemplate_Id");
            AddColumn("Platform.DataLinks", "MessageTemplate_Id", c => c.Guid());
            AddPrimaryKey("Platform.MessageTemplates", "Id");
            CreateIndex("Platform.DataLinks", "MessageTemplate_Id");
            AddForeignKey("Platform.DataLinks", "MessageTemplate_Id", "Platform.MessageTemplates", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.DataLinks", "MessageTemplate_Id", "Platform.MessageTemplates");
            DropIndex("Platform.DataLinks", new[] { "MessageTemplate_Id" });
            DropPrimaryKey("Platform.MessageTemplates");
            RenameColumn(table: "Platform.MessageTemplates", name: "Id", newName: "MessageTemplateId");
            AlterColumn("Platform.MessageTemplates", "MessageTemplateId", c => c.Guid(nullable: false));
            // Adding a fresh identity column means templates receive newly generated int Ids in
            // Down rather than any former values.
            AddColumn("Platform.MessageTemplates", "Id", c => c.Int(nullable: false, identity: true));
            DropColumn("Platform.DataLinks", "MessageTemplate_Id");
            // As in Up, the link column is recreated empty, this time as a nullable int.
            AddColumn("Platform.DataLinks", "MessageTemplate_Id", c => c.Int());
            AddPrimaryKey("Platform.MessageTemplates", "Id");
            // Restores the unique index that keeps each Guid distinct while that column is not the
            // key.
            CreateIndex("Platform.MessageTemplates", "MessageTemplateId", unique: true);
            CreateIndex("Platform.DataLinks", "MessageTemplate_Id");
            AddForeignKey("Platform.DataLinks", "MessageTemplate_Id", "Platform.MessageTemplates", "Id");
        }
    }
}
