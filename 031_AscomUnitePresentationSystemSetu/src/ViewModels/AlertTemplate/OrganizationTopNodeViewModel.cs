/*
 * Root of the organization tree, holding the top-level organizations and a localized description,
 * plus a way to reset every node's selection.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.SystemSetup.Resources;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class OrganizationTopNodeViewModel : NodeBaseViewModel
    {
        private readonly IReadOnlyCollection<OrganizationNodeViewModel> organizations;

        public OrganizationTopNodeViewModel(IEnumerable<OrganizationNodeViewModel> organizations)
        {
            // Snapshots the organizations into an array.
            this.organizations = organizations.ToArray();
          
        }

        public IReadOnlyCollection<OrganizationNodeViewModel> Organizations => organizations;

        public string Description => LocalizationResource.AlertTemplate_Location_OrganizationTopNode;

        internal void ClearSelections()
        {
            ClearSelectionsRecursive(Organizations);
        }

        /// <summary>
        /// Top-down through the whole tree. Setting SelectAllChildLocations to false fires each
        /// node's callback even if it was already false, which also clears that organization's
        /// selection in the location tree.
        /// </summary>
        private void ClearSelectionsRecursive(IReadOnlyCollection<OrganizationNodeViewModel> organizationNodes)
        {
            foreach (var node in organizationNodes)
            {
                node.IsSelected = false;
                node.SelectAllChildLocations = false;
                ClearSelectionsRecursive(node.Organizations);
            }
        }
    }
}
