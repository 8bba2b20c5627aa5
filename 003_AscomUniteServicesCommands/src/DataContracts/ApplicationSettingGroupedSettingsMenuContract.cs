/*
 * Builds a tree of grouped setting menus, where each node is a category with child nodes of the
 * same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ApplicationSettingGroupedSettingsMenuContract : ApplicationSettingCategoryAddOrUpdateCommand
    {
        /// <summary>
        /// The tree nests through this property, and there is no initializer, so a node with no
        /// children may hold null.
        /// </summary>
        [DataMember]
        public virtual ICollection<ApplicationSettingGroupedSettingsMenuContract> Children { get; set; }

    }
}
