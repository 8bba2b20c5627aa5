/*
 * Pairs a setting category with lite settings. The attributes are written with full names but are
 * the same data-contract attributes.
 */
using System.Collections.Generic;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [System.Runtime.Serialization.DataContract]
    public class ApplicationSettingCategoryLiteContract : ApplicationSettingCategoryAddOrUpdateCommand
    {
        /// <summary>
        /// No initializer, so Settings stays null unless it is set.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public ICollection<ApplicationSettingLiteContract> Settings { get; set; }
    }
}
