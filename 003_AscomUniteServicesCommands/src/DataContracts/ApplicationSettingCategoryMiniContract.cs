/*
 * Exposes the category add-or-update command as a data contract with no extra members.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ApplicationSettingCategoryMiniContract : ApplicationSettingCategoryAddOrUpdateCommand
    {
    }
}
