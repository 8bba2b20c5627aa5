namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed partial class AddTemplateRevisionToIntegrations : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTemplateRevisionToIntegrations));

        string IMigrationMetadata.Id
        {
            get { return "201408211518038_AddTemplateRevisionToIntegrations"; }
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
