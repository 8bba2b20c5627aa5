/*
 * Reloads the selected site's location and organization trees and carries out paste and
 * organization-assignment actions on them. RefreshLocationsAndOrganizations fetches locations and
 * rebuilds the tree under a pseudo root, keeping expand and selection state by Id.
 * RefreshOrganizations runs at the same time, and the busy flag is cleared only after both have
 * finished. RefreshOrganizations detaches the cache Refreshed handler while it rebuilds and
 * reattaches it afterwards, so OrganizationsRefresh runs again on each later cache refresh. The
 * paste and assignment methods call the facade and change the in-memory tree on the UI thread only
 * after the call succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Utility;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;

using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class LocationsViewModel : BindableBase, Ascom.Unite.Presentation.ServiceFaults.INotifyServiceFaultInfo, Prism.Regions.INavigationAware
    {
        #region Private Methods
        private void RefreshLocationsAndOrganizations()
        {
            // With no site selected, everything is emptied, including the copy and cut clipboard.
            // The unit models' IsCheckedChanged handlers are detached first, so discarded models
            // no longer call back into this view model.
            if (SelectedSite == null)
            {
                Locations.Clear();
                Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Where(it => it.Kind == OrganizationKindModel.Unit).ForEach(o => { o.IsCheckedChanged -= OnIsCheckedChanged; });
                Organizations.Clear();
                LocationCopy = null;
                LocationCut = null;
                return;
            }

            // IsBusy is reset only by the ContinueWhenAll continuation below. That continuation
            // runs even when the location fetch fails, because this continuation just returns in
            // that case.
            IsBusy = true;
            var locationTask = SystemSetupFacade.Instance.GetLocationsEx(selectedSite).ContinueWith(task =>
            {
                // On failure the existing tree is left untouched.
                if (task.IsFaulted) return;
                // The continuation runs off the UI thread, so the bound collections are changed
                // through the dispatcher.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    //read expand status from existing hierarchy
                    var expands = Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations)).Select(item => new { item.Id, item.IsExpanded, item.IsSelected }).ToList();

                    Locations.Clear();

                    // The Id 0 root groups the real top-level locations. PasteCutLocation treats a
                    // target with Id 0 as meaning no parent.
                    var newRoot = new LocationExUiModel { Id = 0, Kind = LocationKindModel.Site, Name = "Locations" }; //pseudo root element
                    newRoot.Locations.AddRange(task.Result.OrderBy(item => item.Name, new NaturalSortComparer()).Select(item => LocationExConverter.Convert(item)));
                    Locations.Add(newRoot);

                    // The selection is captured before it is remapped onto the new instances
                    // below.
                    var selected = SelectedLocation;
                                       
                    HasAnySyncedFromAup = Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations)).Any(item => item.IsSyncedFromAup);
                    newRoot.IsSyncedFromAup = HasAnySyncedFromAup;
                    // This is a lazy query, so each FirstOrDefault below walks the freshly built
                    // tree again.
                    var flattened = Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations));
                    if (LocationCut != null)
                    {
                        // A pending cut is remapped by Id to its new instance. If that location no
                        // longer exists, LocationCut becomes null and the cut is dropped.
                        LocationCut = flattened.FirstOrDefault(item => item.Id == LocationCut.Id);
                    }

                    if (selected != null)
                    {
                        SelectedLocation = flattened.FirstOrDefault(item => item.Id == selected.Id);
                    }

                    //select/expand selected items
                    foreach (var state in expands)
                    {
                        // For example, a saved entry {Id 5, IsExpanded true, IsSelected false}
                        // expands the new node with Id 5. When several saved entries were
                        // selected, the last one becomes SelectedLocation.
                        var item = flattened.FirstOrDefault(org => org.Id == state.Id);

                        if (item != null)
                        {
                            item.IsExpanded = state.IsExpanded;
                            item.IsSelected = state.IsSelected;
                            if (state.IsSelected)
                            {
                                SelectedLocation = item;
                            }
                        }
                    }

                    //expand top node
                    Locations.Where(org => org.Id == 0).ForEach(org => org.IsExpanded = true);
                }));
            });
            // Starts without waiting, so organizations load alongside locations.
            var organizationTask = RefreshOrganizations();
            Task.Factory.ContinueWhenAll(new[] { locationTask, organizationTask },
                tasks => Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetSelectedOrganizaton();
                    IsBusy = false;
                })));

            // Fire-and-forget: custom kinds are loaded independently and nothing waits for them.
            Task.Run((Func<Task>)GetLocationCustomKindsIfNecessary);
        }

        private async void OrganizationsRefresh(object sender, Presentation.DataCache.CacheRefreshEventArgs<OrganizationExModel> e)
        {
            // Cache refreshes that arrive while no site is selected are ignored.
            if (selectedSite == null) return;

            await RefreshOrganizations();
            // The awaited task finishes once the rebuild callback has been queued on the
            // dispatcher. This call is queued after it, so the selection is set on the rebuilt
            // tree.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SetSelectedOrganizaton();
            }));
        }

        private async Task RefreshOrganizations()
        {
            // The handler is removed before the fetch and added back only inside the dispatcher
            // callback, even when the fetch failed. This keeps a cache refresh during the rebuild
            // from starting another rebuild, and keeps repeated calls from subscribing more than
            // once.
            DataCache.CacheFacade.Instance.Organizations.Refreshed -= OrganizationsRefresh;
            //USD-3594: get real organization tree from cache first and store it.
            await Presentation.DataCache.CacheFacade.Instance.Organizations.GetRootNodes().ContinueWith(task =>
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (!task.IsFaulted)
                            {
                                var expanded = Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Where(item => item.IsExpanded).Select(item => item.Id).ToList();
                                Organizations.Clear();
                                Organizations.AddRange(task.Result.OrderBy(item => item.Name, new NaturalSortComparer()).Select(item => OrganizationExConverter.Convert(item)));
                                // When nothing was expanded, for example on first load, only
                                // top-level departments whose parent is absent or has Id 0 are
                                // expanded. Otherwise the previous expansion is restored by Id
                                // across the whole tree.
                                if (!expanded.Any())
                                {
                                    Organizations.Where(org => org.Kind == OrganizationKindModel.Department && (org.Parent == null || org.Parent?.Id == 0))
                                                  .ForEach(org => org.IsExpanded = true);
                                }
                                else
                                {
                                    Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).ForEach(org => org.IsExpanded = expanded.Contains(org.Id));
                                }
                            }
                            //USD-3594: to avoid multiple same function calls due to frequent navigations
                            Presentation.DataCache.CacheFacade.Instance.Organizations.Refreshed += OrganizationsRefresh;
                        })));
        }

        private void OnIsCheckedChanged(object sender, OrganizationExUiModel organizationExUiModel)
        {
            // Only unit organizations react. Checking one connects the selected location to it,
            // and unchecking removes the location.
            if (organizationExUiModel?.Kind != OrganizationKindModel.Unit) return;
            if (organizationExUiModel.IsConnected)
                AddLocationToOrganizationCommand.Execute(organizationExUiModel);
            else
                RemoveLocationFromOrganizationCommand.Execute(organizationExUiModel);
        }

        private void PasteCopiedLocation()
        {
            IsBusy = true;
            // IsBusy is cleared by the second continuation, which runs even if the first one
            // throws when reading the Result of a failed task.
            SystemSetupFacade.Instance.AddCopiedLocationData(SelectedSite, LocationExConverter.Convert(SelectedLocation),
                    LocationExConverter.Convert(LocationCopy))
                .ContinueWith(task =>
                {
                    // The first returned item is taken as the pasted top node and is looked up by
                    // its Id. Because updates is lazy, FirstOrDefault converts that item again,
                    // and only its Id is used.
                    var updates = task.Result.Select(item => LocationExConverter.Convert(item));
                    SelectedLocation.Locations.AddRange(updates);
                    // The copied items are added under the selected location, so only its direct
                    // children are searched.
                    var selected = SelectedLocation.Locations.SingleOrDefault(item => item.Id == updates.FirstOrDefault().Id);
                    ExpandAndSelectOnUpdate(selected);
                }, TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(completed =>
                {
                    IsBusy = false;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void PasteCutLocation()
        {
            // The parent is reassigned before MoveLocationEx is called. A target with Id 0 is the
            // pseudo root and leaves the location with no parent.
            var oldParent = LocationCut.Parent;
            if (SelectedLocation.Id != 0)
            {
                LocationCut.Parent = SelectedLocation;
            }
            else
            {
                LocationCut.Parent = null;
            }

            IsBusy = true;
            SystemSetupFacade.Instance.MoveLocationEx(LocationExConverter.Convert(LocationCut), exception => HandleLocationInUseException(exception, LocationCut))
                .ContinueWith(task =>
                 {
                     // Run only on successfull move
                     if (task.Status != TaskStatus.RanToCompletion)
                     {
                         return;
                     }

                     // The tree is changed only after a successful move. The moved node is then
                     // found among the target's direct children by name and selected, and clearing
                     // LocationCut ends the cut.
                     oldParent?.Locations.Remove(LocationCut);
                     SelectedLocation.Locations.Add(LocationCut);
                     var selected = SelectedLocation.Locations.SingleOrDefault(item => item.Name == LocationCut.Name);
                     ExpandAndSelectOnUpdate(selected);
                     LocationCut = null;
                 }, TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(completed =>
                {
                    // Runs after success or failure, so the busy flag is always cleared.
                    return IsBusy = false;
                }, TaskScheduler.FromCurrentSynchronizationContext());

        }

        private void AddLocationToOrganization(OrganizationExModel organization, bool cascade)
        {
            // The in-memory model changes only after the service call completes. With cascade set,
            // the organization is applied through SetOrganization; without it, the organization is
            // added only to the selected location's own list. Either way, the organization
            // selection is refreshed afterwards.
            SystemSetupFacade.Instance.AddLocationExToOrganization(LocationExConverter.Convert(SelectedLocation), organization, cascade, exception => HandleLocationInUseException(exception, SelectedLocation))
                .ContinueWith(task =>
                    {
                        // Run only on successfull add
                        if (task.Status != TaskStatus.RanToCompletion)
                        {
                            return;
                        }
                        if (cascade)
                        {
                            SetOrganization(SelectedLocation, organization);
                        }
                        else
                        {
                            SelectedLocation.Organizations.Add(organization);
                        }

                        SetSelectedOrganizaton();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
