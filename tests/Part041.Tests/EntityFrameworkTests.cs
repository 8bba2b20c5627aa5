/*
 * UpdateSchema maps each entity to its pluralised table in the schema named by its Schema
 * attribute. Specification predicates combine with & and |. The SQL Server migration generator
 * emits one statement for a CreateIndexIfNotExistsOperation.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Linq;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using Ascom.Unite.UtilityLibrary.EntityFramework.Migration;
using Xunit;

[Schema("application")]
public class Category
{
    public int Id { get; set; }
}

[Schema("assign")]
public class Role
{
    public int Id { get; set; }
}

[Schema("assign")]
public class Settings
{
    public int Id { get; set; }
}

public class EntityFrameworkTests
{
    [Fact]
    public void UpdateSchemaMapsPluralTableIntoSchema()
    {
        var builder = new DbModelBuilder();
        builder.Entity<Category>().UpdateSchema();
        builder.Entity<Role>().UpdateSchema();
        builder.Entity<Settings>().UpdateSchema();

        // Building against the SqlClient provider yields the store model, whose entity sets are
        // read here as a table-to-schema dictionary.
        var sets = builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"))
            .StoreModel.Container.EntitySets.ToDictionary(set => set.Table, set => set.Schema);

        Assert.Equal("application", sets["Categories"]);
        Assert.Equal("assign", sets["Roles"]);
        // Already plural: not pluralised again.
        Assert.Equal("assign", sets["Settings"]);
    }

    [Fact]
    public void SpecificationsCombineWithAndOr()
    {
        var even = new Specification<int>(i => i % 2 == 0);
        var large = new Specification<int>(i => i > 10);
        var both = even & large;
        // False<int>() yields a predicate that matches nothing, so wrapping it gives a
        // specification that rejects 1.
        var either = Utility.False<int>();

        Assert.True(both.Matches(12));
        Assert.False(both.Matches(8));
        // EvalFunc is the combined predicate itself: 11 is odd but greater than 10, so the or
        // passes.
        Assert.True((even | large).EvalFunc(11));
        Assert.False((even | large).Matches(7));
        Assert.False(new Specification<int>(either).Matches(1));
    }

    [Fact]
    public void CreateIndexIfNotExistsUsesEmbeddedScript()
    {
        var statements = new SqlServerMigrationGenerator()
            .Generate(new MigrationOperation[] { new CreateIndexIfNotExistsOperation("dbo.Users", "Name", false, null, false) }, "2008")
            .Select(s => s.Sql).ToList();

        var sql = Assert.Single(statements);
        // The index name is IX_ followed by the column name, and the script looks that name up
        // under the table's object id before creating the index.
        Assert.Contains("OBJECT_ID(N'dbo.Users') AND name = N'IX_Name'", sql);
        Assert.Contains("CREATE INDEX [IX_Name] ON dbo.Users ([Name])", sql);
        // The embedded script comes out as a single statement with no GO batch separator.
        Assert.DoesNotContain("GO", sql);
    }
}
