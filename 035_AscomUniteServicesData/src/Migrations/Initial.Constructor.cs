/*
 * Gives the Entity Framework migration Initial a public parameterless constructor that runs no
 * code.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        public Initial()
        {
        }
    }
}
