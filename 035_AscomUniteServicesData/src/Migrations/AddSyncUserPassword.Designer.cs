namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class AddSyncUserPassword : IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "201403241400345_AddSyncUserPassword"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddSyncUserPassword));
    }
}
