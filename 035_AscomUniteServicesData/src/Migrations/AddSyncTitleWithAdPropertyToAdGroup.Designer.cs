namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed partial class AddSyncTitleWithAdPropertyToAdGroup : IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "201405051216274_AddSyncTitleWithAdPropertyToAdGroup"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddSyncTitleWithAdPropertyToAdGroup));
    }
}
