namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveModuleSycnhronizationResult : DbMigration
    {
        public override void Up()
        {
            // Stored results are discarded; Down re-adds an empty nullable text column.
            DropColumn("Platform.ModuleSynchronizations", "Result");
        }
        
        public override void Down()
        {
            AddColumn("Platform.ModuleSynchronizations", "Result", c => c.String());
        }
    }
}
