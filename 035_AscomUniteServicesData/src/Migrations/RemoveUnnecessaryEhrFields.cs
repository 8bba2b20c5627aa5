/*
 * Removes the link from EHR elements to category templates and the TemplateId column from element
 * templates; rollback re-adds both.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveUnnecessaryEhrFields : DbMigration
    {
        public override void Up()
        {
            // The foreign key and its index must be dropped before the column they depend on.
            this.DropForeignKey("EhrManagement.EhrElements", "EhrCategoryTemplate_Id", "EhrManagement.EhrCategoryTemplates");
            this.DropIndex("EhrManagement.EhrElements", new[] { "EhrCategoryTemplate_Id" });
            this.DropColumn("EhrManagement.EhrElements", "EhrCategoryTemplate_Id");
            this.DropColumn("EhrManagement.EhrElementTemplates", "TemplateId");
        }
        
        public override void Down()
        {
            // Rollback restores only the schema, with TemplateId non-nullable and
            // EhrCategoryTemplate_Id nullable; the values Up discarded are not brought back.
            this.AddColumn("EhrManagement.EhrElementTemplates", "TemplateId", c => c.Guid(nullable: false));
            this.AddColumn("EhrManagement.EhrElements", "EhrCategoryTemplate_Id", c => c.Guid());
            this.CreateIndex("EhrManagement.EhrElements", "EhrCategoryTemplate_Id");
            this.AddForeignKey("EhrManagement.EhrElements", "EhrCategoryTemplate_Id", "EhrManagement.EhrCategoryTemplates", "Id");
        }
    }
}
