/*
 * A shared, MEF-exported view model for setting up locations. It holds the selected site, unit,
 * location and beacon, the typed counts for adding one or many locations, and the collections the
 * views bind to. The constructor subscribes to Prism aggregator events and to string-keyed
 * PublishSubscribeFacade topics, most of which trigger RefreshLocationsAndOrganizations. It then
 * builds the commands with their CanExecute predicates and replays the last selected site. The
 * count and custom-kind properties call RaiseCanExecuteChanged on the add commands, so the buttons
 * re-check their predicates after each edit.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Comparers;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

[Export]
[PartCreationPolicy(CreationPolicy.Shared)]
public partial class LocationsViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
{
    /// <summary>
    /// Used only in the constructor, to subscribe to site and unit selection events.
    /// </summary>
    private readonly IEventAggregator eventAggregator;

    /// <summary>
    /// Looks up the localized title, statement and question keys passed to the confirmation-dialog
    /// commands.
    /// </summary>
    private readonly System.Resources.ResourceManager resourceManager = new (
        "Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource",
        System.Reflection.Assembly.GetExecutingAssembly());

    /// <summary>
    /// Each count field uses 0 to mean "nothing entered", and the matching string property shows an
    /// empty box for it.
    /// </summary>
    private int bedsInputNumber;

    private ObservableCollection<BeaconUiModel> beaconsMappedToSelectedLocation = new ();

    private int corridorsInputNumber;

    private int floorsInputNumber;

    private int buildingsInputNumber;

    private int toiletsInputNumber;

    private bool isBusy;

    private LocationExUiModel locationCopy;

    private LocationExUiModel locationCut;

    private int roomsInputNumber;

    private LocationExUiModel selectedLocation;

    private BeaconUiModel selectedBeacon;

    private ObservableCollection<OrganizationExUiModel> selectedOrganizations;

    private SiteModel selectedSite;

    private OrganizationExUiModel selectedUnit;

    private int singleInputNumber;

    private bool subscribeUpdating;

    private string beaconToMap;

    private ObservableCollection<OrganizationModel> filterOrganizations = new ();

    private ObservableCollection<BeaconUiModel> unmappedBeacons = new ();

    private string searchText = string.Empty;

    private IRegionManager regionManager;

    private string nodeName;

    private string name;

    private bool isNavigatedTo;

    private string kind;

    private bool needsSiteRefresh;

    private bool needsOrganizationRefresh;

    /// <summary>
    /// The custom kinds chosen for each level of a multiple add; their setters re-evaluate
    /// AddMultipleCommand.
    /// </summary>
    private LocationCustomKindNewModel locationKindBuilding;

    private LocationCustomKindNewModel locationKindFloor;

    private LocationCustomKindNewModel locationKindCorridor;

    private LocationCustomKindNewModel locationKindRoom;

    private LocationCustomKindNewModel locationKindBed;

    private LocationCustomKindNewModel locationKindToilet;

    private bool hasAnySyncedFromAup;

    /// <summary>
    /// The view model is shared and created by MEF, so the last-selected site and unit events are
    /// injected to restore the state chosen before this instance existed.
    /// </summary>
    [ImportingConstructor]
    public LocationsViewModel(
        IEventAggregator eventAggregatorIn,
        LastSiteSelectedEvent lastSiteSelectedEvent,
        LastUnitExSetupEvent lastUnitSetupEvent,
        IRegionManager regionManager)
    {
        this.eventAggregator = eventAggregatorIn;
        this.regionManager = regionManager;
        // The fault handler must exist before any view attaches, because FaultsChanged forwards
        // its add and remove calls straight to it.
        this.ServiceFaultInfoHandler = new ();

        // These handlers run on every later site or unit selection, independent of the replay at
        // the end of the constructor.
        this.eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.OnSiteSelected);
        this.eventAggregator.GetEvent<UnitExSetupEvent>().Subscribe(this.OnUnitSelected);
        // Keeps only the LocationKindModel members whose integer value is also defined in
        // LocationKindDataContract. This relies on the two enums sharing numeric values.
        this.LocationKindEnumValues = Enum.GetValues(typeof(LocationKindModel)).Cast<LocationKindModel>().Where(kind => Enum.IsDefined(typeof(Ascom.Unite.Services.DataContracts.LocationKindDataContract), (int)kind)).ToList();
        // TrackingArea and CheckPoint are never offered; Remove just returns false if the filter
        // above already dropped them.
        this.LocationKindEnumValues.Remove(LocationKindModel.TrackingArea);
        this.LocationKindEnumValues.Remove(LocationKindModel.CheckPoint);
        // Sorts by integer value, except that Building is always placed before Custom whatever
        // their numbers. For example, if Custom's value were lower than Building's, the list would
        // still show Building first; every other pair keeps numeric order. ToArray fixes the order
        // as a snapshot, so later changes to LocationKindEnumValues don't reach the view.
        this.LocationKinds.Source = this.LocationKindEnumValues.OrderBy(kind => kind, Comparison.With<LocationKindModel>((kind1, kind2) =>
                kind1 == LocationKindModel.Building && kind2 == LocationKindModel.Custom ? -1
                : kind1 == LocationKindModel.Custom && kind2 == LocationKindModel.Building ? 1
                : Comparer<int>.Default.Compare((int)kind1, (int)kind2)))
            .ToArray();

        // Written to the backing field, so no change notification is raised; the unit stays null
        // when no unit had been selected.
        var unitPayload = lastUnitSetupEvent.Payload;
        this.selectedUnit = unitPayload == null ? null : OrganizationExConverter.Convert(unitPayload);

        // The whole topic string, name plus GUID, is the key and must match the publisher's text
        // exactly. The payload is ignored and a full refresh of locations and organizations is
        // done.
        PublishSubscribeFacade.Instance.Subscribe(
            "LocationsRefreshed B829C435-30B1-41E8-BF99-01EFDF0FED80",
            data =>
            {
                this.RefreshLocationsAndOrganizations();
            },
            false);

        PublishSubscribeFacade.Instance.Subscribe(
            "LocationToOrganizationUpdated C698B5B5-592E-41CF-9BF3-5AD845A4EA26",
            data =>
            {
                this.RefreshLocationsAndOrganizations();
            },
            false);

        // Unlike the other refresh topics, this one passes its payload on to OnLocationUpdated.
        PublishSubscribeFacade.Instance.Subscribe(
            "LocationUpdated 843A9F6D-D114-4E8D-8684-DDA5D731CBEA",
            this.OnLocationUpdated,
            false);

        PublishSubscribeFacade.Instance.Subscribe(
           "SwingOperationUpdated 867F3C4A-F923-4943-ACA7-CED78AEF0353",
           data =>
           {
               this.RefreshLocationsAndOrganizations();
           },
           false);

        // Multiple
        this.AddMultipleCommand = new DelegateCommand(this.AddMultiple, this.CanExecuteAddMultipleLocation);
        this.CancelAddMultipleCommand = new (this.ClearInputNumbersAndRemoveFaults);

        // Single
        this.AddSingleCommand = new DelegateCommand(this.AddSingleLocation, this.CanExecuteAddSingleLocation);
        this.CancelAddSingleCommand = new (this.CancelAddSingle);

        this.SearchCommand = new (this.SearchLocationsCommand);

        // The confirmation dialog is offered only when a location is selected, its Id is nonzero
        // and it is not marked IsSyncedFromAup. The dialog outcome goes to
        // OnCreateConditionalSowConfirmationDialogResult.
        this.DeleteCommand = CommonDialogHelpers.CreateConditionalShowConfirmationDialogCommand(
            this.resourceManager,
            "Locations.Confirmation.DeleteLocation.Title",
            "Locations.Confirmation.DeleteLocation.Statement",
            "Locations.Confirmation.DeleteLocation.Question",
            this.OnCreateConditionalSowConfirmationDialogResult,
            () => this.SelectedLocation != null && this.SelectedLocation.Id != 0 &&
                  !this.SelectedLocation.IsSyncedFromAup);

        // Cut/Copy
        this.CopyCommand = new (this.Copy, this.CanExecuteCopy);
        this.CutCommand = new (this.Cut, this.CanExecuteCut);
        this.PasteCommand = new (this.Paste, this.CanExecutePaste);
        // This confirmation has no predicate of its own; its result is handled by
        // OnCreateShowConfirmationDialogResult.
        this.PasteCommandConfirmation = CommonDialogHelpers.CreateShowConfirmationDialogCommand(
            this.resourceManager,
            "Locations.Confirmation.PasteRename.Title",
            "Locations.Confirmation.PasteRename.Statement",
            "Locations.Confirmation.PasteRename.Question",
            this.OnCreateShowConfirmationDialogResult);

        // The organization or beacon the command acts on arrives as the command parameter, typed
        // by the DelegateCommand's generic argument.
        this.AddLocationToOrganizationCommand =
            new (this.AddLocationToOrganization, this.CanExecuteAddLocationToOrganization);
        this.RemoveLocationFromOrganizationCommand = new (
            this.RemoveLocationFromOrganization,
            this.CanExecuteRemoveLocationFromOrganization);

        this.AddBeaconToLocationCommand = new (this.AddBeaconToLocation, this.CanExecuteAddBeaconToLocation);
        this.DeleteBeconFromLocationCommand = new (
            this.DeleteBeaconFromLocation,
            this.CanExecuteDeleteBeaconFromLocation);

        // All five custom-kind topics pass their payload to RefreshLocationCustomKinds. Updated,
        // InUse and NotInUse share one GUID suffix, but their name prefixes keep the keys
        // distinct.
        PublishSubscribeFacade.Instance.Subscribe(
            "LocationCustomKindAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
            data =>
            {
                this.RefreshLocationCustomKinds(data);
            },
            false);
        PublishSubscribeFacade.Instance.Subscribe(
            "LocationCustomKindUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
            data =>
            {
                this.RefreshLocationCustomKinds(data);
            },
            false);
        PublishSubscribeFacade.Instance.Subscribe(
            "LocationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
            data =>
            {
                this.RefreshLocationCustomKinds(data);
            },
            false);
        PublishSubscribeFacade.Instance.Subscribe(
            "LocationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
            data =>
            {
                this.RefreshLocationCustomKinds(data);
            },
            false);
        PublishSubscribeFacade.Instance.Subscribe(
            "LocationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
            data =>
            {
                this.RefreshLocationCustomKinds(data);
            },
            false);

        // Replayed last, after every subscription and command exists, so that OnSiteSelected can
        // use them for the restored site.
        this.OnSiteSelected(lastSiteSelectedEvent.Payload);

        // Raised once so bindings read the initial SelectedLocation after construction.
        this.OnPropertyChanged(() => this.SelectedLocation);
    }

    public event EventHandler<NotifyServiceFaultEventArgs> FaultsChanged
    {
        add => this.ServiceFaultInfoHandler.FaultsChanged += value;
        remove => this.ServiceFaultInfoHandler.FaultsChanged -= value;
    }

    /// <summary>
    /// Raised to tell listeners that a multiple add has completed.
    /// </summary>
    public event EventHandler<EventArgs> AddMultipleLocationsSucceeded;

    public event EventHandler BeforeSort;

    public DelegateCommand AddMultipleCommand { get; }

    public DelegateCommand SearchCommand { get; private set; }

    public DelegateCommand SetSelectedCommand { get; private set; }

    public DelegateCommand CancelAddMultipleCommand { get; private set; }

    public DelegateCommand AddSingleCommand { get; }

    public DelegateCommand CancelAddSingleCommand { get; private set; }

    public DelegateCommand CutCommand { get; }

    public DelegateCommand CopyCommand { get; }

    public DelegateCommand PasteCommand { get; }

    public DelegateCommand PasteCommandConfirmation { get; }

    public DelegateCommand DeleteCommand { get; }

    public DelegateCommand<OrganizationExUiModel> AddLocationToOrganizationCommand { get; }

    public DelegateCommand<OrganizationExUiModel> RemoveLocationFromOrganizationCommand { get; }

    public DelegateCommand<string> AddBeaconToLocationCommand { get; }

    public DelegateCommand<BeaconUiModel> DeleteBeconFromLocationCommand { get; }

    public ObservableCollection<LocationCustomKindNewModel> LocationCustomKinds { get; } = new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationCustomKinds { get; } = new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationCustomKindsForBuilding { get; } =
        new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationCustomKindsForFloor { get; } =
        new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationCustomKindsForCorridor { get; } =
        new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationCustomKindsForRoom { get; } = new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationCustomKindsForBed { get; } = new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationCustomKindsForToilet { get; } =
        new ();

    public ObservableCollection<LocationCustomKindNewModel> FilteredLocationKinds { get; } = new ();

    /// <summary>
    /// Locations and SearchedLocations are separate lists, so a search can show a subset without
    /// altering the full list.
    /// </summary>
    public ObservableCollection<LocationExUiModel> Locations { get; } = new ();

    public ObservableCollection<LocationExUiModel> SearchedLocations { get; } = new ();

    public ObservableCollection<OrganizationExUiModel> Organizations { get; } = new ();

    /// <summary>
    /// Its Source is the ordered kind array built in the constructor.
    /// </summary>
    public CollectionViewSource LocationKinds { get; } = new ();

    public List<LocationKindModel> LocationKindEnumValues { get; } = new ();

    /// <summary>
    /// The setter parses the text with int.TryParse, which uses the current culture, and stores 0
    /// when parsing fails. The getter shows the value only when it is above zero. For example,
    /// "abc" is stored as 0 and shown as an empty box, while "-3" is stored as -3 but also shown
    /// empty, because the getter hides values that are not positive.
    /// </summary>
    public string BuildingsInputNumber
    {
        get => this.buildingsInputNumber > 0 ? this.buildingsInputNumber.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            // Notification and the CanExecute re-check run on every set, even when the parsed
            // value is unchanged.
            this.buildingsInputNumber = int.TryParse(value, out var number) ? number : 0;
            this.OnPropertyChanged(() => this.BuildingsInputNumber);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public string FloorsInputNumber
    {
        get => this.floorsInputNumber > 0 ? this.floorsInputNumber.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            this.floorsInputNumber = int.TryParse(value, out var number) ? number : 0;
            this.OnPropertyChanged(() => this.FloorsInputNumber);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public string CorridorsInputNumber
    {
        get => this.corridorsInputNumber > 0 ? this.corridorsInputNumber.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            this.corridorsInputNumber = int.TryParse(value, out var number) ? number : 0;
            this.OnPropertyChanged(() => this.CorridorsInputNumber);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public string RoomsInputNumber
    {
        get => this.roomsInputNumber > 0 ? this.roomsInputNumber.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            this.roomsInputNumber = int.TryParse(value, out var number) ? number : 0;
            this.OnPropertyChanged(() => this.RoomsInputNumber);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public string BedsInputNumber
    {
        get => this.bedsInputNumber > 0 ? this.bedsInputNumber.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            this.bedsInputNumber = int.TryParse(value, out var number) ? number : 0;
            this.OnPropertyChanged(() => this.BedsInputNumber);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public string ToiletsInputNumber
    {
        get => this.toiletsInputNumber > 0 ? this.toiletsInputNumber.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            this.toiletsInputNumber = int.TryParse(value, out var number) ? number : 0;
            this.OnPropertyChanged(() => this.ToiletsInputNumber);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Same parsing rules as the multiple counts, but this count re-evaluates AddSingleCommand
    /// instead.
    /// </summary>
    public string SingleInputNumber
    {
        get => this.singleInputNumber > 0 ? this.singleInputNumber.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        set
        {
            this.singleInputNumber = int.TryParse(value, out var number) ? number : 0;
            this.OnPropertyChanged(() => this.SingleInputNumber);
            this.AddSingleCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// SetProperty raises PropertyChanged only when the value differs. The OnPropertyChanged call
    /// after it raises the event again on every set, and the AddMultiple predicate is then
    /// re-checked.
    /// </summary>
    public LocationCustomKindNewModel FilteredLocationCustomKindForBuilding
    {
        get => this.locationKindBuilding;

        set
        {
            this.SetProperty(ref this.locationKindBuilding, value, nameof(this.FilteredLocationCustomKindForBuilding));
            this.OnPropertyChanged(() => this.FilteredLocationCustomKindForBuilding);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public LocationCustomKindNewModel FilteredLocationCustomKindForFloor
    {
        get => this.locationKindFloor;

        set
        {
            this.SetProperty(ref this.locationKindFloor, value, nameof(this.FilteredLocationCustomKindForFloor));
            this.OnPropertyChanged(() => this.FilteredLocationCustomKindForFloor);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public LocationCustomKindNewModel FilteredLocationCustomKindForCorridor
    {
        get => this.locationKindCorridor;

        set
        {
            this.SetProperty(ref this.locationKindCorridor, value, nameof(this.FilteredLocationCustomKindForCorridor));
            this.OnPropertyChanged(() => this.FilteredLocationCustomKindForCorridor);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public LocationCustomKindNewModel FilteredLocationCustomKindForRoom
    {
        get => this.locationKindRoom;

        set
        {
            this.SetProperty(ref this.locationKindRoom, value, nameof(this.FilteredLocationCustomKindForRoom));
            this.OnPropertyChanged(() => this.FilteredLocationCustomKindForRoom);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public LocationCustomKindNewModel FilteredLocationCustomKindForBed
    {
        get => this.locationKindBed;

        set
        {
            this.SetProperty(ref this.locationKindBed, value, nameof(this.FilteredLocationCustomKindForBed));
            this.OnPropertyChanged(() => this.FilteredLocationCustomKindForBed);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    public LocationCustomKindNewModel FilteredLocationCustomKindForToilet
    {
        get => this.locationKindToilet;

        set
        {
            this.SetProperty(ref this.locationKindToilet, value, nameof(this.FilteredLocationCustomKindForToilet));
            this.OnPropertyChanged(() => this.FilteredLocationCustomKindForToilet);
            this.AddMultipleCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Setting the text only stores it and notifies; filtering happens when SearchCommand runs.
    /// </summary>
    public string SearchText
    {
        get => this.searchText;
        set
        {
            this.searchText = value;
            this.OnPropertyChanged(() => this.SearchText);
        }
    }
}
}
