namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class AddedStatusAndLstImportInSyncActiveDirectoryUserTable : IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "201403240843430_AddedStatusAndLstImportInSyncActiveDirectoryUserTable"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddedStatusAndLstImportInSyncActiveDirectoryUserTable));
    }
}
