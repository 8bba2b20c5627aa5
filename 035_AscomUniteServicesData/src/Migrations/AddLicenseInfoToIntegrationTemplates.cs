namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddLicenseInfoToIntegrationTemplates : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddLicenseInfoToIntegrationTemplates));
        
        public override void Up()
        {
            this.AddColumn("StaffAllocation.IntegrationTemplates", "LicenseInfo", c => c.String());
        }
        
        public override void Down()
        {
            this.DropColumn("StaffAllocation.IntegrationTemplates", "LicenseInfo");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201902111804403_AddLicenseInfoToIntegrationTemplates"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
