/*
 * Subtype of OrganizationGuiModel that adds no members, so it behaves exactly as its base.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class DepartmentOrganizationGuiModel : OrganizationGuiModel
    {
    }
}
