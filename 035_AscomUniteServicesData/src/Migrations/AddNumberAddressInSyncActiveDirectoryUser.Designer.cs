namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed partial class AddNumberAddressInSyncActiveDirectoryUser : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddNumberAddressInSyncActiveDirectoryUser));

        string IMigrationMetadata.Id
        {
            get { return "201408141253550_AddNumberAddressInSyncActiveDirectoryUser"; }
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
