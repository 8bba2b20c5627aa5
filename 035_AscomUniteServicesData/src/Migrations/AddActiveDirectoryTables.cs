/*
 * Adds two tables to the Platform schema: ActiveDirectories, which can point to a row in
 * Platform.Sites, and ActiveDirectoryGroups, which can point to an ActiveDirectories row. Up must
 * create ActiveDirectories first because the groups table's foreign key refers to it. Down undoes
 * this in reverse dependency order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddActiveDirectoryTables : DbMigration
    {
        public override void Up()
        {
            // Site_Id is nullable, so a directory can exist without a site. RowVersion is a
            // server-maintained rowversion that Entity Framework uses as a concurrency token.
            CreateTable(
                "Platform.ActiveDirectories",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Domain = c.String(),
                        DomainController = c.String(),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Sites", t => t.Site_Id)
                .Index(t => t.Site_Id);
            
            // ActiveDirectory_Id is nullable and gets no cascade delete, so a group can exist
            // without a directory.
            CreateTable(
                "Platform.ActiveDirectoryGroups",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Group = c.String(),
                        ActiveDirectory_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.ActiveDirectories", t => t.ActiveDirectory_Id)
                .Index(t => t.ActiveDirectory_Id);
            
        }
        
        public override void Down()
        {
            // Indexes and foreign keys are removed before the tables they belong to.
            DropIndex("Platform.ActiveDirectoryGroups", new[] { "ActiveDirectory_Id" });
            DropIndex("Platform.ActiveDirectories", new[] { "Site_Id" });
            DropForeignKey("Platform.ActiveDirectoryGroups", "ActiveDirectory_Id", "Platform.ActiveDirectories");
            DropForeignKey("Platform.ActiveDirectories", "Site_Id", "Platform.Sites");
            // ActiveDirectoryGroups is dropped first because its key still references
            // ActiveDirectories.
            DropTable("Platform.ActiveDirectoryGroups");
            DropTable("Platform.ActiveDirectories");
        }
    }
}
