/*
 * Converts global settings between the service data contract and the presentation model, in both
 * directions.
 */
using Ascom.Unite.EventView.Presentation.Models;
using Ascom.Unite.EventView.Services.DataContracts;
using Riok.Mapperly.Abstractions;

namespace Ascom.Unite.EventView.Presentation.Facades.Converters;

[Mapper(UseReferenceHandling = true)]
public static partial class GlobalSettingsConverter
{
    /// <summary>
    /// Riok.Mapperly generates the bodies of these partial methods.
    /// </summary>
    public static partial GlobalSettingsModel Convert(this GlobalSettingsDataContract dataContract);

    /// <summary>
    /// UseReferenceHandling keeps a shared or cyclic source reference as a single shared object in
    /// the result.
    /// </summary>
    public static partial GlobalSettingsDataContract Populate(this GlobalSettingsModel model);
}
