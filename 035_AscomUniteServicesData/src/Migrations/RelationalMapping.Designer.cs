namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class RelationalMapping : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RelationalMapping));
        
        string IMigrationMetadata.Id
        {
            get { return "201309201641048_RelationalMapping"; }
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
