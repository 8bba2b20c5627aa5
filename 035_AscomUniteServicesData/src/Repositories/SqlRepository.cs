/*
 * Runs raw SQL commands against the database, opening a new Context on the stored connection
 * string for each call and disposing it afterward.
 */
using System.Configuration;

namespace Ascom.Unite.Services.Data.Repositories {
  internal class SqlRepository : Repository {

    /// <summary>
    /// Reads the "Context" entry from the application configuration.
    /// </summary>
    internal SqlRepository()
      : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString) { }
    internal SqlRepository(string connectionString)
      : base(connectionString) { }

    internal void ExecuteSql(string sql) {
      using (var context = new Context(this.connectionString)) {
        context.Database.ExecuteSqlCommand(sql);
      }
    }

    /// <summary>
    /// Parameters fill placeholders in the SQL text.
    /// </summary>
    internal void ExecuteSql(string sql, object[] parameters) {
      using (var context = new Context(this.connectionString)) {
        context.Database.ExecuteSqlCommand(sql, parameters);
      }
    }

  }
}
