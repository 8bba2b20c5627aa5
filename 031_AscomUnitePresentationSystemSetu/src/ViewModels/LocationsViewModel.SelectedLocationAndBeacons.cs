/*
 * Keeps the organization tree, location edits, tree ordering and beacon assignments of the
 * selected location in step with the backend. Selecting a location resets every organization unit
 * node and then marks the ones linked to that location. Edits to a location are sent through
 * SystemSetupFacade, and a failed save re-fetches the location and refreshes it on the dispatcher.
 * A rename that repeats a sibling's name is refused with a dialog and reverted. Sorting rebuilds a
 * branch in natural order, restores its selection, reruns the search and publishes
 * TreeIsSortedEvent. Beacon add and delete send commands through CommandFacade and then reload the
 * location's beacon list.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Ascom.Unite.Presentation.Common.CompositeCommands;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.Mvvm;
using Ascom.Unite.Presentation.Common.WPF.Mvvm;
using Ascom.Unite.Presentation.Exceptions;
using Ascom.Unite.Presentation.Extensions;
using static Ascom.Unite.Presentation.Extensions.ObservableCollectionExtensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using static Ascom.Unite.Presentation.Facades.Extensions.TimestampModelExtensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class LocationsViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Rebuilds selectedOrganizations from the flattened organization tree at any depth. A node
        /// is taken when its Id matches an entry of SelectedLocation.Organizations whose Kind is
        /// Unit.
        /// </summary>
        private void SetSelectedOrganizaton()
        {
            // Clearing first keeps units marked for a previously selected location from staying
            // checked.
            ClearAllOrganizationSelection();

            if (SelectedLocation is null || !SelectedLocation.Organizations.Any())
            {
                // With no location, or a location without organizations, the collection is null
                // rather than empty.
                this.selectedOrganizations = null;
            }
            else
            {
                this.selectedOrganizations = new ObservableCollection<OrganizationExUiModel>();
                foreach (var selected in Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Where(o => SelectedLocation.Organizations.Any(i => i.Id == o.Id && i.Kind == OrganizationKindModel.Unit)))
                {
                    // The handler is detached while the flags are set and reattached afterwards.
                    // Any IsCheckedChanged raised by these assignments therefore does not reach
                    // OnIsCheckedChanged.
                    selected.IsCheckedChanged -= OnIsCheckedChanged;
                    selected.IsSelected = true;
                    selected.IsConnected = true;

                    // When the location has no PrimaryOrganization, every matched unit is marked
                    // primary. For example, two matched units would both get IsPrimary true.
                    if (this.SelectedLocation.PrimaryOrganization != null)
                    {
                        selected.IsPrimary = selected.Id == this.SelectedLocation.PrimaryOrganization.Id;
                    }
                    else
                    {
                        selected.IsPrimary = true;
                    }

                    // IsCurrent follows the same rule as IsPrimary, using CurrentOrganization.
                    if (this.SelectedLocation.CurrentOrganization != null)
                    {
                        selected.IsCurrent = selected.Id == this.SelectedLocation.CurrentOrganization.Id;
                    }
                    else
                    {
                        selected.IsCurrent = true;
                    }

                    // Removing before adding leaves one subscription from this pair, even if the
                    // handler was already attached.
                    selected.IsCheckedChanged += this.OnIsCheckedChanged;

                    this.selectedOrganizations.Add(selected);
                }
            }

            // Raised in both branches, so bindings also see the change to null.
            OnPropertyChanged(() => this.SelectedOrganizations);
        }

        /// <summary>
        /// Resets the four flags on every Unit node at any depth of the tree. Nodes of other kinds
        /// keep their flags.
        /// </summary>
        private void ClearAllOrganizationSelection()
        {
            foreach (var item in Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Where(it => it.Kind == OrganizationKindModel.Unit))
            {
                item.IsCheckedChanged -= OnIsCheckedChanged;
                item.IsSelected = false;
                item.IsConnected = false;
                item.IsPrimary = false;
                item.IsCurrent = false;
                item.IsCheckedChanged += this.OnIsCheckedChanged;
            }
        }

        /// <summary>
        /// Saves the selected location when one of its editable properties changes. Only the five
        /// property names checked below lead to a save or a dialog.
        /// </summary>
        private void SelectedLocationPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            LocationExUiModel? location = sender as LocationExUiModel;

            // Skipped while subscribeUpdating is set, for senders that are not LocationExUiModel,
            // and for Id 0. Id 0 is the Id of the synthetic root built in SortLocationTreeBranch.
            if (this.subscribeUpdating
             || location == null
             || location?.Id == 0)
            {
                return;
            }

            // These properties do not affect the name order, so the save does not re-sort the
            // branch.
            if (e.PropertyName == nameof(LocationExUiModel.Comment)
             || e.PropertyName == nameof(LocationExUiModel.ShortName)
             || e.PropertyName == nameof(LocationExUiModel.ExternalIdentifier)
             || e.PropertyName == nameof(LocationExUiModel.CustomKind))
            {
                UpdateLocation(location, false);
            }
            else if (e.PropertyName == nameof(LocationExUiModel.Name)
                  && ((location.Parent != null && location.Parent.Locations.Where(item => item.Id != location.Id).Any(item => item.Name.Equals(location.Name, StringComparison.InvariantCultureIgnoreCase)))
                   || (location.Kind == LocationKindModel.Site && Locations.Where(item => item.Id != location.Id).Any(item => item.Name.Equals(location.Name, StringComparison.InvariantCultureIgnoreCase)))))
            {
                // A rename is refused when it repeats, ignoring case, the name of another child of
                // the same parent. For a site, it is refused when it repeats the name of another
                // top-level entry in Locations. For example, renaming a child to "ward a" next to
                // a sibling "Ward A" is refused. The callback reloads the stored values without
                // sorting and sets IsBusy around that call.
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Locations.Confirmation.RenameNotAllowed.Title", "Locations.Confirmation.RenameNotAllowed.Statement", Ascom.Unite.Presentation.Facades.ModalDialogIconType.Warning, () =>
                {
                    IsBusy = true;
                    RevertLocationChanges(location.Id, false);
                    IsBusy = false;
                });
            }
            else if (e.PropertyName == nameof(LocationExUiModel.Name))
            {
                // A valid rename is saved with sort true, so the parent's children are re-ordered
                // by their new names.
                UpdateLocation(location, true);
            }

        }

        /// <summary>
        /// Fetches the stored copy of the location for selectedSite and finds the matching node in
        /// the flattened tree. It then calls Refresh with the returned Timestamp. If no node has
        /// the returned Id, nothing is changed.
        /// </summary>
        void RevertLocationChanges(int locationId, bool sort)
        {
            SystemSetupFacade.Instance.GetLocationEx(locationId, this.selectedSite)
            .ContinueWith(task =>
            {
                // The tree is flattened because the edited location can sit at any depth.
                var flatLocations = this.Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations)).ToList();
                LocationExUiModel? updatedLocation = flatLocations.FirstOrDefault(item => item.Id == task.Result.Id);
                if (updatedLocation is not null)
                {
                    // The continuation is not bound to the UI thread, so changes to bound models
                    // are queued on the dispatcher.
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                    {
                        updatedLocation.Refresh(task.Result.Timestamp);

                        // When sort is true, only the branch that holds the location is re-sorted.
                        // A location without a Parent re-sorts the whole top level.
                        if (sort)
                        {
                            SortLocationTreeBranch(updatedLocation.Parent);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Converts the UI model with LocationExConverter and sends it through UpdateLocationEx. A
        /// faulted save is reported and then reverted from the server copy, passing sort on. A
        /// successful save refreshes the matching node with the new timestamp.
        /// </summary>
        private void UpdateLocation(LocationExUiModel location, bool sort)
        {
            SystemSetupFacade.Instance.UpdateLocationEx(LocationExConverter.Convert(location), null)
            .ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    SystemSetupFacade.Instance.HandleUnknownExceptions(task.Exception, MethodBase.GetCurrentMethod().Name);
                    RevertLocationChanges(location.Id, sort);
                }
                else
                {
                    var flatLocations = this.Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations)).ToList();
                    LocationExUiModel? updatedLocation = flatLocations.FirstOrDefault(item => item.Id == task.Result.Id);
                    if (updatedLocation is not null)
                    {
                        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                        {
                            updatedLocation.Refresh(task.Result.Timestamp);

                            if (sort)
                            {
                                SortLocationTreeBranch(updatedLocation.Parent);
                            }
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Any change to the selected location's organization collection re-evaluates whether
        /// RemoveLocationFromOrganizationCommand can run.
        /// </summary>
        private void SelectedLocationOrganizationsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            RemoveLocationFromOrganizationCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Empties every input field of the location generator and drops the tree-size validation
        /// fault, which is identified by its key.
        /// </summary>
        private void ClearInputNumbersAndRemoveFaults()
        {
            this.BuildingsInputNumber = string.Empty;
            this.FloorsInputNumber = string.Empty;
            this.CorridorsInputNumber = string.Empty;
            this.RoomsInputNumber = string.Empty;
            this.BedsInputNumber = string.Empty;
            this.ToiletsInputNumber = string.Empty;
            this.SingleInputNumber = string.Empty;
            this.NodeName = string.Empty;
            this.Name = string.Empty;
            this.ServiceFaultInfoHandler.RemoveFault("LocationTreeToLargeValidationFault");
        }

        /// <summary>
        /// Returns true only when the exception is a LocationInUseServiceFault and a location is
        /// given. In that case it shows a dialog and reloads locations and organizations. Otherwise
        /// it returns false and the caller handles the error.
        /// </summary>
        private bool HandleLocationInUseException(Exception? exception, LocationExUiModel? location)
        {
            if (exception is FaultException<LocationInUseServiceFault> && location is not null)
            {
                string errorMessage;
                if (location.Kind == LocationKindModel.Bed)
                {
                    // For a bed, the message depends on whether its parent has organizations, and
                    // the bed must have a parent.
                    errorMessage = location.Parent!.Organizations.Any() ? "Locations_LocationInUseError_Statement_Bed" : "Locations_LocationInUseError_Statement_Bed_NoOrganization";
                }
                else
                {
                    // For other kinds, the choice depends on the location's own organizations and
                    // children. For example, a room with organizations and child beds uses
                    // "Locations_LocationInUseError_Statement_Children".
                    if (location.Organizations.Any())
                    {
                        errorMessage = location.Locations.Any() ? "Locations_LocationInUseError_Statement_Children" : "Locations_LocationInUseError_Statement";
                    }
                    else
                    {
                        errorMessage = location.Locations.Any() ? "Locations_LocationInUseError_Statement_NoOrganization_Children" : "Locations_LocationInUseError_Statement_NoOrganization";
                    }
                }

                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Locations_LocationInUseError_Title", errorMessage, ModalDialogIconType.Error);
                RefreshLocationsAndOrganizations();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Re-orders one level of the location tree with NaturalSortComparer, so "Room 2" comes
        /// before "Room 10". BeforeSort is raised first with null arguments. A null branchRoot
        /// re-orders the top level.
        /// </summary>
        private void SortLocationTreeBranch(LocationExUiModel? branchRoot)
        {
            this.BeforeSort?.Invoke(null, null);
            if (branchRoot is null)
            {
                var selected = Locations.FirstOrDefault(o => o.IsSelected);
                var branches = Locations.ToList();
                // The collection is cleared and refilled because ObservableCollection has no
                // in-place sort. The selected entry is recorded beforehand so it can be
                // re-selected by Id.
                this.Locations.Clear();
                // The existing top-level entries are placed under a new root with Id 0, Kind Site
                // and Name "Locations".
                var root = new LocationExUiModel()
                {
                    Id = 0,
                    Kind = LocationKindModel.Site,
                    Name = "Locations"
                };
                root.Locations.AddRange(branches.OrderBy(org => org.Name, new NaturalSortComparer()));
                this.Locations.Add(root);

                if (selected is not null)
                {
                    var newSelected = this.Locations.FirstOrDefault(org => org.Id == selected.Id);
                    if (newSelected is not null)
                    {
                        newSelected.IsSelected = true;
                    }
                }
            }
            else
            {
                // Only the direct children of branchRoot are re-ordered. Deeper levels keep their
                // order.
                var selected = branchRoot.Locations.FirstOrDefault(o => o.IsSelected);
                var branches = branchRoot.Locations.ToList();
                branchRoot.Locations.Clear();
                branchRoot.Locations.AddRange(branches.OrderBy(location => location.Name, new NaturalSortComparer()));

                if (selected is not null)
                {
                    var newSelected = branchRoot.Locations.FirstOrDefault(org => org.Id == selected.Id);
                    if (newSelected is not null)
                    {
                        newSelected.IsSelected = true;
                    }
                }
            }

            // The search is run again so its results follow the new order.
            SearchCommand.Execute();

            // The event is queued on the dispatcher rather than published immediately.
            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                eventAggregator.GetEvent<TreeIsSortedEvent>().Publish(true);
            });
        }

        /// <summary>
        /// Orders organizations the same natural way as locations. It restores no selection, raises
        /// no BeforeSort and publishes no event.
        /// </summary>
        void SortOrganizationTreeBranch(OrganizationExUiModel? branchRoot)
        {
            if (branchRoot is null)
            {
                var branches = Organizations.ToList();
                Organizations.Clear();
                Organizations.AddRange(branches.OrderBy(org => org.Name, new NaturalSortComparer()));
            }
            else
            {
                var branches = branchRoot.Organizations.ToList();
                branchRoot.Organizations.Clear();
                branchRoot.Organizations.AddRange(branches.OrderBy(org => org.Name, new NaturalSortComparer()));
            }
        }

        /// <summary>
        /// Requires a non-blank identifier and a selected location whose Id is not 0.
        /// </summary>
        private bool CanExecuteAddBeaconToLocation(string externalIdentifier)
        {
            return !string.IsNullOrWhiteSpace(externalIdentifier)
                   && this.SelectedLocation is not null
                   && SelectedLocation?.Id != 0;
        }

        /// <summary>
        /// Maps a beacon to the selected location. On success, a matching entry in unmappedBeacons,
        /// compared exactly, is deleted as a detected beacon and the unmapped list is reloaded.
        /// ItemNotUniqueServiceFault shows the in-use dialog, and any other fault shows the generic
        /// error.
        /// </summary>
        private async void AddBeaconToLocation(string? externalIdentifier)
        {
            // The location is captured before awaiting, so a selection change during the call does
            // not change the target.
            var location = this.SelectedLocation;

            if (location is null || externalIdentifier is null)
            {
                return;
            }

            AddBeaconToLocationCommand addBeaconToLocation = new(externalIdentifier, location.Id);

            CommandResult addBeaconToLocationResult = await CommandFacade.Instance.SendCommand(addBeaconToLocation);

            if (!addBeaconToLocationResult.IsFaulted)
            {
                if(this.unmappedBeacons.Any(x => x.ExternalIdentifier == externalIdentifier))
                {
                    DeleteDetectedBeaconCommand deleteUnmappedBeacon = new(externalIdentifier);

                    await CommandFacade.Instance.SendCommand(deleteUnmappedBeacon);

                    GetUnmappedBeacons();
                }
            }
            else if (addBeaconToLocationResult.ServiceFault is ItemNotUniqueServiceFault)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Locations_BeaconInUseError_Title", "Locations_BeaconInUseError_Message", ModalDialogIconType.Error);
            }
            else
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Locations_BeaconAddError_Title", "Locations_BeaconAddError_Message", ModalDialogIconType.Error);
            }
            
            // Runs after every outcome except the early return. It clears the input and reloads
            // the beacons of the selected location.
            BeaconToAdd = null;
            GetBeaconsBelongingToSelectedLocation();
        }

        /// <summary>
        /// Checks that a beacon is given and that the selected location exists with an Id other
        /// than 0.
        /// </summary>
        private bool CanUnmapBeaconFromLocation(BeaconUiModel? beacon)
        {
            return beacon is not null
                && this.SelectedLocation is not null
                && SelectedLocation?.Id != 0;
        }

        private bool CanExecuteDeleteBeaconFromLocation(BeaconUiModel beacon)
        {
            return CanUnmapBeaconFromLocation(beacon);
        }

        /// <summary>
        /// Deletes the beacon's mapping by the beacon's own Id. It re-checks the same rule as the
        /// command's CanExecute.
        /// </summary>
        private async void DeleteBeaconFromLocation(BeaconUiModel? beacon)
        {
            if (!CanUnmapBeaconFromLocation(beacon))
            {
                return;
            }

            DeleteBeaconFromLocationCommand deleteBeaconFromLocation = new(beacon.Id);

            CommandResult deleteBeaconFromLocationResult = await CommandFacade.Instance.SendCommand(deleteBeaconFromLocation);

            // Only faults show a dialog, and the beacon list is reloaded either way.
            if (deleteBeaconFromLocationResult.IsFaulted)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Locations_BeaconDeleteError_Title", "Locations_BeaconDeleteError_Message", ModalDialogIconType.Error);
            }

            GetBeaconsBelongingToSelectedLocation();
        }
    }
}
