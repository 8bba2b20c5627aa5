/*
 * Placeholder highlight filter with id -1 and prompt text. Because the id is not positive,
 * location nodes treat it as no highlight.
 */
using Ascom.Unite.Presentation.SystemSetup.Resources;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class OrganizationFilterNoneViewModel : OrganizationFilterViewModel
    {
        public OrganizationFilterNoneViewModel() : base(-1, LocalizationResource.AlertTemplate_Location_SelectOrganizationToHighlight)
        {
        }
    }
}
