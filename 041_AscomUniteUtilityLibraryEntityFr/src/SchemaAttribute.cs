/*
 * Names the database schema for an entity class. It may appear once per class, is not inherited,
 * and is read by EntityTypeConfigurationExtensions when naming tables.
 */
using System;

namespace Ascom.Unite.UtilityLibrary.EntityFramework
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class SchemaAttribute : Attribute
    {
        public SchemaAttribute(string schema)
        {
            Schema = schema;
        }

        public string Schema { get; private set; }
    }
}
