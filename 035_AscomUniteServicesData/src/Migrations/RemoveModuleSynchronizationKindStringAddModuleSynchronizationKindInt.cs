/*
 * Replaces the string Kind column of Platform.ModuleSynchronizations with an integer column.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveModuleSynchronizationKindStringAddModuleSynchronizationKindInt : DbMigration
    {
        public override void Up()
        {
            // Because the column is dropped before it is added, existing Kind values are discarded
            // rather than converted, and Down loses the integer values the same way.
            DropColumn("Platform.ModuleSynchronizations", "Kind");
            AddColumn("Platform.ModuleSynchronizations", "Kind", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.ModuleSynchronizations", "Kind");
            AddColumn("Platform.ModuleSynchronizations", "Kind", c => c.String());
        }
    }
}
