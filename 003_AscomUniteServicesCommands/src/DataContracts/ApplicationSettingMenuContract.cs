/*
 * Builds a tree of setting menus in which each category node holds children of the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ApplicationSettingMenuContract : ApplicationSettingCategoryAddOrUpdateCommand
    {
        /// <summary>
        /// Recursive and uninitialized, so null may stand for a leaf node.
        /// </summary>
        [DataMember]
        public virtual ICollection<ApplicationSettingMenuContract> Children { get; set; }
        
    }
}
