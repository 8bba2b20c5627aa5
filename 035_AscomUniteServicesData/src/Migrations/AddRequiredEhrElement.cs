/*
 * Adds a non-nullable Required flag to both EHR elements and EHR element templates, and drops both
 * columns again on rollback.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddRequiredEhrElement : DbMigration
    {
        public override void Up()
        {
            this.AddColumn("EhrManagement.EhrElements", "Required", c => c.Boolean(nullable: false));
            this.AddColumn("EhrManagement.EhrElementTemplates", "Required", c => c.Boolean(nullable: false));
        }
        
        /// <summary>
        /// The two columns are independent of each other, so the drop order carries no dependency.
        /// </summary>
        public override void Down()
        {
            this.DropColumn("EhrManagement.EhrElementTemplates", "Required");
            this.DropColumn("EhrManagement.EhrElements", "Required");
        }
    }
}
