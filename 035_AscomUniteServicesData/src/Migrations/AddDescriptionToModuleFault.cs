/*
 * Adds an optional free-text description column to module faults, and drops it on rollback.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddDescriptionToModuleFault : DbMigration
    {
        public override void Up()
        {
            // The column is unbounded and nullable, so existing faults are left with a null
            // description.
            AddColumn("Platform.ModuleFaults", "Description", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.ModuleFaults", "Description");
        }
    }
}
