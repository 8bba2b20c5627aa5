/*
 * Creates a lookup table of organization custom kinds with a unique Name of up to 40 characters.
 * It links Platform.Organizations to that table through a nullable, indexed CustomKindId foreign
 * key and adds a new ExternalIdentifier column. Down undoes these steps in reverse.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class AddOrganizationCustomKind : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "Platform.OrganizationCustomKinds",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        TimeStamp = c.Binary(nullable: false, timestamp: true, storeType: "rowversion"),
                        Name = c.String(maxLength: 40),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Name, unique: true);
            
            // Both new columns are nullable, so existing organization rows need no default value.
            AddColumn("Platform.Organizations", "CustomKindId", c => c.Int());
            AddColumn("Platform.Organizations", "ExternalIdentifier", c => c.String());
            CreateIndex("Platform.Organizations", "CustomKindId");
            AddForeignKey("Platform.Organizations", "CustomKindId", "Platform.OrganizationCustomKinds", "Id");
        }

        public override void Down()
        {
            // The foreign key is dropped first, since the column and table it references cannot be
            // removed while it exists.
            DropForeignKey("Platform.Organizations", "CustomKindId", "Platform.OrganizationCustomKinds");
            DropIndex("Platform.OrganizationCustomKinds", new[] { "Name" });
            DropIndex("Platform.Organizations", new[] { "CustomKindId" });
            DropColumn("Platform.Organizations", "ExternalIdentifier");
            DropColumn("Platform.Organizations", "CustomKindId");
            DropTable("Platform.OrganizationCustomKinds");
        }
    }
}
