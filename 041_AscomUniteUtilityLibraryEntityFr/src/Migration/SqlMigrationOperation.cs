/*
 * Custom migration operation that names an embedded SQL script and the assembly holding it.
 * SqlServerMigrationGenerator reads that resource and runs it batch by batch, and the operation
 * reports itself as non-destructive.
 */
using System.Data.Entity.Migrations.Model;
using System.Reflection;

namespace Ascom.Unite.UtilityLibrary.EntityFramework.Migration
{
    public class SqlMigrationOperation : MigrationOperation
    {
        public SqlMigrationOperation(Assembly resourceAssembly, string sqlResourceName) : base(null)
        {
            ResourceAssembly = resourceAssembly;
            SqlResourceName = sqlResourceName;
        }

        public Assembly ResourceAssembly { get; set; }
        public string SqlResourceName { get; set; }

        public override bool IsDestructiveChange => false;
    }
}
