namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ReAddLicenseSignatureVersion : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ReAddLicenseSignatureVersion));
        
        string IMigrationMetadata.Id
        {
            get { return "201309131250474_ReAddLicenseSignatureVersion"; }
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
