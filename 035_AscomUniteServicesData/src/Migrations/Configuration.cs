/*
 * Configures migrations for Context: schema changes apply only through explicit migrations, each
 * command may run up to ten minutes, and SQL Server scripts come from
 * PlatformSqlServerMigrationGenerator.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Design;

    internal sealed class Configuration : DbMigrationsConfiguration<Context>
    {
        public Configuration()
        {
            this.AutomaticMigrationsEnabled = false;
            this.CommandTimeout = 600;
            //register the custom SQL generator
            SetSqlGenerator("System.Data.SqlClient", new PlatformSqlServerMigrationGenerator());
        }

        /// <summary>
        /// Empty, so an update seeds no data.
        /// </summary>
        protected override void Seed(Context context)
        {
        }
    }
}
