namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddNumericalUserId : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Users", "NumericalUserId", c => c.String(maxLength: 25));
        }
        
        public override void Down()
        {
            DropColumn("Platform.Users", "NumericalUserId");
        }
    }
}
