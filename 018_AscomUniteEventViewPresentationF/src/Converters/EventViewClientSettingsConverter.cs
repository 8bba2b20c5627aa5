/*
 * Maps client settings from the service contract to the presentation model through a
 * Mapperly-generated extension method, in one direction only.
 */
using Ascom.Unite.EventView.Presentation.Models;
using Ascom.Unite.EventView.Services.DataContracts;
using Riok.Mapperly.Abstractions;

namespace Ascom.Unite.EventView.Presentation.Facades.Converters;

[Mapper(UseReferenceHandling = true)]
public static partial class EventViewClientSettingsConverter
{
    /// <summary>
    /// EventGroups is left out, so the model never gets the contract's event groups.
    /// </summary>
    [MapperIgnoreSource(nameof(EventViewClientSettingsDataContract.EventGroups))]
    public static partial EventViewClientSettingsModel Convert(this EventViewClientSettingsDataContract dataContract);
}
