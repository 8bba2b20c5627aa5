/*
 * Adds a full list of settings to the category add-or-update command.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ApplicationSettingCategoryContract : ApplicationSettingCategoryAddOrUpdateCommand
    {
        /// <summary>
        /// No initializer, so Settings is null until it is assigned.
        /// </summary>
        [DataMember]
        public ICollection<ApplicationSettingFullContract> Settings { get; set; }
    }
}
