/*
 * Maps a source organization data contract to its UI model through UiMapper, which copies
 * same-named members with AutoMapper's dynamic map. A null contract gives null.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// Converts a <see cref="SourceOrganizationDataContract"/> to a <see cref="SourceOrganizationUiModel"/>.
    /// </summary>
    public static class SourceOrganizationConverter
    {
        public static SourceOrganizationUiModel Convert(SourceOrganizationDataContract dataContract)
        {
            return UiMapper.Map<SourceOrganizationDataContract, SourceOrganizationUiModel>(dataContract);
        }
    }
}
