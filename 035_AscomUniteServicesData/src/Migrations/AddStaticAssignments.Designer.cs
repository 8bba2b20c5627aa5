namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed partial class AddStaticAssignments : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddStaticAssignments));

        string IMigrationMetadata.Id
        {
            get { return "201312111441202_AddStaticAssignments"; }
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
