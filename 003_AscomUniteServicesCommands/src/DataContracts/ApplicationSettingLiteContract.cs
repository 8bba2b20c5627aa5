/*
 * Reuses the lite setting add-or-update command with no added members.
 */
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class ApplicationSettingLiteContract : ApplicationSettingAddOrUpdateLiteCommand
    {
    }
}
