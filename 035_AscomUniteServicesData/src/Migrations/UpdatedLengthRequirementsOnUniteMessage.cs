/*
 * Widens Title on both live and archived messages from 300 to 1000 characters, and narrows it back
 * to 300 on rollback.
 */
namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedLengthRequirementsOnUniteMessage : DbMigration {
        public override void Up() {
            AlterColumn("Platform.UniteMessageArchiveItems", "Title", c => c.String(maxLength: 1000));
            AlterColumn("Platform.UniteMessages", "Title", c => c.String(maxLength: 1000));
        }
        
        public override void Down() {
            // Narrowing back to 300 relies on no stored title being longer than 300 characters.
            AlterColumn("Platform.UniteMessages", "Title", c => c.String(maxLength: 300));
            AlterColumn("Platform.UniteMessageArchiveItems", "Title", c => c.String(maxLength: 300));
        }
    }
}
