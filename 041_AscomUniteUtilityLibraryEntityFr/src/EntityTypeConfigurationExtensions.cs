/*
 * Maps entity types and many-to-many join tables to tables named by English pluralisation. The
 * schema comes from the [Schema] attribute on the entity class, read through reflection, and both
 * UpdateSchema overloads pass the computed name and schema to ToTable.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Pluralization;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.UtilityLibrary.EntityFramework
{
    public static class EntityTypeConfigurationExtensions
    {
        /// <summary>
        /// EF's English service keeps pluralisation the same on every machine, whatever its
        /// locale.
        /// </summary>
        private static readonly IPluralizationService PluralizationService = new EnglishPluralizationService();

        public static void UpdateSchema<T>(this EntityTypeConfiguration<T> configuration) where T : class
        {
            var schemaName = GetSchemaName<T>();
            var typeName = Pluralize(typeof(T).Name);

            configuration.ToTable(typeName, schemaName);
        }

        public static void UpdateSchema<TSource, TTarget>(
            this ManyToManyNavigationPropertyConfiguration<TSource, TTarget> configuration)
            where TSource : class
            where TTarget : class
        {
            var sourceSchemaName = GetSchemaName<TSource>();
            var sourceTypeName = typeof(TSource).Name;
            var targetTypeName = Pluralize(typeof(TTarget).Name);
            // The join table is in the source schema, and its name is the singular source name
            // followed by the plural target name. Source User and target Role give the table
            // UserRoles.
            var tableName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", sourceTypeName, targetTypeName);

            configuration.Map(mappingConfiguration => mappingConfiguration.ToTable(tableName, sourceSchemaName));
        }

        private static string GetSchemaName<T>() where T : class
        {
            // Single requires exactly one SchemaAttribute on the class itself, and a missing one
            // throws InvalidOperationException. An attribute on a base class is not found, because
            // the attribute is declared as not inherited.
            return GetSchemaName(typeof(T).GetCustomAttributes(typeof(SchemaAttribute), true).Single() as SchemaAttribute);
        }

        private static string GetSchemaName(SchemaAttribute attribute)
        {
            return attribute.Schema;
        }

        private static string Pluralize(string typeName)
        {
            // A name that is already plural is kept. Order becomes Orders, while Orders stays
            // Orders because it singularises to Order and pluralises back to itself.
            return !IsPlural(typeName) ? PluralizationService.Pluralize(typeName) : typeName;
        }

        private static bool IsPlural(string word)
        {
            var singular = PluralizationService.Singularize(word);
            return singular != word && PluralizationService.Pluralize(singular) == word;
        }
    }
}
