/*
 * Adds a nullable string column DomainContainer to Platform.ActiveDirectories. Down drops the
 * column and discards its stored values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddDomainContainerToActiveDirectoryTable : DbMigration
    {
        public override void Up()
        {
            // No length is given, so the column is unbounded and existing rows hold null.
            AddColumn("Platform.ActiveDirectories", "DomainContainer", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.ActiveDirectories", "DomainContainer");
        }
    }
}
