using System;

namespace Ascom.Unite.Services.Data
{
    /// <summary>
    /// Marks a migration with the version of the entity model it belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EntityMigrationAttribute : Attribute
    {
        public EntityMigrationAttribute(int version)
        {
            Version = version;
        }

        public int Version { get; }
    }
}
