namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddNumericUserIdToAdSync : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddNumericUserIdToAdSync));
        
        string IMigrationMetadata.Id
        {
            get { return "202001141524193_AddNumericUserIdToAdSync"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("Platform.ActiveDirectoryGroups", "NumericalUserIdAttribute", c => c.String());
            AddColumn("Platform.SyncActiveDirectoryUsers", "NumericalUserId", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncActiveDirectoryUsers", "NumericalUserId");
            DropColumn("Platform.ActiveDirectoryGroups", "NumericalUserIdAttribute");
        }
    }
}
