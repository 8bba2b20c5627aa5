/*
 * Holds the organization IDs used to filter assignment roles; the setter keeps the given sequence
 * by reference and calls OnPropertyChanged.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    using System.Collections.Generic;

    public class AssignmentRoleSearchFilterModel : NotificationModel
    {
        private IEnumerable<int> organizationIds;

        public IEnumerable<int> OrganizationIds
        {
            get => organizationIds;
            set
            {
                organizationIds = value;
                OnPropertyChanged(() => OrganizationIds);
            }
        }
    }
}
