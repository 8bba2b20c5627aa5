/*
 * Links UniteMessages and UniteMessageRecipients to Platform.Users and adds two text columns to
 * the recipients table. Up first adds the nullable User_Id columns, then the foreign keys to
 * Users.Id, then an index on each key. Down removes these in the opposite order before it drops
 * the columns.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class AddedUserIdRecieverAndUnsHostToUniteMessageRecipients : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedUserIdRecieverAndUnsHostToUniteMessageRecipients));

        public override void Up()
        {
            // User_Id is nullable on both tables, so existing rows stay valid when the foreign key
            // is added, and a row may point to no user at all.
            this.AddColumn("Platform.UniteMessages", "User_Id", c => c.Int());
            // Recipient is capped at 300 characters, while UnsHost has no maximum length set.
            this.AddColumn("Platform.UniteMessageRecipients", "Recipient", c => c.String(maxLength: 300));
            this.AddColumn("Platform.UniteMessageRecipients", "UnsHost", c => c.String());
            this.AddColumn("Platform.UniteMessageRecipients", "User_Id", c => c.Int());
            this.AddForeignKey("Platform.UniteMessages", "User_Id", "Platform.Users", "Id");
            this.AddForeignKey("Platform.UniteMessageRecipients", "User_Id", "Platform.Users", "Id");
            this.CreateIndex("Platform.UniteMessages", "User_Id");
            this.CreateIndex("Platform.UniteMessageRecipients", "User_Id");
        }

        public override void Down()
        {
            // Indexes and foreign keys come off first because a column cannot be dropped while an
            // index or constraint still depends on it.
            this.DropIndex("Platform.UniteMessageRecipients", new[] { "User_Id" });
            this.DropIndex("Platform.UniteMessages", new[] { "User_Id" });
            this.DropForeignKey("Platform.UniteMessageRecipients", "User_Id", "Platform.Users");
            this.DropForeignKey("Platform.UniteMessages", "User_Id", "Platform.Users");
            this.DropColumn("Platform.UniteMessageRecipients", "User_Id");
            this.DropColumn("Platform.UniteMessageRecipients", "UnsHost");
            this.DropColumn("Platform.UniteMessageRecipients", "Recipient");
            this.DropColumn("Platform.UniteMessages", "User_Id");
        }

        string IMigrationMetadata.Id
        {
            get { return "201304180643426_AddedUserIdRecieverAndUnsHostToUniteMessageRecipients"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }
    }
}
