/*
 * Pairs a module id with a role specification, and holds a fixed catalog of four role
 * specifications that can be assigned to modules. Each RoleKeySpec bundles a key string, the
 * module types the role applies to, and whether the role may exist only once per site. RoleKeys
 * builds its specs once, when the type is first used, and every read of a property returns that
 * same shared instance. AcceptedRoleKeys collects the four specs in declaration order, and
 * ToString flattens a spec into one comma-separated string.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class ModuleRoleDataContract
    {
        [DataMember]
        public int ModuleId { get; set; }

        [DataMember]
        public RoleKeySpec RoleKey { get; set; }

        #region Additional DataContracts

        /// <summary>
        /// The properties are get-only, but RoleKeySpec has public setters, so changing a returned
        /// spec changes it for every later reader of the same property and of AcceptedRoleKeys.
        /// </summary>
        public static class RoleKeys
        {
            public static RoleKeySpec ActivityLogger { get; } = new RoleKeySpec
            {
                Key = "ActivityLogger",
                ModuleTypes = new ModuleTypeDataContract[]
                    {
                        ModuleTypeDataContract.UniteCM,
                        ModuleTypeDataContract.UniteCommunicationServer,
                        ModuleTypeDataContract.UniteSystemCore
                    },
                IsUniquePerSite = true,
            };

            public static RoleKeySpec FaultHandler { get; } = new RoleKeySpec
            {
                Key = "FaultHandler",
                ModuleTypes = new ModuleTypeDataContract[]
                    {
                        ModuleTypeDataContract.UniteCM,
                        ModuleTypeDataContract.UniteCommunicationServer,
                        ModuleTypeDataContract.UniteSystemCore
                    },
                IsUniquePerSite = true,
            };

            /// <summary>
            /// Of the four specs, this is the only one with IsUniquePerSite set to false.
            /// </summary>
            public static RoleKeySpec MessageGroups { get; } = new RoleKeySpec
            {
                Key = "MessageGroups",
                ModuleTypes = new ModuleTypeDataContract[]
                    {
                        ModuleTypeDataContract.UniteCM,
                        ModuleTypeDataContract.UniteCommunicationServer,
                        ModuleTypeDataContract.UniteSystemCore
                    },
                IsUniquePerSite = false,
            };

            public static RoleKeySpec DeviceManager { get; } = new RoleKeySpec
            {
                Key = "DeviceManager",
                ModuleTypes = new ModuleTypeDataContract[]
                    {
                        ModuleTypeDataContract.UniteCM,
                        ModuleTypeDataContract.UniteCommunicationServer,
                        ModuleTypeDataContract.UniteSystemCore
                    },
                IsUniquePerSite = true,
            };

            /// <summary>
            /// Static property initializers run in textual order, so the four specs above already
            /// exist when this array is built. If this initializer were moved above them, the array
            /// would hold nulls.
            /// </summary>
            public static RoleKeySpec[] AcceptedRoleKeys
            {
                get;
            } = new RoleKeySpec[]
                {
                    ActivityLogger,
                    FaultHandler,
                    MessageGroups,
                    DeviceManager
                };
        }

        public class RoleKeySpec
        {
            public string Key { get; set; }

            public IEnumerable<ModuleTypeDataContract> ModuleTypes { get; set; }

            public bool IsUniquePerSite { get; set; }

            /// <summary>
            /// Both joins use a comma, so the module list cannot be told apart from the outer
            /// fields. For example, ActivityLogger gives
            /// "ActivityLogger,UniteCM,UniteCommunicationServer,UniteSystemCore,True". Select
            /// throws ArgumentNullException if ModuleTypes is null.
            /// </summary>
            public override string ToString()
            {
                return string.Join(",", new string[]
                {
                    this.Key,
                    string.Join(",", this.ModuleTypes.Select(item => item.ToString())),
                    this.IsUniquePerSite.ToString()
                });
            }
        }

        #endregion
    }
    #endregion

    #region Additional

    #endregion

    #endregion

    #region Services


    #endregion

    #region Helper

    #endregion
}
