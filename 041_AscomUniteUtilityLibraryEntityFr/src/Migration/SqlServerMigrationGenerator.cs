/*
 * SQL Server migration generator that handles the library's two custom operations. It reads
 * embedded .sql scripts, splits them into batches and emits each batch as its own migration
 * statement. Other operation types that reach this overload produce no SQL here.
 */
using System;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Data.Entity.SqlServer;
using System.IO;
using System.Reflection;

namespace Ascom.Unite.UtilityLibrary.EntityFramework.Migration
{
    public class SqlServerMigrationGenerator : SqlServerMigrationSqlGenerator
    {
        protected override void Generate(MigrationOperation migrationOperation)
        {
            if (migrationOperation is CreateIndexIfNotExistsOperation migration)
            {
                // The index script comes from this library's own assembly. In every batch, the
                // tokens TableName and ColumnName are replaced by the operation's table and
                // column, so for table Orders and column CustomerId those names appear in place of
                // the tokens.
                this.ExecuteSqlFromBaseResourceAssembly("Ascom.Unite.UtilityLibrary.EntitiyFramework.Resources.CreateIndexIfNotExistsOperation.sql", "\r\nGO\r\n", (string s) =>
                {
                    s = s.Replace("TableName", migration.Table);
                    s = s.Replace("ColumnName", migration.Column);

                    return s;
                });
            }

            else if (migrationOperation is SqlMigrationOperation)
            {
                var operation = migrationOperation as SqlMigrationOperation;
                // Runs the script from the assembly recorded when the operation was added, without
                // any transformation.
                this.ExecuteSql(operation.ResourceAssembly, operation.SqlResourceName, "\r\nGO\r\n");
            }
        }

        protected void ExecuteSqlFromBaseResourceAssembly(
          string resourceFile,
          string batchSeparator,
          Func<string, string> transformSql = null)
        {
            var callingAssembly = Assembly.GetAssembly(typeof(SqlServerMigrationGenerator));
            this.ExecuteSql(callingAssembly, resourceFile, batchSeparator, transformSql);
        }

        protected void ExecuteSql(Assembly resourceAssembly,
          string resourceFile,
          string batchSeparator,
          Func<string, string> transformSql = null)
        {
            // A missing manifest resource throws an IOException naming the resource and the
            // assembly. The resource name must match exactly.
            using (var resourceStream = resourceAssembly.GetManifestResourceStream(resourceFile))
            {
                if (resourceStream == null)
                {
                    throw new IOException(string.Format("Unable to load embedded resource {0} in assembly {1}", resourceFile, resourceAssembly));
                }

                string script;
                using (var streamReader = new StreamReader(resourceStream))
                {
                    script = streamReader.ReadToEnd();
                }

                // The separator is a GO line between CRLF pairs, so the script needs Windows line
                // endings for GO to split it. Pieces that are only whitespace are skipped. Each
                // remaining batch, after the optional transform, is written to a new writer and
                // added as a separate statement.
                foreach (var sql in script.Split(new string[] { batchSeparator }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (sql.Trim().Length > 0)
                    {
                        var newSql = sql;
                        if (transformSql != null)
                        {
                            newSql = transformSql(sql);
                        }

                        using (var textWriter = Writer())
                        {
                            textWriter.WriteLine(newSql);
                            this.Statement(textWriter);
                        }
                    }
                }
            }
        }
    }
}
