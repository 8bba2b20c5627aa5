using System.Data.Entity;
using Ascom.Unite.Services.Data.Migrations;

namespace Ascom.Unite.Services.Data
{
    /// <summary>
    /// Brings the database to the latest migration (Migrations.Configuration) when the first
    /// Context of the process is used, with the connection of that Context.
    /// </summary>
    internal sealed class ContextInitializer : MigrateDatabaseToLatestVersion<Context, Configuration>
    {
        public ContextInitializer() : base(true)
        {
        }
    }
}
