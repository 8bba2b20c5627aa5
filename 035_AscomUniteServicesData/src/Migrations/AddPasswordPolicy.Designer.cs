namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.CodeDom.Compiler;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddPasswordPolicy : DbMigration, IMigrationMetadata {
        
        public override void Up() {
            CreateTable(
                "Platform.PasswordPolicies",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        MinimumLength = c.Int(nullable: false),
                        RequireUppercase = c.Boolean(nullable: false),
                        RequireLowercase = c.Boolean(nullable: false),
                        RequireDigit = c.Boolean(nullable: false),
                        RequireSpecialCharacter = c.Boolean(nullable: false),
                        DisallowUserName = c.Boolean(nullable: false),
                        IsEnabled = c.Boolean(nullable: false),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Sites", t => t.Site_Id)
                .Index(t => t.Site_Id);
        }
        
        public override void Down() {
            DropForeignKey("Platform.PasswordPolicies", "Site_Id", "Platform.Sites");
            DropIndex("Platform.PasswordPolicies", new[] { "Site_Id" });
            DropTable("Platform.PasswordPolicies");
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddPasswordPolicy));
        
        string IMigrationMetadata.Id {
            get { return "201504090649073_AddPasswordPolicy"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
