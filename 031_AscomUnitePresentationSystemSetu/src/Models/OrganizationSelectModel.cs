/*
 * Pairs an organization with a Selected flag and the scope it belongs to, for use in a checkable
 * list. Each setter stores its value and raises Prism's property-changed notification with no
 * equality check, so assigning the same value raises it again.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class OrganizationSelectModel : BindableBase
    {
        private OrganizationScopeModel organizationScope;
        private OrganizationModel organization;
        private bool selected;

        public bool Selected
        {
            get => selected;
            set
            {
                selected = value;
                OnPropertyChanged(() => Selected);
            }
        }

        public OrganizationModel Organization
        {
            get => organization;
            set
            {
                organization = value;
                OnPropertyChanged(() => Organization);
            }
        }

        public OrganizationScopeModel OrganizationScope
        {
            get => organizationScope;
            set
            {
                organizationScope = value;
                OnPropertyChanged(() => OrganizationScope);
            }
        }
    }
}
