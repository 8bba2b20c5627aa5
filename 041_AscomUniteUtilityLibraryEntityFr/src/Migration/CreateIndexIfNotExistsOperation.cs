/*
 * Custom migration operation that carries a table, a column and index options for an index to be
 * created only when it is absent. SqlServerMigrationGenerator turns it into SQL from an embedded
 * script. The base class receives null anonymous arguments, and the operation reports itself as
 * non-destructive.
 */
using System.Data.Entity.Migrations.Model;

namespace Ascom.Unite.UtilityLibrary.EntityFramework.Migration
{
    public class CreateIndexIfNotExistsOperation : MigrationOperation
    {
        public CreateIndexIfNotExistsOperation(string table, string column, bool unique, string name, bool clustered)
            : base(null)
        {
            this.Table = table;
            this.Column = column;
            this.Unique = unique;
            this.Name = name;
            this.Clustered = clustered;
        }

        public string Table { get; private set; }

        public string Column { get; private set; }

        public bool Unique { get; private set; }

        public string Name { get; private set; }

        public bool Clustered { get; private set; }

        public override bool IsDestructiveChange => false;
    }
}
