/*
 * Lists the entity types that an entity type T links to through its Entity Framework navigation
 * properties, counts the rows an entity has behind each of them, and checks the linked types
 * against an expected set. The static methods use a Context owned by the caller, and the instance
 * methods open and dispose their own Context from the stored connection string.
 */
namespace Ascom.Unite.Services.Data.Repositories {
  using System;
  using System.Collections.Generic;
  using System.Data.Entity;
  using System.Data.Entity.Core.Metadata.Edm;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;

  internal class DependencyHelper {
    private readonly string connectionString;
    
    public DependencyHelper(string connectionString) {
      this.connectionString = connectionString;
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "We just need to traverse type hierarchy.  No direct way to solve this problem in EF[1-5].")]
    public static IEnumerable<Type> GetDependencies<T>(Context context) where T: class {
      // Resolves each navigation property's target end to a type of the same name in the Models
      // namespace, and throws if no such type exists.
      return context.ObjectContext.CreateObjectSet<T>().EntitySet.ElementType.NavigationProperties.Select(property => ((EdmMember)property.ToEndMember).TypeUsage.EdmType).Cast<RefType>().Select(type => Type.GetType(String.Format(CultureInfo.InvariantCulture, "Ascom.Unite.Services.Data.Models.{0}", ((EdmType)type.ElementType).Name), true));
    }

    public static IEnumerable<DependencyInfo> GetDependenciesForEntity<T>(Context context, T entity) where T : class {
      Dictionary<string, DependencyInfo> dependenciesForEntity = new Dictionary<string, DependencyInfo>();

      foreach(NavigationProperty navigationProperty in context.ObjectContext.CreateObjectSet<T>().EntitySet.ElementType.NavigationProperties) {
        if(!dependenciesForEntity.ContainsKey(navigationProperty.Name)) {
          dependenciesForEntity.Add(navigationProperty.Name, new DependencyInfo() { Name = navigationProperty.Name });
        }

        // A collection navigation sets the flag to true for each row it finds, and a reference
        // navigation sets it to false. With no rows, the count stays 0 and the flag is never set.
        if(navigationProperty.ToEndMember.RelationshipMultiplicity == RelationshipMultiplicity.Many) {
          foreach(object item in context.Entry(entity).Collection(navigationProperty.Name).Query()) {
            dependenciesForEntity[navigationProperty.Name].IsDependentOnUserTable = true;
            dependenciesForEntity[navigationProperty.Name].NumberOfRows++;
          }
        }
        else {
          foreach (object item in context.Entry(entity).Reference(navigationProperty.Name).Query()) {
            dependenciesForEntity[navigationProperty.Name].IsDependentOnUserTable = false;
            dependenciesForEntity[navigationProperty.Name].NumberOfRows++;
          }
        }
      }

      return dependenciesForEntity.Values;
    }

    public static void AssertDependencies<T>(IEnumerable<Type> expected, Context context) where T: class {
      // Only types that are found but not expected count as discrepancies. With found {A, B} and
      // expected {A}, the check fails on B. With expected {A, B, C}, it passes.
      IEnumerable<Type> difference = GetDependencies<T>(context).ToArray().Except(expected);

      if(difference.Any()) {
        IEnumerable<string> typeNames = difference.Select(type => type.Name);
        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Failed to verify usages of type {0}.  Found the following discrepancies: {1}.", typeof(T).Name, String.Join(", ", typeNames)));
      }
    }

    public IEnumerable<Type> GetDependencies<T>() where T: class {
      using(Context context = new Context(connectionString)) {
        // ToArray forces the lazy query to run before the context is disposed.
        return GetDependencies<T>(context).ToArray();
      }
    }

    public void AssertDependencies<T>(IEnumerable<Type> expected) where T: class {
      using(Context context = new Context(connectionString)) {
        AssertDependencies<T>(expected, context);
      }
    }
  }
}
