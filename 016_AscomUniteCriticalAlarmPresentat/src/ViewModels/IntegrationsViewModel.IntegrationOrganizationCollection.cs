/*
 * Keeps the tree of organizations shown for the selected integration in step with organizations
 * being added and removed, and lists that integration's event kinds. Adding converts the current
 * top-level nodes to OrganizationModel, walks up from the new organization through its ancestors
 * in the full organization hierarchy until it meets a node already in the tree or a root, then
 * hands the result to SortIntegrationOrganizations. Removing finds the organization anywhere in
 * the tree and detaches it, prunes ancestors left empty, drops empty top-level nodes and publishes
 * a removal event per organization. Removing the selected organization first clears the selection
 * and refreshes location conditions and catch nets.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using AutoMapper;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
    {
        #region Methods

        /// <summary>
        /// Recursive climb: each call attaches integrationOrganization under a converted copy of
        /// its parent and then continues with that parent, until the parent is found in
        /// locationOrgs (its children are merged there and the walk stops) or no parent exists (the
        /// node goes to the top level).
        /// </summary>
        private void GetLocationOrgs(OrganizationModel integrationOrganization, List<OrganizationModel> locationOrgs, ObservableCollection<OrganizationModel> integrationOrganizations, IEnumerable<OrganizationGuiModel> allOrganizations)
        {
            // Searches the whole flattened hierarchy, not only the roots, so a parent at any depth
            // is found; FirstOrDefault returns null for a top-level organization.
            var parentOrganization = allOrganizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                        .Where(item => item.Id == integrationOrganization.ParentId)
                                        .Select(OrganizationGuiConverter.Convert)
                                        .FirstOrDefault();

            if (parentOrganization != null)
            {
                integrationOrganization.ParentId = parentOrganization.Id;
                integrationOrganization.ParentName = parentOrganization.Name;

                // Both flags are computed before the parent's child list is changed below, so they
                // reflect the tree as it was on entry.
                var currentIntegrationBelongsToLocationTree = locationOrgs
                                        .ToList()
                                        .SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                        .ToList()
                                        .Exists(x => x.Id == integrationOrganization.Id);

                var parentIntegrationBelongsToLocationTree = locationOrgs
                                        .ToList()
                                        .SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                        .ToList()
                                        .Exists(x => x.Id == integrationOrganization.ParentId);

                if (!currentIntegrationBelongsToLocationTree)
                {
                    // When the node is new to the tree, children of the parent that are among the
                    // integration's own organizations are dropped here; this node is added back
                    // just after, so the parent keeps only this node from that set.
                    parentOrganization.Organizations =
                        parentOrganization.Organizations
                            .ToList()
                            .Where(x =>
                                !integrationOrganizations.ToList().Select(y => y.Id).Contains(x.Id))
                            .ToList();
                }

                // Checks by Id because AddIfNotExists is given a model object, and the Id check
                // decides whether it is called at all.
                if (!parentOrganization.Organizations.ToList().Exists(x => x.Id == integrationOrganization.Id))
                {
                    parentOrganization.Organizations.AddIfNotExists(integrationOrganization);
                }

                // The walk stops at the first ancestor already in the tree: its children are
                // merged there rather than adding the ancestor a second time.
                if (parentIntegrationBelongsToLocationTree && !currentIntegrationBelongsToLocationTree)
                {
                    parentOrganization.Organizations.ForEach(x =>
                    {
                        // FirstOrDefault cannot be null here because
                        // parentIntegrationBelongsToLocationTree proved a node with this ParentId
                        // exists in the flattened tree.
                        if (!locationOrgs
                                .ToList()
                                .SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                .ToList()
                                .FirstOrDefault(e => e.Id == integrationOrganization.ParentId)
                                .Organizations
                                .ToList()
                                .Exists(z => z.Id == x.Id))
                        {
                            locationOrgs.ToList()
                                    .SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                    .ToList()
                                    .FirstOrDefault(e => e.Id == integrationOrganization.ParentId)
                                    .Organizations
                                    .AddIfNotExists(x);
                        }
                    });
                    return;
                }
                // The parent was not yet in the tree, so it is attached under its own parent on
                // the next call, carrying this node with it.
                GetLocationOrgs(parentOrganization, locationOrgs, integrationOrganizations, allOrganizations);
            }

            // No parent means integrationOrganization is a top-level node, so it goes into
            // locationOrgs directly.
            if (parentOrganization == null)
            {
                if (locationOrgs.Exists(x => x.Id == integrationOrganization.Id))
                {
                    locationOrgs = locationOrgs.Where(x => x.Id != integrationOrganization.Id).ToList();
                }

                locationOrgs.AddIfNotExists(integrationOrganization);
            }
        }

        private void AddOrganizationsToIntegrationOrganizationCollection(IEnumerable<OrganizationGuiModel> organizationsToAdd)
        {
            foreach (var organization in organizationsToAdd)
            {
                AddOrganizationToIntegrationOrganizationCollection(organization);
            }
        }

        private void AddOrganizationToIntegrationOrganizationCollection(OrganizationGuiModel organization)
        {
            if (organization == null)
            {
                return;
            }

            // Works on converted copies of the top-level nodes; the ObservableCollection is not
            // changed here, and only the sort step receives the result.
            var LocationOrgs = new List<OrganizationModel>();

            integrationOrganizationCollection
                .ToList()
                .ForEach(x =>
                {
                    LocationOrgs.Add(OrganizationGuiConverter.Convert(x));
                });

            // SelectedIntegration.Organizations is passed so the climb can tell which siblings are
            // themselves assigned to the integration.
            GetLocationOrgs(organization, LocationOrgs, SelectedIntegration.Organizations, organizations);

            SortIntegrationOrganizations(LocationOrgs.Select(OrganizationGuiConverter.Convert));
        }

        private void RemoveOrganizationsFromIntegrationOrganizationCollection(IEnumerable<OrganizationGuiModel> organizationsToRemove)
        {
            foreach (var organization in organizationsToRemove)
            {
                RemoveOrganizationFromIntegrationOrganizationCollection(organization);

                var organizationModel = OrganizationGuiConverter.Convert(organization);

                PublishOrganizationRemovedFromIntegrationEvent(organizationModel);
            }
        }

        /// <summary>
        /// A null argument or an Id not present in the tree makes this a no-op.
        /// </summary>
        private void RemoveOrganizationFromIntegrationOrganizationCollection(OrganizationGuiModel organization)
        {
            if (organization == null)
            {
                return;
            }

            // SingleOrDefault throws if the same Id appears at more than one place in the
            // flattened tree.
            var organizationToRemove = integrationOrganizationCollection
                                .SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                .SingleOrDefault(item => item.Id == organization.Id);

            if (organizationToRemove == null)
            {
                return;
            }

            // Reset the SelectedIntegrationOrganization and refresh the LocationConditions and the CatchNets
            // if we are deleting the one we have chosen.
            if (SelectedIntegrationOrganization != null &&
                SelectedIntegrationOrganization.Id == organizationToRemove.Id)
            {
                SelectedIntegrationOrganization = null;

                RefreshLocationConditionsAndCatchNets();
            }

            RemoveChildren(integrationOrganizationCollection, organization);
            // Top-level nodes whose Organizations IsNullOrEmpty are then dropped, which removes a
            // root left childless by the pruning.
            integrationOrganizationCollection.RemoveWhere(c => c.Organizations.IsNullOrEmpty());
        }

        /// <summary>
        /// Depth-first: a level that does not directly hold the Id is searched through its
        /// children. Example with A &gt; B &gt; C and C removed: A lacks C, so the search enters
        /// [B]; C is removed from B; B is now empty and has parent A, so RemoveParents removes B
        /// from A; A has no parent, so pruning stops and the caller drops A.
        /// </summary>
        private void RemoveChildren(ObservableCollection<OrganizationGuiModel> integrationOrganizationCollection, OrganizationGuiModel organization)
        {
            for (var i = 0; i < integrationOrganizationCollection.Count(); i++)
            {
                var parent = integrationOrganizationCollection[i];

                if (parent.Organizations.Where(c => c.Id == organization.Id).Count() == 0)
                {
                    RemoveChildren(parent.Organizations, organization);
                    continue;
                }

                parent.Organizations.RemoveWhere(c => c.Id == organization.Id);
                // A parent that still has children, or a top-level parent, ends the search here;
                // empty top-level nodes are handled by the caller.
                if (parent.Organizations.Count() != 0 || parent.Parent == null)
                {
                    break;
                }

                RemoveParents(parent.Parent, parent);
                break;
            }
        }

        /// <summary>
        /// Only prunes while the child is empty, so the climb stops at the first ancestor that
        /// keeps other children.
        /// </summary>
        private void RemoveParents(OrganizationGuiModel parent, OrganizationGuiModel child)
        {
            if (child.Organizations.Count() == 0)
            {
                parent.Organizations.RemoveWhere(c => c.Id == child.Id);
                if (parent.Parent != null)
                {
                    RemoveParents(parent.Parent, parent);
                }
            }
        }

        /// <summary>
        /// The query is deferred and only runs when enumerated. Example: events (kind 1, levels 1),
        /// (kind 2, levels 0), (kind 1, levels 3) give one result, kind 1 taken from the first
        /// event, because kind 2 has no assignable levels.
        /// </summary>
        private IEnumerable<EventKindGuiModel> GetEventKinds(IntegrationModel integrationModel)
        {
            if (integrationModel == null)
            {
                return Enumerable.Empty<EventKindGuiModel>();
            }

            var eventKinds = integrationModel
                .Events
                .Where(item => item.AssignableLevels > 0)
                .GroupBy(item => item.Kind.Id)
                .Select(group => group.First())
                .Select(item => item.Kind)
                .Select(item => EventKindGuiConverter.Convert(item));

            return eventKinds;
        }
        #endregion
    }
}
