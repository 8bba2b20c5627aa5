namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class SeedDefaultFileImportSettingsNumericalUserIdAndPin : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SeedDefaultFileImportSettingsNumericalUserIdAndPin));
        
        string IMigrationMetadata.Id
        {
            get { return "202001311600553_SeedDefaultFileImportSettingsNumericalUserIdAndPin"; }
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
            Sql(@"  UPDATE [Platform].[ActiveDirectories]
                    SET EnablePinSetting=1, EnableNumericalUserIdSetting=1
                    WHERE ActiveDirectorySourceKind=1");
        }
        
        public override void Down()
        {
        }
    }
}
