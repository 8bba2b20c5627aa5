/*
 * Schema migration that creates a site-scoped competence title table and lets each user optionally
 * reference one title. Up builds the table, with its site foreign key and index, before adding the
 * user column that points at it. Down undoes this in reverse, so no constraint is left pointing at
 * a dropped table or column.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed class CompetenceTitle : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(CompetenceTitle));

        string IMigrationMetadata.Id => "201401151256265_CompetenceTitle";

        string IMigrationMetadata.Source => null;

        string IMigrationMetadata.Target => Resources.GetString("Target");
        
        public override void Up()
        {
            CreateTable(
                "Platform.CompetenceTitles",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(maxLength: 50),
                        Abbreviation = c.String(maxLength: 5),
                        Site_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Sites", t => t.Site_Id)
                .Index(t => t.Site_Id);
            
            // Nullable, so existing and new users need no competence title.
            AddColumn("Platform.Users", "CompetenceTitle_Id", c => c.Int());
            AddForeignKey("Platform.Users", "CompetenceTitle_Id", "Platform.CompetenceTitles", "Id");
            CreateIndex("Platform.Users", "CompetenceTitle_Id");
        }
        
        public override void Down()
        {
            DropIndex("Platform.CompetenceTitles", new[] { "Site_Id" });
            DropIndex("Platform.Users", new[] { "CompetenceTitle_Id" });
            DropForeignKey("Platform.CompetenceTitles", "Site_Id", "Platform.Sites");
            DropForeignKey("Platform.Users", "CompetenceTitle_Id", "Platform.CompetenceTitles");
            DropColumn("Platform.Users", "CompetenceTitle_Id");
            // The table is dropped last, after the foreign key from Users that references it is
            // gone.
            DropTable("Platform.CompetenceTitles");
        }
    }
}
