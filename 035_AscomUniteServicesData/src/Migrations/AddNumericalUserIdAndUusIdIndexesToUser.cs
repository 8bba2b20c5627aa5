/*
 * Adds two non-unique indexes on the Users table, one on NumericalUserId and one on UusId; Down
 * removes both by name.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddNumericalUserIdAndUusIdIndexesToUser : DbMigration
    {
        public override void Up()
        {
            // The explicit names are the ones Down uses to find and drop these indexes.
            CreateIndex("Platform.Users", "NumericalUserId", name: "IX_NumericalUserId");
            CreateIndex("Platform.Users", "UusId", name: "IX_UusId");
        }
        
        public override void Down()
        {
            DropIndex("Platform.Users", "IX_NumericalUserId");
            DropIndex("Platform.Users", "IX_UusId");
        }
    }
}
