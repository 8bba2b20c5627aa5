/*
 * Pairs a role association with the organization-scope entries shown for it. Each setter raises
 * Prism's change notification for its own property. Edits made inside a scope entry are reported
 * only by that entry, not by this object.
 */
using System.Collections.Generic;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class RoleAssociationUiModel : BindableBase
    {
        private RoleAssociationModel roleAssociation;

        private IEnumerable<OrganizationScopeUiModel> organizationScopes;

        public IEnumerable<OrganizationScopeUiModel> OrganizationScopes
        {
            get => organizationScopes;
            set
            {
                organizationScopes = value;
                OnPropertyChanged(() => OrganizationScopes);
            }
        }

        public RoleAssociationModel RoleAssociation
        {
            get => roleAssociation;
            set
            {
                roleAssociation = value;
                OnPropertyChanged(() => RoleAssociation);
            }
        }
    }
}
