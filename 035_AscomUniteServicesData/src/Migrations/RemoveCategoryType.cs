/*
 * Drops the Type column from Platform.Categories, and Down adds it back as a nullable string
 * column.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RemoveCategoryType : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveCategoryType));

        string IMigrationMetadata.Id
        {
            get { return "201303011519324_RemoveCategoryType"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // Dropping the column discards every stored Type value, and nothing copies them
            // elsewhere first.
            this.DropColumn("Platform.Categories", "Type");
        }
        
        public override void Down()
        {
            // Every existing row gets null for Type, since the earlier values cannot be recovered.
            this.AddColumn("Platform.Categories", "Type", c => c.String());
        }
    }
}
