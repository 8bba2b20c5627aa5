using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class VirtualEHRMerge : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(VirtualEHRMerge));
        
        string IMigrationMetadata.Id
        {
            get { return "202009301333435_VirtualEHRMerge"; }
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
