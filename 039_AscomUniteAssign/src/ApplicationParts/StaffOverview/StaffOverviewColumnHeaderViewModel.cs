/*
 * Supplies the localized column header texts for the staff overview grid. HideBadgeHeader blanks
 * the badge header, and because the class raises no change notification, only bindings that read
 * the header after the call see it empty.
 */
namespace Ascom.Unite.Assign.ApplicationParts.StaffOverview
{
    public class StaffOverviewColumnHeaderViewModel
    {
        public string FirstNameHeader { get; } = LocalizedResources.Strings.StaffOverview_FirstNameHeader;
        public string LastNameNameHeader { get; } = LocalizedResources.Strings.StaffOverview_LastNameHeader;
        public string TitleHeader { get; } = LocalizedResources.Strings.StaffOverview_TitleHeader;
        public string PhoneHeader { get; } = LocalizedResources.Strings.StaffOverview_PhoneHeader;
        public string BadgeHeader { get; private set; } = LocalizedResources.Strings.StaffOverview_BadgeHeader;

        public void HideBadgeHeader()
        {
            BadgeHeader = "";
        }
    }
}
