/*
 * Inherits all SQL generation from SqlServerMigrationGenerator unchanged, adding no members.
 */
using Ascom.Unite.UtilityLibrary.EntityFramework.Migration;

namespace Ascom.Unite.Services.Data.Migrations
{
    public class PlatformSqlServerMigrationGenerator : SqlServerMigrationGenerator
    {
    }
}
