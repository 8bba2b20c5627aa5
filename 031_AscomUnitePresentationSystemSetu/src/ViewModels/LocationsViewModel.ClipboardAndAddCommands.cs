/*
 * Handles cut, copy and paste of location nodes, adding one or many child locations, searching the
 * location tree and applying update notifications. Cut and Copy each clear the other's state, so
 * Paste normally sees at most one of LocationCut or LocationCopy, and CanExecutePaste checks that
 * item against SelectedLocation. Both add commands call SystemSetupFacade asynchronously and set
 * IsBusy. A continuation on the UI synchronization context then appends the converted results to
 * Locations and selects one. A second continuation clears IsBusy.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using Ascom.Unite.Presentation.Facades;
  using Ascom.Unite.Presentation.Facades.Extensions;
  using Ascom.Unite.Presentation.Facades.Models;
  using Ascom.Unite.Presentation.Facades.NewModels;
  using Ascom.Unite.Presentation.ServiceFaults;
  using Ascom.Unite.Presentation.SystemSetup.Converters;
  using Ascom.Unite.Presentation.SystemSetup.Models;
  using Ascom.Unite.Services.DataContracts;
  using Ascom.Unite.Services.DataContracts.Notification;
  using static Ascom.Unite.Presentation.Extensions.ObservableCollectionExtensions;
  using static Ascom.Unite.UtilityLibrary.Extensions.HierarchyExtensions;
  using static Ascom.Unite.UtilityLibrary.Extensions.StringExtensions;

  using ApiLocationKind = Ascom.Unite.Services.DataContracts.LocationKindDataContract;
  using SearchItemUiModel = Ascom.Unite.Presentation.SystemSetup.Models.LocationExUiModel;
  using UiModel = Ascom.Unite.Presentation.SystemSetup.Models.LocationExUiModel;
  using UiModelKind = Ascom.Unite.Presentation.Facades.Models.LocationKindModel;

  public partial class LocationsViewModel
  {
    /// <summary>
    /// A target that is a non-zero Id node of a kind above Room, other than Custom, is refused; an
    /// Id 0 node skips that check.
    /// </summary>
    private bool CanExecutePaste()
    {
      if (this.SelectedLocation?.IsSyncedFromAup ?? false)
      {
        return false;
      }

      if (this.SelectedLocation is not null)
      {
        if (this.SelectedLocation?.Id != 0 && (this.SelectedLocation.Kind > UiModelKind.Room && this.SelectedLocation.Kind != UiModelKind.Custom))
        {
          return false;
        }
      }

      // Pasting into a saved room needs matching organizations when both sides have any. For
      // example, a room with organizations {3,1} accepts a cut item with {1,3} and the same
      // primary organization, but refuses one with only {1}.
      if (this.SelectedLocation is not null && this.SelectedLocation?.Id != 0 && this.SelectedLocation.Kind == UiModelKind.Room && this.SelectedLocation.Organizations.Any() && this.LocationCut is not null && this.LocationCut.Organizations.Any())
      {
        if (this.SelectedLocation.PrimaryOrganization.Id != this.LocationCut.PrimaryOrganization.Id || !this.SelectedLocation.Organizations.Select(item => item.Id).OrderBy(item => item).SequenceEqual(this.LocationCut.Organizations.Select(item => item.Id).OrderBy(item => item)))
        {
          return false;
        }
      }

      // A Custom clipboard item can only go under a Custom target.
      if ((this.LocationCopy is not null && this.LocationCopy.Kind == UiModelKind.Custom) || (this.LocationCut is not null && this.LocationCut.Kind == UiModelKind.Custom))
      {
        return this.SelectedLocation is not null && !this.SelectedLocation.IsCut && ((this.LocationCopy is not null && this.SelectedLocation.Kind == UiModelKind.Custom) || (this.LocationCut is not null && this.SelectedLocation.Kind == UiModelKind.Custom));
      }

      // Otherwise the target's kind must sort strictly below the clipboard item's kind, and the
      // target must not be the node currently marked as cut.
      return this.SelectedLocation is not null && !this.SelectedLocation.IsCut && ((this.LocationCopy is not null && this.SelectedLocation.Kind < this.LocationCopy.Kind) || (this.LocationCut is not null && this.SelectedLocation.Kind < this.LocationCut.Kind));
    }

    /// <summary>
    /// Relies on CanExecutePaste having ensured SelectedLocation is set. A name clash with an
    /// existing child goes through the confirmation command instead of pasting directly.
    /// </summary>
    private void Paste()
    {
      if (this.LocationCopy is not null)
      {
        if (this.SelectedLocation.Locations.Any(item => item.Name == this.LocationCopy.Name))
        {
          this.PasteCommandConfirmation.Execute();
        }
        else
        {
          this.PasteCopiedLocation();
        }
      }
      else if (this.LocationCut is not null)
      {
        if (this.SelectedLocation.Locations.Any(item => item.Name == this.LocationCut.Name))
        {
          this.PasteCommandConfirmation.Execute();
        }
        else
        {
          this.PasteCutLocation();
        }
      }
    }

    /// <summary>
    /// Same rule as CanExecuteCopy: a saved, non-synced node that is not a Site.
    /// </summary>
    private bool CanExecuteCut()
    {
      if (this.SelectedLocation is not null && !this.SelectedLocation.IsSyncedFromAup && this.SelectedLocation?.Id != 0 /* valid node */ && this.SelectedLocation?.Kind != UiModelKind.Site)
      {
        return true;
      }

      return false;
    }

    private void Cut()
    {
      // Dropping the copy makes Paste take the cut branch. IsCut marks the node so CanExecutePaste
      // refuses it as a target.
      this.locationCopy = null;
      this.LocationCut = this.SelectedLocation;
      this.LocationCut.IsCut = true;
    }

    private bool CanExecuteCopy()
    {
      if (this.SelectedLocation is not null && !this.SelectedLocation.IsSyncedFromAup && this.SelectedLocation?.Id != 0 /* valid node */ && this.SelectedLocation?.Kind != UiModelKind.Site)
      {
        return true;
      }

      return false;
    }

    private void Copy()
    {
      // The previous cut node is unflagged before it is dropped; otherwise it would stay marked
      // and could never become a paste target.
      if (this.locationCut is not null)
      {
        this.locationCut.IsCut = false;
      }

      this.locationCut = null;
      // The copy is taken now, so later edits to the selected node do not change what gets pasted.
      this.LocationCopy = CreateCopy(this.SelectedLocation);
    }

    private bool CanExecuteAddSingleLocation()
    {
      // Beds cannot take children, and both the kind name and the node name must be non-blank
      // after trimming.
      return this.SelectedSite is not null && this.SelectedLocation is not null && this.SelectedLocation.Kind != UiModelKind.Bed && this.singleInputNumber > 0 && !string.IsNullOrEmpty(this.name?.Trim()) && !string.IsNullOrEmpty(this.nodeName?.Trim());
    }

    private bool CanExecuteAddMultipleLocation()
    {
      bool singleLocationPossible;
      bool multipleLocationPossible;
      if (this.SelectedSite is not null && this.SelectedLocation is not null && this.SelectedLocation.Kind != UiModelKind.Bed)
      {
        singleLocationPossible = this.BuildingsInputNumber.ToInt32() > 0 || this.FloorsInputNumber.ToInt32() > 0 || this.CorridorsInputNumber.ToInt32() > 0 || this.RoomsInputNumber.ToInt32() > 0 || this.BedsInputNumber.ToInt32() > 0 || this.ToiletsInputNumber.ToInt32() > 0;
      }
      else
      {
        singleLocationPossible = false;
      }

      if (this.SelectedSite is not null && this.SelectedLocation is not null && this.SelectedLocation.Kind != UiModelKind.Bed)
      {
        multipleLocationPossible = this.BuildingsInputNumber.ToInt32() > 0;
      }
      else
      {
        multipleLocationPossible = false;
      }

      // For a Custom parent only the Buildings count enables the command; for other parents any of
      // the six counts above zero does.
      return this.SelectedLocation?.Kind == UiModelKind.Custom ? multipleLocationPossible : singleLocationPossible;
    }

    private void AddSingleLocation()
    {
      // Single throws unless exactly one filtered kind has the entered name; with no Kind set the
      // new node is Custom.
      var modelKind = this.Kind != null
        ? this.FilteredLocationKinds.Single(o => o.Name == this.name).Kind
        : UiModelKind.Custom;
      var locationToAdd = new LocationExModel
      {
        Name = this.nodeName,
        CustomKind = this.name,
        Kind = modelKind
      };

      SystemSetupFacade.Instance.AddSingleLocationData(this.SelectedSite, LocationExConverter.Convert(this.SelectedLocation), locationToAdd, this.singleInputNumber)
        .ContinueWith(
          task =>
          {
            // task.Result rethrows a faulted call, so on failure this continuation faults. The
            // next continuation has no options, so it still runs and clears IsBusy.
            var updates = task.Result.Select(item => LocationExConverter.Convert(item));
            // updates is a lazy Select, so it is enumerated again here and in FirstOrDefault
            // below; the lookup matches by Id among the top-level Locations.
            this.Locations.AddRange(updates);
            var added = this.Locations.SingleOrDefault(item => item.Id == updates.FirstOrDefault().Id);
            this.ExpandAndSelectOnUpdate(added);
          },
          TaskScheduler.FromCurrentSynchronizationContext())
        .ContinueWith(
          completed =>
          {
            this.IsBusy = false;
          },
          TaskScheduler.FromCurrentSynchronizationContext());

      // Both continuations are queued on this same UI context and cannot run until this method
      // returns, so IsBusy = true always comes before the reset to false.
      this.ClearInputNumbersAndRemoveFaults();
      this.IsBusy = true;
    }

    private void SearchLocationsCommand()
    {
      // The search runs as queued dispatcher work. Results are cleared first, so an empty search
      // text with no organization filter leaves an empty list.
      Facades.Dispatcher.BeginInvoke(() =>
      {
        this.SearchedLocations.Clear();
        if (string.IsNullOrEmpty(this.SearchText) && this.filterOrganizations.Count == 0)
        {
          return;
        }

        // Matching is a case-insensitive substring test; empty search text matches every name, so
        // the organization filter alone can drive the search.
        var searchText = (this.SearchText ?? string.Empty).ToLowerInvariant();
        var filteredSearchResult = this.Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations))
                                               .Where(search => search.Name.ToLowerInvariant().Contains(searchText));
        if (this.filterOrganizations.Count > 0)
        {
          // Selected organizations include their descendants. A location passes if any of its
          // organizations' Ids is in that set, and the lazy query is re-evaluated for each
          // location.
          var organizations = this.filterOrganizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Select(org => org.Id);
          filteredSearchResult = filteredSearchResult.Where(loc => loc.Organizations.Any(org => organizations.Contains(org.Id)));
        }

        this.SearchedLocations.AddRange(filteredSearchResult);
      });
    }

    private void OnLocationUpdated(NotificationData data)
    {
      // Notifications raised by this session's own originator are ignored.
      if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
      {
        var location = LocationNotification.Parse(data);
        int id = location.LocationId;

        // SingleOrDefault throws if the flattened tree holds two nodes with the same Id; unknown
        // Ids are ignored.
        var viewModel = this.Locations.SelectMany(item => item.FlattenHierarchy(model => model.Locations)).SingleOrDefault(item => item.Id == id);
        if (viewModel is not null)
        {
          SystemSetupFacade.Instance.GetLocationEx(viewModel.Id, this.SelectedSite).ContinueWith(
            task =>
            {
              // The name is compared before Project overwrites it. The branch is re-sorted only
              // when the name changed. The callback sets subscribeUpdating while the projection
              // runs.
              var hasNameChanged = viewModel.Name != task.Result.Name;
              LocationExConverter.Project(task.Result, viewModel, protect => { this.subscribeUpdating = protect; });
              if (hasNameChanged)
              {
                this.SortLocationTreeBranch(viewModel.Parent);
              }
            },
            TaskScheduler.FromCurrentSynchronizationContext());
        }
      }
    }

    private void AddMultiple()
    {
      // Each entry is (API kind, count, custom kind name) for one level, or null when that level's
      // count is zero.
      var inputItems = new List<Tuple<ApiLocationKind, int, string>>
      {
        this.buildingsInputNumber != 0 ? new Tuple<ApiLocationKind, int, string>(ApiLocationKind.Building, this.buildingsInputNumber, this.FilteredLocationCustomKindForBuilding.Name) : null, // Building
        this.floorsInputNumber != 0 ? new Tuple<ApiLocationKind, int, string>(ApiLocationKind.Floor, this.floorsInputNumber, this.FilteredLocationCustomKindForFloor.Name) : null, // Floor
        this.corridorsInputNumber != 0 ? new Tuple<ApiLocationKind, int, string>(ApiLocationKind.Corridor, this.corridorsInputNumber, this.FilteredLocationCustomKindForCorridor.Name) : null, // Corridor
        this.roomsInputNumber != 0 ? new Tuple<ApiLocationKind, int, string>(ApiLocationKind.Room, this.roomsInputNumber, this.FilteredLocationCustomKindForRoom.Name) : null, // Room
        this.bedsInputNumber != 0 ? new Tuple<ApiLocationKind, int, string>(ApiLocationKind.Bed, this.bedsInputNumber, this.FilteredLocationCustomKindForBed.Name) : null, // Bed
        this.toiletsInputNumber != 0 ? new Tuple<ApiLocationKind, int, string>(ApiLocationKind.Toilet, this.toiletsInputNumber, this.FilteredLocationCustomKindForToilet.Name) : null, // Toilet
      };

      // remove nulls
      inputItems.RemoveAll(item => item == null);

      // If every count was zero, the size check is skipped and the facade still receives the empty
      // list.
      var inputValues = inputItems.Select(item => item.Item2).ToList();
      if (inputValues.Any())
      {
        // The validation fault is added under a fixed key and the method returns before clearing
        // inputs, so the user can lower the counts.
        if (GetLocationTreeNodeCount(inputValues) > 4000)
        {
          this.ServiceFaultInfoHandler.AddFault("LocationTreeToLargeValidationFault", new ServiceFaultInfo(ServiceFaultKind.Validation, this.resourceManager.GetStringSafe("LocationsViewModel_AddMultiple_ValidationFault_ToManyNodes")));
          return;
        }
      }

      // The current child names are sent with the request; the list may become null through the ?.
      // operator.
      var nodeNamesToAdd = new List<string>();
      if (this.SelectedLocation is not null)
      {
        nodeNamesToAdd = this.SelectedLocation.Locations?.Select(item => item.Name).ToList();
      }
      else if(this.Organizations.Count > 0)
      {
        // With no selection but some organizations present, the children of the top-level node
        // with Id 0 are used instead.
        nodeNamesToAdd = this.Locations.Where(org => org.Id == 0).FirstOrDefault().Locations?.Select(item => item.Name).ToList();
      }

      // The success event is raised as soon as the request is issued, before the service has
      // answered.
      this.AddMultipleLocationsSucceeded?.Invoke(this, EventArgs.Empty);
      this.ClearInputNumbersAndRemoveFaults();
      this.IsBusy = true;
      SystemSetupFacade.Instance.AddMultipleLocationData(this.SelectedSite, LocationExConverter.Convert(this.SelectedLocation), inputItems, nodeNamesToAdd)
        .ContinueWith(
        task =>
        {
          var updates = task.Result.Select(item => LocationExConverter.Convert(item));
          this.Locations.AddRange(updates);
          var added = this.Locations.SingleOrDefault(item => item.Id == updates.FirstOrDefault().Id);
          this.ExpandAndSelectOnUpdate(added);
        },
        TaskScheduler.FromCurrentSynchronizationContext())
        .ContinueWith(
          completed =>
          {
            this.IsBusy = false;
          },
          TaskScheduler.FromCurrentSynchronizationContext());
    }
  }
}
