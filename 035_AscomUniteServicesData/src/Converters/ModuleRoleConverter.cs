/*
 * Converts between ModuleRole entities, which store the role key as a string, and data contracts,
 * which carry a RoleKeySpec. Convert looks the string up by reflection as a field name on
 * ModuleRoleDataContract.RoleKeys and uses that static field's RoleKeySpec. Populate stores back
 * only the spec's Key string.
 */
using System.Reflection;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    public static class ModuleRoleConverter
    {
        /// <summary>
        /// Simple method converting ModuleRole to ModuleRoleDataContract
        /// </summary>
        public static ModuleRoleDataContract Convert(this ModuleRole moduleRole)
        {
            // GetField with only a name finds public fields, so the key must match a public field
            // name of RoleKeys exactly, case included.
            var roleKeyField = typeof(ModuleRoleDataContract.RoleKeys).GetField(moduleRole.RoleKey);

            if (roleKeyField != null)
            {
                return new ModuleRoleDataContract
                {
                    RoleKey = (ModuleRoleDataContract.RoleKeySpec)roleKeyField.GetValue(null),
                    ModuleId = moduleRole.ModuleId
                };
            }
            // Unknown keys still convert: a fresh spec keeps the raw key string, a one-element
            // ModuleTypes array left at its default value, and IsUniquePerSite false.
            return new ModuleRoleDataContract
            {
                RoleKey = new ModuleRoleDataContract.RoleKeySpec
                {
                    Key = moduleRole.RoleKey,
                    ModuleTypes = new ModuleTypeDataContract[1],
                    IsUniquePerSite = false
                },
                ModuleId = moduleRole.ModuleId
            };
        }

        /// <summary>
        /// Populate the ModuleRole with the ModuleRoleDataContract data
        /// </summary>
        public static void Populate(this ModuleRole target, ModuleRoleDataContract source)
        {
            target.ModuleId = source.ModuleId;
            // source.RoleKey must not be null, since its Key is read directly.
            target.RoleKey = source.RoleKey.Key;
        }
    }
}
