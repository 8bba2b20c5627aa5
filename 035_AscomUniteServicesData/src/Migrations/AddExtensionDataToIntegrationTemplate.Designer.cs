using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class AddExtensionDataToIntegrationTemplate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddExtensionDataToIntegrationTemplate));
        
        string IMigrationMetadata.Id
        {
            get { return "202008031855302_AddExtensionDataToIntegrationTemplate"; }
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
