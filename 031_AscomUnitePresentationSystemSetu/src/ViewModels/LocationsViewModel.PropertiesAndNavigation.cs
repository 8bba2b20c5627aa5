/*
 * Holds the selection, clipboard, beacon and input-form state of the Locations tree, along with
 * the handlers that keep this state consistent. Setting SelectedLocation re-subscribes change
 * handlers, publishes a selection event, refreshes which commands can run, and reloads beacon
 * lists, kind filters and the organization selection. While the view is not navigated to, site
 * changes are deferred through two refresh flags, and OnNavigatedTo replays them. Delete, paste
 * and organization assignment work on the selected location and its subtree: they send requests
 * through SystemSetupFacade and apply results on the current synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Common.Helpers;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels;

/// <summary>
/// The view model of the Locations view.
/// </summary>
/// <seealso cref="Prism.Mvvm.BindableBase" />
/// <seealso cref="Ascom.Unite.Presentation.ServiceFaults.INotifyServiceFaultInfo" />
/// <seealso cref="Prism.Regions.INavigationAware" />
public partial class LocationsViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
{
    /// <summary>
    /// Finds the tree node with the same Id as the search hit, selects it and expands its ancestors
    /// so that it becomes visible. The lookup flattens every top-level subtree and uses
    /// SingleOrDefault, so it expects exactly one node with that Id. It returns the tree's own
    /// instance, not the passed-in model.
    /// </summary>
    internal LocationExUiModel SetSearchedLocation(LocationExUiModel locationExUiModel)
    {
        var location = Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations)).SingleOrDefault(item => item.Id == locationExUiModel.Id)!;

        SelectedLocation = location;
        SelectedLocation.IsSelected = true;

        // A parent with Id 0 is treated like having no parent. In that case the found node itself
        // is expanded instead of a chain of ancestors.
        if (SelectedLocation.Parent != null &&
            SelectedLocation.Parent.Id != 0)
        {
            SelectedLocation.Parent.IsExpanded = true;
            ExpandParents(SelectedLocation.Parent);
        }
        else
        {
            SelectedLocation.IsExpanded = true;
        }

        return SelectedLocation;
    }

    /// <summary>
    /// Walks up the Parent chain and sets IsExpanded on each ancestor. The recursion stops at the
    /// first parent that is null or has Id 0, and the else branch then expands that Parent too.
    /// </summary>
    internal void ExpandParents(LocationExUiModel locationExUiModel)
    {
        if (locationExUiModel.Parent != null && locationExUiModel.Parent.Id != 0)
        {
            locationExUiModel.Parent.IsExpanded = true;
            ExpandParents(locationExUiModel.Parent);
        }
        else
        {
            locationExUiModel.Parent.IsExpanded = true;
            return;
        }
    }

    /// <summary>
    /// Gets or sets the organization filter to display Locations belonging to certain Organizations.
    /// </summary>
    public ObservableCollection<OrganizationModel>? FilterOrganizations
    {
        get => this.filterOrganizations;
        set
        {
            this.filterOrganizations = value;
            // Unlike HasAnySyncedFromAup, this setter raises a change notification on every
            // assignment, even when the value is unchanged.
            OnPropertyChanged(() => FilterOrganizations);
        }
    }

    /// <summary>
    /// Gets or sets the Location currently selected in the Locations tree view.
    /// </summary>
    /// <value>The selected Location, or <c>null</c> if none is selected.</value>
    public LocationExUiModel? SelectedLocation
    {
        get => this.selectedLocation;
        set
        {
            // Handlers are detached from the old location before the field is replaced. Otherwise
            // edits to a previously selected location would still reach
            // SelectedLocationPropertyChanged, and reselecting it would subscribe the handlers
            // twice.
            if (this.selectedLocation is not null)
            {
                this.selectedLocation.PropertyChanged -= this.SelectedLocationPropertyChanged;

                this.selectedLocation.Organizations.CollectionChanged -= this.SelectedLocationOrganizationsCollectionChanged!;
            }

            this.selectedLocation = value;

            if (this.selectedLocation is not null)
            {
                this.selectedLocation.PropertyChanged += this.SelectedLocationPropertyChanged;

                this.selectedLocation.Organizations.CollectionChanged += this.SelectedLocationOrganizationsCollectionChanged!;

                // Other modules are told about the new selection through the event aggregator,
                // which carries only the Id. Nothing is published when the selection becomes null.
                this.eventAggregator.GetEvent<LocationSelectedEvent>().Publish(this.selectedLocation.Id);
            }

            OnPropertyChanged(() => this.SelectedLocation);

            // Cut, copy, paste, delete and the organization commands all depend on the current
            // selection, so their CanExecute state is refreshed after each change.
            this.CutCommand.RaiseCanExecuteChanged();
            this.CopyCommand.RaiseCanExecuteChanged();
            this.PasteCommand.RaiseCanExecuteChanged();
            this.DeleteCommand.RaiseCanExecuteChanged();

            this.AddLocationToOrganizationCommand.RaiseCanExecuteChanged();
            this.RemoveLocationFromOrganizationCommand.RaiseCanExecuteChanged();

            // These refreshes run after the new value is stored because each of them reads
            // selectedLocation. Both beacon lists are reloaded on every selection change,
            // including a change to null.
            this.FilterLocationKinds();
            this.FilterLocationCustomKindDropdown();
            this.SetSelectedOrganizaton();
            this.GetBeaconsBelongingToSelectedLocation();
            this.GetUnmappedBeacons();

            // With no real selection (null or the Id 0 node), the custom kind region is navigated
            // back to the LocationCustomKinds view.
            if (this.selectedLocation is null || this.selectedLocation?.Id == 0)
            {
                this.regionManager.RequestNavigate("LocationCustomKindRegion", new Uri("LocationCustomKinds", UriKind.Relative));
            }
        }
    }

    /// <summary>
    /// Gets the ObservableCollection that stores all selected Location mappings.
    /// </summary>
    /// <value>The ObservableCollection that stores all selected Location mappings.</value>
    public ObservableCollection<BeaconUiModel>? BeaconsBelongingToSelectedLocation
    {
        // Returns null rather than an empty list when nothing or the Id 0 node is selected, so the
        // bound list shows nothing.
        get => this.selectedLocation is null || this.selectedLocation?.Id == 0 ? null : this.beaconsMappedToSelectedLocation;
    }

    /// <summary>
    /// Gets or sets the selected beacon in the list <see cref="BeaconsBelongingToSelectedLocation"/>.
    /// </summary>
    /// <value>The selected beacon in the list.</value>
    public BeaconUiModel? SelectedBeacon
    {
        get => this.selectedBeacon;
        set
        {
            // The check uses reference equality, so assigning the same instance raises no
            // notification. An equal but distinct instance still counts as a change.
            if (!ReferenceEquals(this.selectedBeacon, value))
            {
                this.selectedBeacon = value;

                OnPropertyChanged(() => SelectedBeacon);

                // Deleting a beacon from a location needs a selected beacon, so that command's
                // state follows this property.
                this.DeleteBeconFromLocationCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Gets the ObservableCollection that stores all unmapped beacons
    /// </summary>
    /// <value>The ObservableCollection that stores all unmapped beacons</value>
    public ObservableCollection<BeaconUiModel>? UnmappedBeacons
    {
        get => this.unmappedBeacons;
    }

    /// <summary>
    /// Gets or sets the beacon to map to the selected Location
    /// </summary>
    /// <value>The beacon to map to the selected Location</value>
    public string? BeaconToAdd
    {
        get => this.beaconToMap;
        set
        {
            // Clearing this to null, as GetUnmappedBeacons does, also refreshes whether
            // AddBeaconToLocationCommand can run.
            if (this.beaconToMap != value)
            {
                this.beaconToMap = value;

                OnPropertyChanged(() => BeaconToAdd);

                this.AddBeaconToLocationCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Gets or sets the node name to set in AddMultipleCommand
    /// </summary>
    /// <value>The node to set.</value>
    public string? NodeName
    {
        // A null field is returned as an empty string, so bindings to NodeName never receive null.
        get => this.nodeName is not null ? this.nodeName.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            this.nodeName = value;

            OnPropertyChanged(() => NodeName);

            // Both add commands read NodeName, Name and Kind, so any change to these inputs
            // refreshes both commands.
            this.AddMultipleCommand.RaiseCanExecuteChanged();
            this.AddSingleCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public string? Name
    {
        get => this.name;
        set
        {
            this.name = value;

            OnPropertyChanged(() => Name);

            this.AddSingleCommand.RaiseCanExecuteChanged();
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Gets or sets the kind.
    /// </summary>
    /// <value>The kind.</value>
    public string? Kind
    {
        get => this.kind;
        set
        {
            this.kind = value;

            OnPropertyChanged(() => Kind);

            this.AddSingleCommand.RaiseCanExecuteChanged();
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Gets or sets the site.
    /// </summary>
    /// <value>The site.</value>
    public SiteModel? SelectedSite
    {
        get => this.selectedSite;
        set
        {
            this.selectedSite = value;

            OnPropertyChanged(() => SelectedSite);
        }
    }

    /// <summary>
    /// Gets or sets the choose able organizations.
    /// </summary>
    /// <value>The choose able organizations.</value>
    public ObservableCollection<OrganizationExUiModel>? SelectedOrganizations
    {
        get => this.selectedOrganizations;
        set
        {
            this.selectedOrganizations = value;

            OnPropertyChanged(() => SelectedOrganizations);
        }
    }

    /// <summary>
    /// Gets or sets the selected unit.
    /// </summary>
    /// <value>The selected unit.</value>
    public OrganizationExUiModel? SelectedUnit
    {
        get => this.selectedUnit;
        set
        {
            this.selectedUnit = value;

            OnPropertyChanged(() => SelectedUnit);
            // IsUnitSelected is derived from selectedUnit, so it must be announced together with
            // SelectedUnit or the binding would go stale.
            OnPropertyChanged(() => IsUnitSelected);
        }
    }

    /// <summary>
    /// Gets whether a unit is selected or not <see cref="SelectedUnit" />.
    /// </summary>
    public bool IsUnitSelected => this.selectedUnit is not null;

    /// <summary>
    /// Gets a value indicating whether this instance is busy.
    /// </summary>
    /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
    public bool IsBusy
    {
        get => this.isBusy;
        // Only this view model sets the busy state, for example around a location delete.
        private set
        {
            this.isBusy = value;

            OnPropertyChanged(() => IsBusy);
        }
    }

    public bool HasAnySyncedFromAup
    {
        get => this.hasAnySyncedFromAup;
        // SetProperty raises PropertyChanged only when the value actually changes.
        set => SetProperty(ref this.hasAnySyncedFromAup, value);
    }

    /// <summary>
    /// Gets the resource string.
    /// </summary>
    /// <value>The resource string.</value>
    public string ResourceString
    {
        // Always returns an empty string.
        get { return string.Empty; }
    }

    /// <summary>
    /// Gets the service fault information handler.
    /// </summary>
    public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }

    private LocationExUiModel? LocationCopy
    {
        get => this.locationCopy;
        set
        {
            this.locationCopy = value;

            // Storing or clearing a copied location changes whether paste is possible.
            this.PasteCommand.RaiseCanExecuteChanged();
        }
    }

    private LocationExUiModel? LocationCut
    {
        get => this.locationCut;
        set
        {
            // The IsCut flag moves from the previous cut location to the new one. As a result,
            // this setter leaves at most one location it has assigned marked as cut.
            if (this.locationCut is not null)
            {
                this.locationCut.IsCut = false;
            }

            this.locationCut = value;

            if (this.locationCut is not null)
            {
                this.locationCut.IsCut = true;
            }

            this.PasteCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Called when a site is selected.
    /// </summary>
    /// <param name="site">The site.</param>
    public void OnSiteSelected(SiteModel? site)
    {
        // The site is processed when it differs by Id from the current one, or when a deferred
        // refresh is pending. Otherwise a repeated notification for the same site is ignored.
        if (site?.Id != this.SelectedSite?.Id ||
            this.needsSiteRefresh ||
            this.needsOrganizationRefresh)
        {
            this.SelectedSite = site;

            // While the view is not navigated to, a non-null site is only stored and both refresh
            // flags are set, so OnNavigatedTo reloads it later. A null site, or any site while the
            // view is shown, is applied at once.
            if (this.selectedSite is not null &&
                !this.isNavigatedTo)
            {
                this.needsSiteRefresh = true;
                this.needsOrganizationRefresh = true;
            }
            else
            {
                this.AddMultipleCommand.RaiseCanExecuteChanged();
                this.AddSingleCommand.RaiseCanExecuteChanged();
                // Clipboard and selection are cleared before reloading because they refer to
                // locations of the previous site's tree.
                this.LocationCopy = null;
                this.LocationCut = null;
                this.SelectedLocation = null;

                this.RefreshLocationsAndOrganizations();
            }
        }
    }

    /// <summary>
    /// Invoked upon navigation events. Returns whether this region
    /// can navigate to the one specified in the <paramref name="navigationContext" />.
    /// </summary>
    /// <param name="navigationContext">The navigation context for the implementer
    /// to determine whether this region can process the request.</param>
    /// <returns>
    ///   <see langword="true" /> if this region can navigate to the one specified in the <paramref name="navigationContext" />;
    ///   otherwise, <see langword="false" />.
    /// </returns>
    public bool IsNavigationTarget(NavigationContext navigationContext) => true;

    /// <summary>
    ///  Called when the region is navigated from.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    public void OnNavigatedFrom(NavigationContext navigationContext) => this.isNavigatedTo = false;

    /// <summary>
    /// Called when the region is navigated to.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        // The flag is set before the replays so that OnSiteSelected takes its immediate-refresh
        // branch instead of deferring again.
        this.isNavigatedTo = true;

        // Each flag is cleared before its replay. If both flags are set, the first call refreshes,
        // because needsOrganizationRefresh is still true. The second call then finds an unchanged
        // site and no pending flags, and does nothing.
        if (this.needsSiteRefresh)
        {
            this.needsSiteRefresh = false;

            this.OnSiteSelected(this.selectedSite);
        }

        if (this.needsOrganizationRefresh)
        {
            this.needsOrganizationRefresh = false;

            this.OnSiteSelected(this.selectedSite);
        }
    }

    /// <summary>
    /// Called when the specified unit got selected.
    /// </summary>
    /// <param name="organizationModel">The unit.</param>
    public void OnUnitSelected(OrganizationExModel? organizationModel) => this.SelectedUnit = organizationModel is not null ? OrganizationExConverter.Convert(organizationModel) : null;

    /// <summary>
    /// Builds a recursive copy of a location subtree for pasting. Only Comment, Name, Kind,
    /// CustomKind, ExternalIdentifier and the child hierarchy are copied. Id, Parent and
    /// Organizations are left as the new object's defaults.
    /// </summary>
    private static LocationExUiModel CreateCopy(LocationExUiModel model)
    {
        var result = new LocationExUiModel
        {
            Comment = model.Comment,
            Name = model.Name,
            Kind = model.Kind,
            CustomKind = model.CustomKind,
            ExternalIdentifier = model.ExternalIdentifier,
        };

        foreach (var location in model.Locations)
        {
            result.Locations.Add(CreateCopy(location));
        }

        return result;
    }

    /// <summary>
    /// Replaces the organizations of a location and of every descendant with the single given
    /// organization. A null location returns without doing anything.
    /// </summary>
    private static void SetOrganization(LocationExUiModel? location, OrganizationModel organization)
    {
        if (location is null)
        {
            return;
        }

        location.Organizations.Clear();
        location.Organizations.Add(organization);

        foreach (var l in location.Locations)
        {
            SetOrganization(l, organization);
        }
    }

    /// <summary>
    /// Sums the node count of each level of a generated tree, where level n holds the product of
    /// the first n+1 entries. For example, [2, 3, 4] gives 2 + 6 + 24 = 32. An empty list returns
    /// the accumulated result, which is 0 on the first call.
    /// </summary>
    private static int GetLocationTreeNodeCount(IList<int> levelCounts, int level = 0, int result = 0)
    {
        if (!levelCounts.Any() || level >= levelCounts.Count)
        {
            return result;
        }

        // Aggregate without a seed starts from the first element. This is valid here because
        // Take(level + 1) always yields at least one item once the guard has passed.
        var product = levelCounts.Take(level + 1).Aggregate((product, factor) => factor * product);
        return GetLocationTreeNodeCount(levelCounts, level + 1, result + product);
    }

    private void GetBeaconsBelongingToSelectedLocation()
    {
        if (this.selectedLocation is null ||
            this.selectedLocation?.Id == 0)
        {
            // With no real selection, an empty collection is stored instead of running a query.
            // The property getter still reports null in this case.
            this.beaconsMappedToSelectedLocation = new ObservableCollection<BeaconUiModel>();

            OnPropertyChanged(() => BeaconsBelongingToSelectedLocation);
        }
        else
        {
            var query = new BeaconQuery
            {
                Filters = new[]
                              {
                                  new BeaconFilter
                                      {
                                          // The query is restricted to beacons whose parent
                                          // location is the currently selected one.
                                          ParentLocationIds = new[] { this.selectedLocation.Id },
                                      },
                              },
            };

            Facades.Dispatcher.BeginInvoke(() =>
            {
                // The query runs inside the dispatched action and waits for its Result there.
                // Result rethrows a failed query as an AggregateException.
                var result = CommandFacade.SendQuery<BeaconQueryResult>(query).Result;

                // The selected beacon is reset because the list it came from is about to be
                // replaced.
                this.SelectedBeacon = null;

                // A new collection is assigned rather than updating the old one in place, so the
                // change notification is what tells the view to rebind.
                this.beaconsMappedToSelectedLocation = new ObservableCollection<BeaconUiModel>(
                result.Beacons.Select(x => new BeaconUiModel
                {
                    Id = x.Id,
                    ExternalIdentifier = x.ExternalIdentifier,
                }));
                OnPropertyChanged(() => BeaconsBelongingToSelectedLocation);
            });
        }
    }

    private void GetUnmappedBeacons()
    {
        // The pending beacon input is cleared before reloading, because it may name a beacon that
        // is no longer unmapped.
        this.BeaconToAdd = null;

        var query = new DetectedBeaconQuery();

        Facades.Dispatcher.BeginInvoke(() =>
        {
            var result = CommandFacade.SendQuery<DetectedBeaconQueryResult>(query).Result;

            // Detected beacons carry only an ExternalIdentifier here. No Id is set on these UI
            // models.
            this.unmappedBeacons = new ObservableCollection<BeaconUiModel>(
            result.DetectedBeacons.Select(x => new BeaconUiModel
            {
                ExternalIdentifier = x.ExternalIdentifier,
            }));
            OnPropertyChanged(() => UnmappedBeacons);
        });
    }

    private void OnCreateShowConfirmationDialogResult(bool? result)
    {
        // Runs after the paste confirmation dialog. Only an explicit true proceeds, so false and
        // null (a dismissed dialog) do nothing.
        if (result == true)
        {
            // A pending copy takes precedence over a pending cut. The pasted location is renamed
            // by LocationHelper from its kind, the target's kind and name, and the names of the
            // target's current children.
            if (this.LocationCopy is not null)
            {
                this.locationCopy.Name = LocationHelper.LocationKindToName(
                                            this.locationCopy.Kind,
                                            this.SelectedLocation.Kind,
                                            this.SelectedLocation.Name,
                                            this.SelectedLocation.Locations.Select(item => item.Name));

                this.PasteCopiedLocation();
            }
            else if (this.LocationCut is not null)
            {
                this.locationCut.Name = LocationHelper.LocationKindToName(
                                            this.locationCut.Kind,
                                            this.SelectedLocation.Kind,
                                            this.SelectedLocation.Name,
                                            this.SelectedLocation.Locations.Select(item => item.Name));

                this.PasteCutLocation();
            }
        }
    }

    private void OnCreateConditionalSowConfirmationDialogResult(bool? result)
    {
        // Deletes the selected location after the user confirms. The location and its parent are
        // captured first, because the selection changes before the asynchronous delete completes.
        if (result == true)
        {
            var locationToRemove = this.SelectedLocation!;
            locationToRemove.IsSelected = false;
            var parentLocation = locationToRemove.Parent;
            this.IsBusy = true;

            SystemSetupFacade.Instance.DeleteLocation(
                locationToRemove.Id,
                this.selectedSite,
                exception =>
                {
                    // The callback returns true for the two fault types it shows a message for,
                    // and false for any other exception.
                    if (exception is FaultException<LocationInUseServiceFault>)
                    {
                        this.HandleLocationInUseException(exception, locationToRemove);

                        return true;
                    }

                    if (exception is FaultException<IsMappedServiceFault>)
                    {
                        CommonDialogHelpers.ShowInformationDialog(
                            this.resourceManager,
                            "Location_IsMappedException_Title",
                            "Location_IsMappedException_Statement",
                            ModalDialogIconType.Error);

                        return true;
                    }

                    return false;
                })
              .ContinueWith(
                  task =>
                  {
                      // A faulted delete leaves the tree unchanged. The continuation runs on the
                      // captured synchronization context, so the collections bound to the view are
                      // changed on that context.
                      if (task.IsFaulted)
                      {
                          return;
                      }

                      // A location without a parent is removed from the top-level collection;
                      // otherwise it is removed from its parent's children.
                      if (parentLocation is null)
                      {
                          _ = this.Locations.Remove(locationToRemove);
                      }
                      else
                      {
                          _ = parentLocation.Locations.Remove(locationToRemove);
                      }

                      // If the deleted subtree held the cut or copied location, that clipboard
                      // entry is dropped so a deleted location cannot be pasted.
                      if (locationToRemove.Contains(this.LocationCut))
                      {
                          if (this.LocationCut is not null)
                          {
                              this.LocationCut.IsCut = false;
                          }

                          this.LocationCut = null;
                      }

                      if (locationToRemove.Contains(this.LocationCopy))
                      {
                          this.LocationCopy = null;
                      }
                  },
                  TaskScheduler.FromCurrentSynchronizationContext())
              .ContinueWith(completed => this.IsBusy = false, TaskScheduler.FromCurrentSynchronizationContext());

            // This runs right after the delete request starts, not after it finishes. It moves the
            // selection to the top-level Id 0 node, or to null if there is no such node.
            this.SelectedLocation = this.Locations.Where(loc => loc.Id == 0).FirstOrDefault();
        }
    }

    private void CancelAddSingle()
    {
        this.ClearInputNumbersAndRemoveFaults();
        // Besides clearing the inputs, cancelling resets the location kind list to its first
        // entry.
        this.LocationKinds.View.MoveCurrentToFirst();
    }

    /// <summary>
    /// The organization argument is not used. The command is enabled only for a real selected
    /// location that belongs to at least one organization.
    /// </summary>
    private bool CanExecuteRemoveLocationFromOrganization(OrganizationExUiModel organization) => this.SelectedLocation is not null &&
                                                                                                  this.SelectedLocation?.Id != 0 &&
                                                                                                  this.SelectedLocation.Organizations.Any();

    private void RemoveLocationFromOrganization(OrganizationExUiModel organization)
    {
        // Create copy as  organization is possibly from collection view source.
        var model = OrganizationExConverter.Convert(organization);
        organization.Site = this.selectedSite;

        SystemSetupFacade.Instance
                         .RemoveLocationExFromOrganization(
                             LocationExConverter.Convert(this.SelectedLocation),
                             model,
                             exception =>
                             {
                                 if (exception is FaultException<LocationInUseServiceFault>)
                                 {
                                     // The message key depends on the selected location. Rooms get
                                     // a room-specific text, locations with at least one Bed child
                                     // get the bed-children text, and all others get the general
                                     // text.
                                     var resourceKey = this.SelectedLocation.Kind == LocationKindModel.Room
                                                           ? "Locations_LocationInUseError_RemoveLocationFromOrganization_Room"
                                                           : this.SelectedLocation.Locations.Any(item => item.Kind == LocationKindModel.Bed)
                                                               ? "Locations_LocationInUseError_RemoveLocationFromOrganization_BedChildren"
                                                               : "Locations_LocationInUseError_RemoveLocationFromOrganization";

                                     CommonDialogHelpers.ShowInformationDialog(
                                         this.resourceManager,
                                         "Locations_LocationInUseError_Title",
                                         resourceKey,
                                         ModalDialogIconType.Error);

                                     return true;
                                 }

                                 return false;
                             })
                         .ContinueWith(
                             task =>
                             {
                                 // After a failure the whole tree and organization data are
                                 // reloaded. After success, only the local organization list is
                                 // cleared and the organization selection is recomputed.
                                 if (task.IsFaulted)
                                 {
                                     this.RefreshLocationsAndOrganizations();
                                 }
                                 else
                                 {
                                     this.SelectedLocation.Organizations.Clear();
                                     this.SetSelectedOrganizaton();
                                 }
                             },
                             TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Buildings and care providers can never be added to an organization. Neither can the Id 0
    /// node or an empty selection.
    /// </summary>
    private bool CanExecuteAddLocationToOrganization(OrganizationExUiModel organization) => this.SelectedLocation is not null &&
                                                                                            this.SelectedLocation?.Id != 0 &&
                                                                                            this.SelectedLocation.Kind != LocationKindModel.Building &&
                                                                                            this.SelectedLocation.Kind != LocationKindModel.CareProvider;

    private void AddLocationToOrganization(OrganizationExUiModel organization)
    {
        // The kind rules are checked again here, so the method does nothing for a building or care
        // provider even when invoked directly.
        if (this.SelectedLocation.Kind != LocationKindModel.Building &&
            this.SelectedLocation.Kind != LocationKindModel.CareProvider)
        {
            // Locations that are not duty areas or beds and that have children ask whether the
            // assignment should cascade to the subtree. The dialog answer is passed on, and a null
            // answer becomes false.
            if (selectedLocation.Kind != LocationKindModel.DutyArea &&
                selectedLocation.Kind != LocationKindModel.Bed &&
                this.SelectedLocation.Locations.Any())
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                                 this.resourceManager,
                                 "Locations.Confirmation.AddCascading.Title",
                                 "Locations.Confirmation.AddCascading.Statement",
                                 "Locations.Confirmation.AddCascading.Question",
                                 result => this.AddLocationToOrganization(OrganizationExConverter.Convert(organization), result.GetValueOrDefault()));
            }
            else
            {
                // Duty areas, beds and childless locations are assigned without cascading. The
                // organization is converted first because it may come from a collection view
                // source.
                this.AddLocationToOrganization(OrganizationExConverter.Convert(organization), false);
            }
        }
    }
}
