using System.CodeDom.Compiler;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
	[GeneratedCode("EntityFramework.Migrations", "5.0.0")]
	public sealed partial class UpdateStoredProceduresForTearDownIntegration : IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(UpdateStoredProceduresForTearDownIntegration));

		string IMigrationMetadata.Id
		{
			get { return "201301251522469_UpdateStoredProceduresForTearDownIntegration"; }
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
