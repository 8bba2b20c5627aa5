namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel.Composition;
  using System.Diagnostics;
  using System.Globalization;
  using System.Linq;
  using System.Reflection;
  using System.Resources;
  using System.ServiceModel;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Input;

  using AutoMapper;

  using Ascom.Unite.Presentation.Common;
  using Ascom.Unite.Presentation.Common.Helpers;
  using Ascom.Unite.Presentation.DataCache;
  using Ascom.Unite.Presentation.Events;
  using Ascom.Unite.Presentation.Extensions;
  using Ascom.Unite.Presentation.Facades;
  using Ascom.Unite.Presentation.Facades.Models;
  using Ascom.Unite.Presentation.Facades.NewModels;
  using Ascom.Unite.Presentation.SystemSetup.Converters;
  using Ascom.Unite.Presentation.SystemSetup.Models;
  using Ascom.Unite.Presentation.SystemSetup.NewModels;
  using ValidationObject = Ascom.Unite.Presentation.SystemSetup.Models.ValidationObject;
  using Ascom.Unite.Presentation.SystemSetup.Resources;
  using Ascom.Unite.Presentation.SystemSetup.Views.AlertTemplate;
  using Ascom.Unite.Presentation.SystemSetup.Views.RoundingTimer;
  using Ascom.Unite.Presentation.ViewModels;
  using Ascom.Unite.Services.Commands;
  using Ascom.Unite.Services.Commands.Commands;
  using Ascom.Unite.Services.Commands.DataContracts;
  using Ascom.Unite.Services.Commands.Queries;
  using Ascom.Unite.Services.Commands.QueryResults;
  using Ascom.Unite.Services.DataContracts;
  using Ascom.Unite.Services.DataContracts.Notification;
  using Ascom.Unite.Services.DataContracts.ServiceFaults;
  using Ascom.Unite.UtilityLibrary.Comparers;
  using Ascom.Unite.UtilityLibrary.Extensions;

  using Prism.Commands;
  using Prism.Events;
  using Prism.Regions;

  /// <summary>
  /// Organizational structure and rounding timer handling.
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class OrganizationViewModel : ValidationObject, INavigationAware
  {
    /// <summary>
    /// The tab index for the default tab.
    /// </summary>
    private const int TabIndexForDefault = 0;

    /// <summary>
    /// The tab index for the alert templates tab.
    /// </summary>
    private const int TabIndexForAlertTemplates = 1;

    /// <summary>
    /// The tab index for the timers tab.
    /// </summary>
    private const int TabIndexForTimers = 2;

    /// <summary>
    /// The refresh organizations busy wait source.
    /// </summary>
    private const string RefreshOrganizationsSource = "RefreshOrganizations";

    /// <summary>
    /// The update organizations busy wait source.
    /// </summary>
    private const string UpdateOrganizationsSource = "UpdateOrganizations";

    /// <summary>
    /// The refresh rounding timer busy wait source.
    /// </summary>
    private const string RefreshRoundingTimersSource = "RefreshRoundingTimers";

    /// <summary>
    /// The add alert template busy wait key.
    /// </summary>
    private const string AddAlertTemplateKey = "AddAlertTemplate";

    /// <summary>
    /// The resource manager.
    /// </summary>
    private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

    /// <summary>
    /// The event aggregator.
    /// </summary>
    private readonly IEventAggregator eventAggregator;

    /// <summary>
    /// The organization tree.
    /// </summary>
    private readonly ObservableCollection<OrganizationExUiModel> organizations = new ObservableCollection<OrganizationExUiModel>();

    /// <summary>
    /// Wait indicator for async actions.
    /// </summary>
    private readonly BusyWaiter busyWaiter = new BusyWaiter();

    /// <summary>
    /// The alert templates in collection.
    /// </summary>
    private readonly ObservableCollection<AlertTemplate.AlertTemplateViewModel> alertTemplates = new ObservableCollection<AlertTemplate.AlertTemplateViewModel>();

    /// <summary>
    /// The all alert template contracts.
    /// </summary>
    private readonly List<AlertTemplateContract> allAlertTemplateContracts = new List<AlertTemplateContract>();

    /// <summary>
    /// The rounding timers available in the scenario.
    /// </summary>
    private readonly ObservableCollection<RoundingTimerNewModel> roundingTimers = new ObservableCollection<RoundingTimerNewModel>();

    /// <summary>
    /// The rounding timer copy.
    /// </summary>
    private RoundingTimerNewModel roundingTimerCopy;

    /// <summary>
    /// The selected rounding timer.
    /// </summary>
    private RoundingTimerNewModel selectedRroundingTimer;

    /// <summary>
    /// The organization selected for copying rounding timers.
    /// </summary>
    private OrganizationUiModel roundingTimerCopyItem;

    /// <summary>
    /// The selected site.
    /// </summary>
    private SiteModel selectedSite;

    /// <summary>
    /// The selected organization.
    /// </summary>
    private OrganizationExUiModel selectedOrganization;

    /// <summary>
    /// The custom kind of the selected organization at the time of selection.
    /// </summary>
    private string selectedOrganizationCustomKind;

    /// <summary>
    /// The organization copy.
    /// </summary>
    private OrganizationExUiModel organizationCopy;

    /// <summary>
    /// The organization cut.
    /// </summary>
    private OrganizationExUiModel organizationCut;

    /// <summary>
    /// Whether a site based alert template license exists.
    /// </summary>
    private bool alertTemplateSiteLicenseExists;

    /// <summary>
    /// Whether an ehr integration exists.
    /// </summary>
    private bool hasEhrIntegration;

    /// <summary>
    /// The selected tab index.
    /// </summary>
    private int selectedTabIndex;

    /// <summary>
    /// Whether the view is currently navigated to.
    /// </summary>
    private bool isNavigatedTo;

    /// <summary>
    /// Whether the site needs a refresh.
    /// </summary>
    private bool needsSiteRefresh;

    /// <summary>
    /// Whether the organizations need a refresh.
    /// </summary>
    private bool needsOrganizationRefresh;

    /// <summary>
    /// The organization selected for alert template copy.
    /// </summary>
    private OrganizationUiModel organizationSelectedForAlertTemplateCopy;

    /// <summary>
    /// Whether an update is in progress that must not trigger change handling.
    /// </summary>
    private bool subscribeUpdating;

    /// <summary>
    /// The total number of unit based alert template licenses.
    /// </summary>
    private int alertTemplateUnitLicensesTotal;

    /// <summary>
    /// The number of unit based alert template licenses in use.
    /// </summary>
    private int alertTemplateUnitLicensesUtilized;

    /// <summary>
    /// The number of departments to be added.
    /// </summary>
    private int departmentsInputNumber;

    /// <summary>
    /// The number of units to be added.
    /// </summary>
    private int unitsInputNumber;

    /// <summary>
    /// The node name.
    /// </summary>
    private string nodeName;

    /// <summary>
    /// The name.
    /// </summary>
    private string name;

    /// <summary>
    /// The region manager.
    /// </summary>
    private IRegionManager regionManager;

    /// <summary>
    /// The selected alert template.
    /// </summary>
    private AlertTemplate.AlertTemplateViewModel selectedAlertTemplate;

    /// <summary>
    /// The unit based alert template license entries.
    /// </summary>
    private List<LicenseEntry> alertTemplateUnitLicenses = new List<LicenseEntry>();

    /// <summary>
    /// The convert kind button text.
    /// </summary>
    private string convertKindButtonText;

    /// <summary>
    /// The convert kind command.
    /// </summary>
    private DelegateCommand convertKindCommand;

    /// <summary>
    /// Whether converting the kind is possible.
    /// </summary>
    private bool convertKindPossible;

    /// <summary>
    /// Initializes a new instance of the <see cref="OrganizationViewModel"/> class.
    /// </summary>
    /// <param name="eventAggregatorIn">
    /// The event aggregator for the application.
    /// </param>
    /// <param name="regionManager">The region manager.</param>
    /// <param name="lastSiteSelectedEvent">
    /// The last site selected event.
    /// </param>
    [ImportingConstructor]
    public OrganizationViewModel(IEventAggregator eventAggregatorIn, IRegionManager regionManager, LastSiteSelectedEvent lastSiteSelectedEvent)
    {
      this.eventAggregator = eventAggregatorIn;

      this.regionManager = regionManager;

      this.eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.OnSiteSelected);

      PublishSubscribeFacade.Instance.Subscribe("Timer added {0C296E59-28CD-4D2D-AC89-6E7AEA8BA6CD}", new Action<NotificationData>(this.OnRoundingTimerChange));
      PublishSubscribeFacade.Instance.Subscribe("Timer added {D1C9DD1B-F5B8-45DF-A326-9291CED67435}", new Action<NotificationData>(this.OnRoundingTimerChange));
      PublishSubscribeFacade.Instance.Subscribe("Timer deleted {3CB87C33-240E-4540-B3B3-DBDB18B83F7D}", new Action<NotificationData>(this.OnRoundingTimerChange));
      PublishSubscribeFacade.Instance.Subscribe("LicenseUtilizationChanged c2655706-972c-4495-85c9-97ffc124f6e0", new Action<NotificationData>(this.OnLicenseUtilizationChanged));
      PublishSubscribeFacade.Instance.Subscribe("LicenseUpdated c2655706-972c-4495-85c9-97ffc124f6e0", new Action<NotificationData>(this.OnLicenseStatusChanged));
      PublishSubscribeFacade.Instance.Subscribe("IntegrationsNeedsRefresh 06186DB6-CC01-42B6-98B8-8A30BFE49067", new Action<NotificationData>(this.IntegrationsRefreshed));

      this.AddMultipleCommand = new DelegateCommand(this.AddMultipleOrganizations, () => this.SelectedSite != null && this.departmentsInputNumber > 0);
      this.AddSingleCommand = new DelegateCommand(this.AddSingleOrganization, () => this.SelectedSite != null && this.unitsInputNumber > 0 && !string.IsNullOrEmpty(this.name?.Trim()) && !string.IsNullOrEmpty(this.nodeName?.Trim()));

      this.CutCommand = new DelegateCommand(this.CutOrganization, () => this.SelectedOrganization != null && this.SelectedOrganization.Id != 0 && !this.SelectedOrganization.IsSyncedFromAup);
      this.CopyCommand = new DelegateCommand(this.CopyOrganization, () => this.SelectedOrganization != null && this.SelectedOrganization.Id != 0 && !this.SelectedOrganization.IsSyncedFromAup);
      this.PasteCommand = new DelegateCommand(this.PasteOrganization, this.CanPaste);
      this.DeleteCommand = CommonDialogHelpers.CreateConditionalShowConfirmationDialogCommand(
        this.resourceManager,
        "Organizations.Confirmation.Delete.Title",
        "Organizations.Confirmation.Delete.Statement",
        "Organizations.Confirmation.Delete.Question",
        this.DeleteOrganization,
        () => this.SelectedOrganization != null && this.SelectedOrganization.Id != 0 && !this.SelectedOrganization.IsSyncedFromAup);

      // Rounding timers
      this.RoundingTimerAddCommand = new DelegateCommand(() => this.AddRoundingTimer(), () => this.HasSelectedUnit);
      this.RoundingTimerDeleteCommand = new DelegateCommand(this.DeleteRoundingTimer, () => this.SelectedRoundingTimer != null && !this.SelectedRoundingTimer.IsDefault);
      this.RoundingTimerCopyCommand = new DelegateCommand(this.CopyRoundingTimer, () => this.SelectedOrganization != null && this.SelectedOrganization.Id != 0 && this.RoundingTimerCopyItem != null);
      this.RoundingTimerEditCommand = new DelegateCommand(() => this.AddRoundingTimer(this.SelectedRoundingTimer), () => this.SelectedRoundingTimer != null);
      this.RoundingTimerActivateCommand = new DelegateCommand<bool?>(this.ActivateRoundingTimer);
      this.RoundingTimerUpCommand = new DelegateCommand(() => this.MoveTimer(true), () => this.OkToMove(true));
      this.RoundingTimerDownCommand = new DelegateCommand(() => this.MoveTimer(false), () => this.OkToMove(false));

      // Alert template
      this.AlertTemplateAddCommand = new DelegateCommand<AlertTemplate.AlertTemplateViewModel>(async at => await this.AddTemplateAsync(), at => this.HasSelectedOrganization && this.HasAlertTemplateLicense);
      this.AlertTemplateEditCommand = new DelegateCommand<AlertTemplate.AlertTemplateViewModel>(async at => await this.UpdateAlertTemplateAsync(at), at => this.IsUnitAndAlertTemplateSelected);
      this.AlertTemplateDeleteCommand = CommonDialogHelpers.CreateConditionalShowConfirmationDialogCommand(
        this.resourceManager,
        "AlertTemplate_Confirmation_Delete_Title",
        "AlertTemplate_Confirmation_Delete_Statement",
        "AlertTemplate_Confirmation_Delete_Question",
        this.DeleteAlertTemplate,
        () => this.IsUnitAndAlertTemplateSelected);
      this.AlertTemplateCopyFromCommand = new DelegateCommand<AlertTemplate.AlertTemplateViewModel>(async at => await this.CopyAlertTemplateFrom(at), at => this.HasSelectedOrganization);

      // These subscriptions block until they are registered, unlike the ones above, which are not
      // awaited.
      PublishSubscribeFacade.Instance.Subscribe("AlertTemplateAdded 9E8D5842-79A7-45B8-BD6D-1918F9771FBA", this.AlertTemplateChangedElsewhereNotification).GetAwaiter().GetResult();
      PublishSubscribeFacade.Instance.Subscribe("AlertTemplateDeleted AE682839-4894-4FBC-AF80-CA37BC3F4D84", this.AlertTemplateChangedElsewhereNotification).GetAwaiter().GetResult();
      PublishSubscribeFacade.Instance.Subscribe("AlertTemplateUpdated AF66497B-3295-4054-A30B-8C23A93CEF97", this.AlertTemplateUpdatedElsewhereNotification).GetAwaiter().GetResult();

      PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", (NotificationData data) => this.RefreshOrganizationCustomKinds(data));
      PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", (NotificationData data) => this.RefreshOrganizationCustomKinds(data));
      PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", (NotificationData data) => this.RefreshOrganizationCustomKinds(data));
      PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", (NotificationData data) => this.RefreshOrganizationCustomKinds(data));
      PublishSubscribeFacade.Instance.Subscribe("OrganizationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", (NotificationData data) => this.RefreshOrganizationCustomKinds(data));

      // call for refresh
      this.OnSiteSelected(lastSiteSelectedEvent.Payload);

      // Raised once so bindings read the initial selection, which is still null if the first site
      // refresh was deferred.
      this.OnPropertyChanged(() => this.SelectedOrganization);
    }

    /// <summary>
    /// Event raised just before an update to the sort order is made on <see cref="Organizations"/>; required only because the collection needs to be sorted.
    /// </summary>
    public event EventHandler BeforeSort;

    /// <summary>
    /// Gets the add multiple.
    /// </summary>
    /// <value>
    /// The add multiple.
    /// </value>
    public DelegateCommand AddMultipleCommand { get; private set; }

    /// <summary>
    /// Gets the add single.
    /// </summary>
    /// <value>
    /// The add single.
    /// </value>
    public DelegateCommand AddSingleCommand { get; private set; }

    /// <summary>
    /// Gets the cut command.
    /// </summary>
    public DelegateCommand CutCommand { get; private set; }

    /// <summary>
    /// Gets the copy command.
    /// </summary>
    public DelegateCommand CopyCommand { get; private set; }

    /// <summary>
    /// Gets the paste command.
    /// </summary>
    public DelegateCommand PasteCommand { get; private set; }

    /// <summary>
    /// Gets the delete command.
    /// </summary>
    public DelegateCommand DeleteCommand { get; private set; }

    /// <summary>
    /// Gets the rounding timer delete command.
    /// </summary>
    /// <value>The rounding timer delete command.</value>
    public DelegateCommand RoundingTimerDeleteCommand { get; private set; }

    /// <summary>
    /// Gets the rounding timer add command.
    /// </summary>
    /// <value>The rounding timer add command.</value>
    public DelegateCommand RoundingTimerAddCommand { get; private set; }

    /// <summary>
    /// Gets the rounding timer copy command.
    /// </summary>
    /// <value>The rounding timer copy command.</value>
    public DelegateCommand RoundingTimerCopyCommand { get; private set; }

    /// <summary>
    /// Gets the rounding timer edit command.
    /// </summary>
    /// <value>The rounding timer edit command.</value>
    public DelegateCommand RoundingTimerEditCommand { get; private set; }

    /// <summary>
    /// Gets the rounding timer activate command.
    /// </summary>
    /// <value>The rounding timer activate command.</value>
    public DelegateCommand<bool?> RoundingTimerActivateCommand { get; private set; }

    /// <summary>
    /// Gets the rounding timer up command.
    /// </summary>
    /// <value>The rounding timer up command.</value>
    public DelegateCommand RoundingTimerUpCommand { get; private set; }

    /// <summary>
    /// Gets the rounding timer down command.
    /// </summary>
    /// <value>The rounding timer down command.</value>
    public DelegateCommand RoundingTimerDownCommand { get; private set; }

    /// <summary>
    /// Gets the alert template add command.
    /// </summary>
    /// <value>The alert template add command.</value>
    public DelegateCommand<AlertTemplate.AlertTemplateViewModel> AlertTemplateAddCommand { get; private set; }

    /// <summary>
    /// Gets the alert template edit command.
    /// </summary>
    /// <value>The alert template edit command.</value>
    public DelegateCommand<AlertTemplate.AlertTemplateViewModel> AlertTemplateEditCommand { get; private set; }

    /// <summary>
    /// Gets the alert template delete command.
    /// </summary>
    /// <value>The alert template delete command.</value>
    public DelegateCommand AlertTemplateDeleteCommand { get; private set; }

    /// <summary>
    /// Gets the alert template copy from command.
    /// </summary>
    /// <value>The alert template copy from command.</value>
    public DelegateCommand<AlertTemplate.AlertTemplateViewModel> AlertTemplateCopyFromCommand { get; private set; }

    /// <summary>
    /// Gets or sets the index of the selected tab.
    /// </summary>
    /// <value>
    /// The index of the selected tab.
    /// </value>
    public int SelectedTabIndex
    {
      get
      {
        return this.selectedTabIndex;
      }

      set
      {
        this.selectedTabIndex = value;
        this.OnPropertyChanged(() => this.SelectedTabIndex);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has ehr integration.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance has ehr integration; otherwise, <c>false</c>.
    /// </value>
    public bool HasEhrIntegration
    {
      get
      {
        return this.hasEhrIntegration;
      }

      set
      {
        this.hasEhrIntegration = value;
        this.OnPropertyChanged(() => this.HasEhrIntegration);
      }
    }

    /// <summary>
    /// Gets a value indicating whether there are any organizations synced from Active Unit Portal.
    /// </summary>
    /// <value>
    /// <c>true</c> if there are any organizations imported from AUP; otherwise, <c>false</c>.
    /// </value>
    public bool HasAnySyncedFromAup
    {
      get
      {
        return CacheFacade.Instance.Organizations.HasAnySyncedFromAup();
      }
    }

    /// <summary>
    /// Gets or sets the number of departments to be added.
    /// </summary>
    public string DepartmentsInputNumber
    {
      get
      {
        if (this.departmentsInputNumber <= 0)
        {
          return string.Empty;
        }

        return this.departmentsInputNumber.ToString(CultureInfo.CurrentUICulture);
      }

      set
      {
        this.departmentsInputNumber = int.TryParse(value, out var input) ? input : 0;

        this.OnPropertyChanged(() => this.DepartmentsInputNumber);
        this.AddMultipleCommand.RaiseCanExecuteChanged();
        this.AddSingleCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the number of units to be added.
    /// </summary>
    public string UnitsInputNumber
    {
      get
      {
        if (this.unitsInputNumber <= 0)
        {
          return string.Empty;
        }

        return this.unitsInputNumber.ToString(CultureInfo.CurrentUICulture);
      }

      set
      {
        this.unitsInputNumber = int.TryParse(value, out var input) ? input : 0;

        this.OnPropertyChanged(() => this.UnitsInputNumber);
        this.AddMultipleCommand.RaiseCanExecuteChanged();
        this.AddSingleCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the node name.
    /// </summary>
    /// <value>
    /// The name of the node.
    /// </value>
    public string NodeName
    {
      get
      {
        return this.nodeName ?? string.Empty;
      }

      set
      {
        this.nodeName = value;
        this.OnPropertyChanged(() => this.NodeName);
        this.AddMultipleCommand.RaiseCanExecuteChanged();
        this.AddSingleCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name
    {
      get
      {
        return this.name ?? string.Empty;
      }

      set
      {
        this.name = value;
        this.OnPropertyChanged(() => this.Name);
        this.AddSingleCommand.RaiseCanExecuteChanged();
        this.AddMultipleCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the selected site.
    /// </summary>
    /// <value>
    /// The selected site.
    /// </value>
    public SiteModel SelectedSite
    {
      get
      {
        return this.selectedSite;
      }

      set
      {
        this.selectedSite = value;
        this.OnPropertyChanged(() => this.SelectedSite);
      }
    }

    /// <summary>
    /// Gets or sets the selected organization.
    /// </summary>
    public OrganizationExUiModel SelectedOrganization
    {
      get
      {
        return this.selectedOrganization;
      }

      set
      {
        // The handler is moved from the old selection to the new one, so edits are saved only for
        // the node that is currently selected.
        if (this.selectedOrganization != null)
        {
          this.selectedOrganization.PropertyChanged -= this.SelectedOrganizationPropertyChanged;
        }

        this.selectedOrganization = value;
        // The custom kind at selection time is kept so that a CustomKind change event which
        // restores the same value is not sent to the server.
        this.selectedOrganizationCustomKind = this.selectedOrganization?.CustomKind ?? string.Empty;

        this.OnPropertyChanged("HasSelectedUnit");
        this.OnPropertyChanged("HasSelectedOrganization");

        // Converting is offered only for a non-unit node that has children, none of which have
        // children of their own, so exactly two levels are affected.
        ConvertKindPossible = this.selectedOrganization != null
          && this.selectedOrganization.Kind != OrganizationKindModel.Unit
          && this.selectedOrganization.Organizations.Count > 0
          && !this.selectedOrganization.Organizations.Any(item => item.Organizations.Any());
        ConvertKindButtonText = this.selectedOrganization?.Kind == OrganizationKindModel.Department ? "Convert to Custom" : "Convert to Department";

        if (this.selectedOrganization != null)
        {
          this.selectedOrganization.PropertyChanged += this.SelectedOrganizationPropertyChanged;
        }

        this.OnPropertyChanged(() => this.SelectedOrganization);
        this.CopyCommand.RaiseCanExecuteChanged();
        this.PasteCommand.RaiseCanExecuteChanged();
        this.CutCommand.RaiseCanExecuteChanged();
        this.DeleteCommand.RaiseCanExecuteChanged();

        // The timer status query runs only for real nodes. Its continuation has no scheduler, so
        // the property and tab index may be set off the UI thread.
        if (this.selectedOrganization != null && this.selectedOrganization.Id != 0)
        {
          // Get timer requirements status.
          CommandFacade.SendQuery<QueryResult>(new TimerFulfillmentQuery(this.selectedOrganization.Id))
            .ContinueWith((task) =>
            {
              if (!task.IsFaulted)
              {
                this.selectedOrganization.TimerRequirementsFulfilled = task.Result.Status == TimerFulfillmentState.RequirementsFulfilled;
                // The timers tab is left when the unit does not meet the timer requirements or the
                // status cannot be read.
                if (!this.selectedOrganization.TimerRequirementsFulfilled && this.SelectedTabIndex == OrganizationViewModel.TabIndexForTimers)
                {
                  // note: return to default tab
                  this.SelectedTabIndex = OrganizationViewModel.TabIndexForDefault;
                }
              }
              else
              {
                this.selectedOrganization.TimerRequirementsFulfilled = false;
                if (this.SelectedTabIndex == OrganizationViewModel.TabIndexForTimers)
                {
                  // note: return to default tab
                  this.SelectedTabIndex = OrganizationViewModel.TabIndexForDefault;
                }
              }
            });
        }

        this.RoundingTimerAddCommand.RaiseCanExecuteChanged();

        this.RefreshListThatContainsTheOrganizationsWithRoundingTimers();
        this.OnPropertyChanged(() => this.RoundingTimers);

        // A notification for a template outside the current selection sets this flag; the next
        // selection change reloads everything and not only this organization.
        if (this.AlertTemplatesNeedToBeRefreshed)
        {
          this.AlertTemplatesNeedToBeRefreshed = false;
          this.RefreshAlertTemplates();
          this.RefreshListThatContainsTheOrganizationsWithAlertTemplates();
        }
        else
        {
          this.RefreshAlertTemplatesByOrganization();
        }

        this.AlertTemplateAddCommand.RaiseCanExecuteChanged();
        this.SelectedAlertTemplate = null;

        // With nothing selected or the root selected, the custom kind region is navigated to its
        // list view.
        if ((this.selectedOrganization == null) || (this.selectedOrganization?.Id == 0))
        {
          this.regionManager.RequestNavigate("OrganizationCustomKindRegion", new Uri("OrganizationCustomKinds", UriKind.Relative));
        }
      }
    }

    /// <summary>
    /// Gets or sets the organization selected for copying.
    /// </summary>
    /// <value>
    /// The organization selected for copying.
    /// </value>
    public OrganizationUiModel RoundingTimerCopyItem
    {
      get
      {
        return this.roundingTimerCopyItem;
      }

      set
      {
        this.roundingTimerCopyItem = value;
        this.OnPropertyChanged(() => this.RoundingTimerCopyItem);
        this.RoundingTimerCopyCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the selected rounding timer.
    /// </summary>
    /// <value>
    /// The selected rounding timer.
    /// </value>
    public RoundingTimerNewModel SelectedRoundingTimer
    {
      get
      {
        return this.selectedRroundingTimer;
      }

      set
      {
        this.selectedRroundingTimer = value;
        this.OnPropertyChanged(() => this.SelectedRoundingTimer);
        this.RoundingTimerCopyCommand.RaiseCanExecuteChanged();
        this.RoundingTimerDeleteCommand.RaiseCanExecuteChanged();
        this.RoundingTimerEditCommand.RaiseCanExecuteChanged();
        this.RoundingTimerDownCommand.RaiseCanExecuteChanged();
        this.RoundingTimerUpCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the organization selected for copying.
    /// </summary>
    /// <value>
    /// The organization selected for copying.
    /// </value>
    public OrganizationUiModel OrganizationSelectedForAlertTemplateCopy
    {
      get
      {
        return this.organizationSelectedForAlertTemplateCopy;
      }

      set
      {
        if (!Equals(this.organizationSelectedForAlertTemplateCopy, value))
        {
          this.organizationSelectedForAlertTemplateCopy = value;
          this.OnPropertyChanged(() => this.OrganizationSelectedForAlertTemplateCopy);
          this.AlertTemplateCopyFromCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Gets the organization tree.
    /// </summary>
    /// <value>
    /// The organization items.
    /// </value>
    public ObservableCollection<OrganizationExUiModel> Organizations
    {
      get
      {
        return this.organizations;
      }
    }

    /// <summary>
    /// Gets the organizations that have rounding timers.
    /// </summary>
    public ObservableCollection<OrganizationUiModel> OrganizationsWithRoundingTimers { get; private set; } = new ObservableCollection<OrganizationUiModel>();

    /// <summary>
    /// Gets the organizations that have alert templates.
    /// </summary>
    public ObservableCollection<OrganizationUiModel> OrganizationsWithAlertTemplates { get; private set; } = new ObservableCollection<OrganizationUiModel>();

    /// <summary>
    /// Gets all organization custom kinds.
    /// </summary>
    public ObservableCollection<OrganizationCustomKindNewModel> OrganizationCustomKinds { get; } = new ObservableCollection<OrganizationCustomKindNewModel>();

    /// <summary>
    /// Gets the selectable organization custom kinds.
    /// </summary>
    public ObservableCollection<OrganizationCustomKindNewModel> FilteredOrganizationCustomKinds { get; } = new ObservableCollection<OrganizationCustomKindNewModel>();

    /// <summary>
    /// Gets the translation service.
    /// </summary>
    /// <value>
    /// The translation service.
    /// </value>
    public LocalizationResource LocalizedStrings { get; } = new LocalizationResource();

    /// <summary>
    /// Gets a value indicating whether an alert template license exists for the current site.
    /// </summary>
    /// <value>
    /// <c>true</c> if an alert template license exists for the current site; otherwise, <c>false</c>.
    /// </value>
    public bool HasAlertTemplateLicense
    {
      get
      {
        return this.alertTemplateSiteLicenseExists || this.alertTemplateUnitLicensesTotal > 0;
      }
    }

    /// <summary>
    /// Gets a value indicating whether an alert template license based on units only exists for the current site.
    /// </summary>
    /// <value>
    /// <c>true</c> if an alert template license based on units only exists for the current site; otherwise, <c>false</c>.
    /// </value>
    public bool HasAlertTemplateUnitLicense
    {
      get
      {
        return !this.alertTemplateSiteLicenseExists && this.alertTemplateUnitLicensesTotal > 0;
      }
    }

    /// <summary>
    /// Gets the unit based alert template license utilization message.
    /// </summary>
    /// <value>
    /// The unit based alert template license utilization message.
    /// </value>
    public string AlertTemplateUtilizationMessage
    {
      get
      {
        return string.Format(CultureInfo.InvariantCulture, LocalizationResource.AlertTemplate_LicenseUtilizationMessage, this.alertTemplateUnitLicensesUtilized, this.alertTemplateUnitLicensesTotal);
      }
    }

    /// <summary>
    /// Gets the rounding timers.
    /// </summary>
    public IEnumerable<RoundingTimerNewModel> RoundingTimers
    {
      get
      {
        // A null result rather than an empty sequence signals that nothing real is selected (no
        // node, or the synthetic root with Id 0).
        if ((this.SelectedOrganization == null) || (this.SelectedOrganization?.Id == 0))
        {
          return null;
        }

        // Timers with no organization id belong to every organization and are listed together with
        // the selected organization's own timers.
        return this.roundingTimers.Where(rt => rt.OrganizationId == this.SelectedOrganization.Id || rt.OrganizationId == null);
      }
    }

    /// <summary>
    /// Gets the alert templates.
    /// </summary>
    /// <value>
    /// The alert templates.
    /// </value>
    public IEnumerable<AlertTemplate.AlertTemplateViewModel> AlertTemplates
    {
      get
      {
        if (this.HasSelectedOrganization)
        {
          return this.alertTemplates.OrderBy(at => at.Name);
        }

        return null;
      }
    }

    /// <summary>
    /// Gets or sets the selected alert template.
    /// </summary>
    public AlertTemplate.AlertTemplateViewModel SelectedAlertTemplate
    {
      get
      {
        return this.selectedAlertTemplate;
      }

      set
      {
        if (!Equals(this.selectedAlertTemplate, value))
        {
          this.selectedAlertTemplate = value;

          this.OnPropertyChanged(() => this.SelectedAlertTemplate);

          this.AlertTemplateEditCommand.RaiseCanExecuteChanged();
          this.AlertTemplateDeleteCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Gets the busy waiter.
    /// </summary>
    /// <value>
    /// The busy waiter.
    /// </value>
    public BusyWaiter BusyWaiter
    {
      get
      {
        return this.busyWaiter;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the selected organization is a unit.
    /// </summary>
    public bool HasSelectedUnit
    {
      get
      {
        return this.SelectedOrganization != null &&
          this.SelectedOrganization.Id != 0 &&
          this.SelectedOrganization.Kind != OrganizationKindModel.Department &&
          this.SelectedOrganization.Kind != OrganizationKindModel.Site;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the a selected organization exists.
    /// </summary>
    public bool HasSelectedOrganization
    {
      get
      {
        return this.SelectedOrganization != null &&
          this.SelectedOrganization.Id != 0;
      }
    }

    /// <summary>
    /// Gets a value indicating whether alert templates need to be refreshed.
    /// </summary>
    public bool AlertTemplatesNeedToBeRefreshed { get; private set; }

    /// <summary>
    /// Gets or sets the organization copy, when copy/cut action is done.
    /// </summary>
    private OrganizationExUiModel OrganizationCopy
    {
      get
      {
        return this.organizationCopy;
      }

      set
      {
        this.organizationCopy = value;

        this.PasteCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the organization cut, when copy/cut action is done.
    /// </summary>
    private OrganizationExUiModel OrganizationCut
    {
      get
      {
        return this.organizationCut;
      }

      set
      {
        // Only one node is marked cut at a time; the previous one is unmarked before the new one
        // is set.
        if (this.organizationCut != null)
        {
          this.organizationCut.IsCut = false;
        }

        this.organizationCut = value;

        if (this.organizationCut != null)
        {
          this.organizationCut.IsCut = true;
        }

        this.PasteCommand.RaiseCanExecuteChanged();
      }
    }

    private bool IsUnitAndAlertTemplateSelected
    {
      get
      {
        return this.HasSelectedOrganization && this.SelectedAlertTemplate != null;
      }
    }

    /// <summary>
    /// Refreshes the with rounding timer list.
    /// </summary>
    public void RefreshListThatContainsTheOrganizationsWithRoundingTimers()
    {
      this.OrganizationsWithRoundingTimers.Clear();

      if (this.SelectedOrganization != null)
      {
        // The selected organization itself is excluded, so it is never offered as a source for
        // copying its own timers.
        var all = this.Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Where(item => item.Id != this.SelectedOrganization.Id);

        // Only organizations that own at least one timer are offered; the first is preselected, or
        // null when there are none.
        this.OrganizationsWithRoundingTimers.AddRange(all.Where(org => this.roundingTimers.Any(rt => rt.OrganizationId == org.Id)));
        this.RoundingTimerCopyItem = this.OrganizationsWithRoundingTimers.FirstOrDefault();
      }
    }

    /// <summary>
    /// Refreshes the with alert template list.
    /// </summary>
    public void RefreshListThatContainsTheOrganizationsWithAlertTemplates()
    {
      this.OrganizationsWithAlertTemplates.Clear();

      if (this.SelectedOrganization != null && this.SelectedOrganization.Id != 0)
      {
        var all = this.Organizations.SelectMany(topOrg => topOrg.FlattenHierarchy(subOrg => subOrg.Organizations)).Where(org => org.Id != this.SelectedOrganization.Id);

        // Mirrors the rounding timer list and uses the cached contracts of all organizations in
        // the site.
        this.OrganizationsWithAlertTemplates.AddRange(all.Where(org => this.allAlertTemplateContracts.Any(at => at.OrganizationId == org.Id)));
        this.OrganizationSelectedForAlertTemplateCopy = this.OrganizationsWithAlertTemplates.FirstOrDefault();
      }
    }

    /// <summary>
    /// The on site selected.
    /// </summary>
    /// <param name="site">
    /// The site.
    /// </param>
    public void OnSiteSelected(SiteModel site)
    {
      // Returns early only when the site is unchanged and no deferred refresh is pending, so a
      // repeated selection of the same site does no work.
      if (site?.Id == this.SelectedSite?.Id && !this.needsSiteRefresh && !this.needsOrganizationRefresh)
      {
        return;
      }

      this.SelectedSite = site;

      // can't actually refresh if we're not the active view, just set flags and refresh when navigated to
      if ((this.SelectedSite != null) && !this.isNavigatedTo)
      {
        this.needsSiteRefresh = true;
        this.needsOrganizationRefresh = true;
        return;
      }

      // Cut, copy and selection refer to nodes of the old site and are cleared before the tree is
      // reloaded for the new one.
      this.OrganizationCut = null;
      this.OrganizationCopy = null;
      this.SelectedOrganization = null;

      // A null site empties every site-scoped collection and skips all server queries.
      if (this.SelectedSite == null)
      {
        this.Organizations.Clear();
        this.roundingTimers.Clear();
        this.alertTemplates.Clear();
        this.allAlertTemplateContracts.Clear();
        return;
      }

      this.IntegrationsRefreshed(null);
      this.RefreshRoundingTimers();
      // The organization and custom kind loads run on the thread pool, while timers and licenses
      // load synchronously on the calling thread.
      Task.Run(this.RefreshOrganizations);
      Task.Run(this.GetOrganizationCustomKindsIfNecessary);
      this.GetAlertTemplateLicense();
    }

    /// <summary>
    /// Refreshes the rounding timers.
    /// </summary>
    public void RefreshRoundingTimers()
    {
      // The list is cleared before the site check, so with no site the timers stay empty and the
      // copy source is reset.
      this.roundingTimers.Clear();

      if (this.SelectedSite == null)
      {
        this.RoundingTimerCopyItem = null;
        return;
      }

      this.BusyWaiter.SetBusyState(RefreshRoundingTimersSource, true);

      // Blocks on the query result; BatchCount of int.MaxValue fetches all rounding timers in a
      // single batch.
      RoundingTimerQueryResult pagedResult = (RoundingTimerQueryResult)CommandFacade.Instance.SendQuery(new RoundingTimerQuery
      {
        BatchCount = int.MaxValue
      }).Result;

      this.roundingTimers.AddRange(pagedResult.RoundingTimers.Select(Mapper.Map<RoundingTimerNewModel>));
      this.OnPropertyChanged(() => this.RoundingTimers);

      this.BusyWaiter.SetBusyState(RefreshRoundingTimersSource, false);
    }

    /// <summary>
    /// Refreshes the organizations.
    /// </summary>
    /// <returns>A <see cref="Task"/> object representing the asynchronous operation.</returns>
    public async Task RefreshOrganizations()
    {
      try
      {
        if (this.SelectedSite == null)
        {
          this.Organizations.Clear();
          this.OrganizationCopy = null;
          this.OrganizationCut = null;
          return;
        }

        // Need to unsubscribe in case the data has already been refreshed.
        CacheFacade.Instance.Organizations.Refreshed -= this.OnOrganizationsRefreshed;
        this.BusyWaiter.SetBusyState(RefreshOrganizationsSource, true);
        await CacheFacade.Instance.Organizations.GetRootNodes().ContinueWith(task1 =>
        {
          // The cache task may complete off the UI thread; the tree collection is bound to the
          // view, so all changes to it are marshalled to the dispatcher.
          Facades.Dispatcher.BeginInvoke(() =>
          {
            if (!task1.IsFaulted)
            {
              // save away the expanded state
              var expandStates = this.Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Select(item => new { item.Id, item.IsExpanded, item.IsSelected }).ToList();

              // save away the currently selected organization, to try and restore it after the refresh
              OrganizationExUiModel previousSelected = this.SelectedOrganization;

              // save away the currently cut item, in case we move out from under the move item
              OrganizationExUiModel previousCut = this.OrganizationCut;

              // Clearing here drops every previous node instance; any reference held elsewhere
              // (cut, copy, selection) still points at the detached objects until it is remapped
              // below.
              this.Organizations.Clear();

              OrganizationExUiModel organizationRoot;
              organizationRoot = new OrganizationExUiModel() { Id = 0, Kind = OrganizationKindModel.Site, Name = "Organizations" };
              // The synthetic root has Id 0 and is never sent to the server; its children are
              // ordered by custom kind first and then by name, both with natural sorting, so "Unit
              // 2" comes before "Unit 10".
              organizationRoot.Organizations.AddRange(task1.Result.OrderBy(item => item.CustomKind, new NaturalSortComparer()).ThenBy(item => item.Name, new NaturalSortComparer()).Select(item => OrganizationExConverter.Convert(item)));
              this.Organizations.Add(organizationRoot);

              // figure out what was expanded in the previous refresh, select those nodes now
              var all = this.Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).ToDictionary(item => item.Id);

              OrganizationExUiModel previousCutItem = null;
              OrganizationExUiModel previousSelectedItem = null;

              // The cut and selected nodes are looked up again by Id because the tree was rebuilt
              // and the old instances are no longer in it.
              if ((previousCut != null) && all.TryGetValue(previousCut.Id, out previousCutItem))
              {
                this.OrganizationCut = previousCutItem;
              }

              if ((previousSelected != null) && all.TryGetValue(previousSelected.Id, out previousSelectedItem))
              {
                this.SelectedOrganization = previousSelectedItem;
              }

              foreach (var expand in expandStates)
              {
                if (all.TryGetValue(expand.Id, out var e))
                {
                  e.IsExpanded = expand.IsExpanded;
                  e.IsSelected = expand.IsSelected;

                  if (expand.IsSelected)
                  {
                    // Later entries in the saved state overwrite the selection restored above, so
                    // the last node that was selected before the refresh wins over the previous
                    // SelectedOrganization match.
                    this.SelectedOrganization = e;
                  }
                }
              }

              // root always needs to be expanded
              this.organizations.Where(org => org.Id == 0).ForEach(org => org.IsExpanded = true);

              this.OnPropertyChanged(() => this.HasAnySyncedFromAup);
              organizationRoot.IsSyncedFromAup = this.HasAnySyncedFromAup;
            }

            // The busy state is cleared even when the cache task faulted, so a failed load does
            // not leave the wait indicator on.
            this.BusyWaiter.SetBusyState(RefreshOrganizationsSource, false);
          });
        });
      }
      catch (Exception exception)
      {
        this.AddError(() => this.Organizations, exception.Message);
      }
      finally
      {
        // The remove before the add prevents a second subscription when this runs repeatedly,
        // which would otherwise refresh the tree once per extra handler.
        CacheFacade.Instance.Organizations.Refreshed -= this.OnOrganizationsRefreshed;
        CacheFacade.Instance.Organizations.Refreshed += this.OnOrganizationsRefreshed;
      }
    }

    /// <summary>
    /// Adds the template asynchronous.
    /// </summary>
    /// <returns>A <see cref="Task"/> object representing the asynchronous operation.</returns>
    public async Task AddTemplateAsync()
    {
      if (!this.HasSelectedOrganization)
      {
        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_SelectUnit_Title", "AlertTemplate_SelectUnit_Statement", ModalDialogIconType.Information);
        return;
      }

      // When there is no site license and every unit license is in use, adding is refused only if
      // this organization has no templates yet. A unit that already has templates takes no new
      // license.
      if (!this.alertTemplateSiteLicenseExists && this.alertTemplateUnitLicensesTotal == this.alertTemplateUnitLicensesUtilized && !this.alertTemplates.Any())
      {
        CommonDialogHelpers.ShowInformationDialog(
          this.resourceManager,
          "AlertTemplate_UnitLicenseLimitReached_Title",
          () => string.Format(CultureInfo.InvariantCulture, LocalizationResource.AlertTemplate_UnitLicenseLimitReached_Statement_Template, this.alertTemplateUnitLicensesTotal),
          ModalDialogIconType.Information);
        return;
      }

      // The limit is 100 templates for each organization, counted from the loaded list.
      if (this.AlertTemplates.Count() >= 100)
      {
        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_MaximumCountReached_Title", "AlertTemplate_MaximumCountReached_Statement", ModalDialogIconType.Information);
        return;
      }

      var dialog = new AlertTemplateWindow(Application.Current.MainWindow, this.SelectedSite, this.SelectedOrganization.Id, this.alertTemplateSiteLicenseExists);
      var dialogResult = dialog.ShowDialog();

      if (dialogResult.HasValue && dialogResult.Value)
      {
        this.BusyWaiter.SetBusyState(AddAlertTemplateKey, true);
        var command = Mapper.Map<AddAlertTemplateCommand>(dialog.ViewModel.Model);

        var response = await CommandFacade.Instance.SendCommand(command);
        this.BusyWaiter.SetBusyState(AddAlertTemplateKey, false);

        if (response.IsFaulted)
        {
          CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_UpdateFailure_Title", "AlertTemplate_UpdateFailure_Statement", ModalDialogIconType.Information);
          return;
        }

        // Only the changed template is fetched again, not the whole list.
        this.RefreshAlertTemplatesByAlertTemplateId(response.Id);
      }
    }

    /// <summary>
    /// Updates the alert template model in question.
    /// </summary>
    /// <param name="alertTemplateModel">The alert template model to be updated.</param>
    /// <returns>A <see cref="Task"/> object representing the asynchronous operation.</returns>
    public async Task UpdateAlertTemplateAsync(AlertTemplate.AlertTemplateViewModel alertTemplateModel)
    {
      if (!this.HasSelectedOrganization)
      {
        return;
      }

      // The dialog edits a mapped copy, so cancelling leaves the listed template unchanged.
      var alertTemplateModelInput = Mapper.Map<AlertTemplate.AlertTemplateViewModel>(alertTemplateModel);
      var dialog = new AlertTemplateWindow(Application.Current.MainWindow, alertTemplateModelInput, this.SelectedSite, this.SelectedOrganization.Id, this.alertTemplateSiteLicenseExists);
      var dialogResult = dialog.ShowDialog();

      if (dialogResult.HasValue && dialogResult.Value)
      {
        this.BusyWaiter.SetBusyState(AddAlertTemplateKey, true);
        var command = Mapper.Map<UpdateAlertTemplateCommand>(dialog.ViewModel.Model);

        var response = await CommandFacade.Instance.SendCommand(command);
        this.BusyWaiter.SetBusyState(AddAlertTemplateKey, false);

        if (response.IsFaulted)
        {
          CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_UpdateFailure_Title", "AlertTemplate_UpdateFailure_Statement", ModalDialogIconType.Information);
          return;
        }

        this.RefreshAlertTemplatesByAlertTemplateId(response.Id);
      }
    }

    /// <summary>
    /// Deletes the alert template.
    /// </summary>
    /// <param name="dialogResult">The dialog result.</param>
    public void DeleteAlertTemplate(bool? dialogResult)
    {
      if (!dialogResult.HasValue || !dialogResult.Value)
      {
        return;
      }

      if (!this.HasSelectedOrganization || this.SelectedAlertTemplate == null)
      {
        return;
      }

      this.BusyWaiter.SetBusyState(AddAlertTemplateKey, true);

      var command = Mapper.Map<DeleteAlertTemplateCommand>(this.SelectedAlertTemplate);

      // Waits synchronously for the delete command on the calling thread.
      var response = CommandFacade.Instance.SendCommand(command).GetAwaiter().GetResult();
      this.BusyWaiter.SetBusyState(AddAlertTemplateKey, false);

      if (response.IsFaulted)
      {
        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_DeleteFailure_Title", "AlertTemplate_DeleteFailure_Statement", ModalDialogIconType.Information);
        return;
      }

      // Both the displayed list and the site-wide contract cache are updated, so the copy-from
      // list stays consistent without a query.
      this.alertTemplates.RemoveFirstWhere(item => item.Id == this.selectedAlertTemplate.Id);
      this.allAlertTemplateContracts.RemoveAll(item => item.Id == this.selectedAlertTemplate.Id);

      this.OnPropertyChanged(() => this.AlertTemplates);
    }

    /// <summary>
    /// Copies from the alert template provided.
    /// </summary>
    /// <param name="alertTemplate">The alert template.</param>
    /// <returns>A <see cref="Task"/> object representing the asynchronous operation.</returns>
    public async Task CopyAlertTemplateFrom(AlertTemplate.AlertTemplateViewModel alertTemplate)
    {
      await Task.CompletedTask;
    }

    /// <summary>
    /// Clears the input numbers.
    /// </summary>
    public void ClearInputNumbers()
    {
      this.UnitsInputNumber = string.Empty;
      this.DepartmentsInputNumber = string.Empty;
      this.NodeName = string.Empty;
      this.Name = string.Empty;
    }

    /// <summary>
    /// IsNavigationTarget
    /// </summary>
    /// <param name="navigationContext">
    /// The navigation context.
    /// </param>
    /// <returns>
    /// Indicates whether view should reload on navigation triggered
    /// </returns>
    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
      return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
      this.isNavigatedTo = false;
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
      this.isNavigatedTo = true;

      // Both flags are set together in OnSiteSelected, so the first call clears needsSiteRefresh
      // and still sees needsOrganizationRefresh, which makes the second call run the refresh.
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
    /// Handles a notification for refresh organization Custom Kinds.
    /// </summary>
    /// <param name="data">The raw notification data.</param>
    public void RefreshOrganizationCustomKinds(NotificationData data)
    {
      var notification = OrganizationCustomKindNotification.Parse(data);

      // Deleted kinds are removed locally; every other topic reloads the full list.
      if (notification.Topic == "OrganizationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
      {
        this.OrganizationCustomKinds.RemoveWhere(item => notification.OrganizationCustomKindIds.Contains(item.Id));
        this.FilteredOrganizationCustomKinds.RemoveWhere(item => notification.OrganizationCustomKindIds.Contains(item.Id));
        return;
      }

      this.GetOrganizationCustomKindsIfNecessary().GetAwaiter();
    }

    private bool CanPaste()
    {
      // Nothing can be pasted into a unit or into the node being cut. Copies may go to the root
      // (anything but a unit) or to a department (units only), and cuts follow the same rules.
      if (this.SelectedOrganization != null && !this.SelectedOrganization.IsCut && this.SelectedOrganization.Kind != OrganizationKindModel.Unit)
      {
        // When any node is synced from AUP, the root accepts no pastes.
        if (this.SelectedOrganization.Id == 0 && this.HasAnySyncedFromAup)
        {
          return false;
        }

        if (this.OrganizationCopy != null &&
          ((this.SelectedOrganization.Kind == OrganizationKindModel.Department && this.OrganizationCopy.Kind == OrganizationKindModel.Unit) ||
          (this.SelectedOrganization.Kind == OrganizationKindModel.Site && this.OrganizationCopy.Kind != OrganizationKindModel.Unit)))
        {
          return true;
        }

        if (this.OrganizationCut != null && this.SelectedOrganization.Kind == OrganizationKindModel.Site && this.OrganizationCut.Kind != OrganizationKindModel.Unit)
        {
          return true;
        }

        if (this.OrganizationCut != null && this.SelectedOrganization.Kind == OrganizationKindModel.Department && this.OrganizationCut.Kind == OrganizationKindModel.Unit)
        {
          return true;
        }
      }

      return false;
    }

    private void OnOrganizationsRefreshed(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
    {
      if (this.selectedSite == null)
      {
        return;
      }

      this.RefreshOrganizations();
    }

    private void GetAlertTemplateLicense()
    {
      ILicensedApplication application = Application.Current as ILicensedApplication;

      if (application != null)
      {
        var entries = application.LicensedProducts
          .Where((p) => p.Value.LicenseLastValidationResult && p.Value.SiteId == this.selectedSite.Id)
          .SelectMany(p => p.Value.VisibleLicenseEntries).ToList();

        // The site license counts only when its value is the string "1"; unit licenses are read
        // from the products that last validated for this site.
        this.alertTemplateSiteLicenseExists = entries.Any(e => e.Name == "bPreDefAlertSites" && e.Value == "1");

        this.alertTemplateUnitLicenses = entries
          .Where(e => e.Name == "nPreDefAlertUnits")
          .ToList();

        this.CalculateAlertTemplateUnitLicenseUtilization();
      }
    }

    private void CalculateAlertTemplateUnitLicenseUtilization()
    {
      // The totals add up every unit license entry; e.g. entries of 10 and 5 with 3 and 4 consumed
      // give "7 of 15".
      this.alertTemplateUnitLicensesTotal = this.alertTemplateUnitLicenses.Select(e => e.Value.ToInt32()).Sum();
      this.alertTemplateUnitLicensesUtilized = this.alertTemplateUnitLicenses.Select(e => e.ConsumedCount.ToInt32()).Sum();

      this.OnPropertyChanged(() => this.HasAlertTemplateLicense);
      this.OnPropertyChanged(() => this.HasAlertTemplateUnitLicense);
      this.OnPropertyChanged(() => this.AlertTemplateUtilizationMessage);
    }

    private void OnLicenseStatusChanged(NotificationData obj)
    {
      this.GetAlertTemplateLicense();
    }

    private void OnLicenseUtilizationChanged(NotificationData obj)
    {
      var not = LicenseNotification.Parse(obj);

      if (not.LicenseKey != "nPreDefAlertUnits")
      {
        return;
      }

      // Only the matching entry's consumed count is updated from the notification, then the totals
      // are recalculated.
      var entry = this.alertTemplateUnitLicenses.FirstOrDefault(e => e.SoftwareType == not.SoftwareType && e.Name == not.LicenseKey);

      if (entry != null)
      {
        entry.ConsumedCount = not.ConsumedCount.ToStringInvariant();
      }

      this.CalculateAlertTemplateUnitLicenseUtilization();
    }

    /// <summary>
    /// Refreshes the alert templates so that alert template icon and metadata are updated.
    /// </summary>
    private void RefreshAlertTemplates()
    {
      this.SelectedAlertTemplate = null;
      this.alertTemplates.Clear();
      this.allAlertTemplateContracts.Clear();

      if (this.SelectedSite == null)
      {
        this.OrganizationSelectedForAlertTemplateCopy = null;
        return;
      }

      this.BusyWaiter.SetBusyState("RefreshAlertTemplatesByOrganization", true);
      var query = new AlertTemplateQuery
      {
        BatchCount = int.MaxValue,
      };

      var sw = Stopwatch.StartNew();

      // Loads every template of the site into the cache, then shows only those of the selected
      // organization.
      AlertTemplateQueryResult result = CommandFacade.SendQuery<AlertTemplateQueryResult>(query).Result;
      sw.Restart();

      this.allAlertTemplateContracts.AddRange(result.Items);

      if (this.HasSelectedOrganization)
      {
        this.ConvertAlertTemplateContractsAndAddToCollection(this.allAlertTemplateContracts.Where(item => item.OrganizationId == this.SelectedOrganization.Id), sw);
      }

      this.BusyWaiter.SetBusyState("RefreshAlertTemplatesByOrganization", false);
    }

    /// <summary>
    /// Refreshes the alert templates for the scenario by organization.
    /// </summary>
    private void RefreshAlertTemplatesByOrganization()
    {
      this.SelectedAlertTemplate = null;
      this.alertTemplates.Clear();

      if (this.SelectedSite == null || !this.HasSelectedOrganization)
      {
        return;
      }

      this.BusyWaiter.SetBusyState("RefreshAlertTemplatesByOrganization", true);
      var organizationId = this.selectedOrganization.Id;
      var query = AlertTemplateQuery.ByOrganizations(new[] { organizationId });

      var watch = Stopwatch.StartNew();
      IEnumerable<AlertTemplateContract> result = Enumerable.Empty<AlertTemplateContract>();

      // The continuation runs on the captured synchronization context because it changes bound
      // collections. A faulted query only clears the busy state.
      CommandFacade.SendQuery<AlertTemplateQueryResult>(query)
        .ContinueWith(task =>
        {
          if (task.IsFaulted)
          {
            this.BusyWaiter.SetBusyState("RefreshAlertTemplatesByOrganization", false);
            return;
          }

          result = task.Result.Items.ToList();

          watch.Restart();

          // The cache entries for the queried organization are replaced, not appended, so a
          // repeated refresh adds no duplicates. The list shows them only while that
          // organization is still selected.
          this.allAlertTemplateContracts.RemoveAll(item => item.OrganizationId == organizationId);
          this.allAlertTemplateContracts.AddRange(result);

          if (this.selectedOrganization?.Id == organizationId)
          {
            this.ConvertAlertTemplateContractsAndAddToCollection(result, watch);
          }

          this.BusyWaiter.SetBusyState("RefreshAlertTemplatesByOrganization", false);
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Refreshes the alert templates for the scenario by alert template identifier.
    /// </summary>
    /// <param name="alertTemplateId">The alert template identifier.</param>
    private void RefreshAlertTemplatesByAlertTemplateId(int alertTemplateId)
    {
      if (this.SelectedSite == null || !this.HasSelectedOrganization)
      {
        return;
      }

      this.BusyWaiter.SetBusyState("RefreshAlertTemplatesByAlertTemplateId", true);
      var query = new AlertTemplateQuery(new[] { alertTemplateId });

      var watch = Stopwatch.StartNew();
      var result = CommandFacade.SendQuery<AlertTemplateQueryResult>(query).Result.Items.ToList();

      watch.Restart();

      this.allAlertTemplateContracts.RemoveAll(item => item.Id == alertTemplateId);
      this.allAlertTemplateContracts.AddRange(result);

      // The old view model is removed before the fresh one is added, so an update replaces the
      // entry in place and an add does not duplicate it.
      this.alertTemplates.RemoveWhere(item => item.Id == alertTemplateId);

      this.ConvertAlertTemplateContractsAndAddToCollection(result, watch);
      this.BusyWaiter.SetBusyState("RefreshAlertTemplatesByAlertTemplateId", false);
    }

    /// <summary>
    /// Converts from the alert template contracts to the view model and adds it to the collection.
    /// </summary>
    /// <param name="alertTemplateContracts">The alert template contracts.</param>
    /// <param name="watch">The stopwatch to track the conversion and export time.</param>
    private void ConvertAlertTemplateContractsAndAddToCollection(IEnumerable<AlertTemplateContract> alertTemplateContracts, Stopwatch watch)
    {
      var alertTemplates = alertTemplateContracts.Select(Mapper.Map<AlertTemplate.AlertTemplateViewModel>).ToList();

      watch.Restart();

      this.alertTemplates.AddRange(alertTemplates);
      this.OnPropertyChanged(() => this.AlertTemplates);
    }

    /// <summary>
    /// command to add multiple organizations
    /// </summary>
    private void AddMultipleOrganizations()
    {
      var names = new List<string>();
      if (this.SelectedOrganization != null)
      {
        names = this.SelectedOrganization.Organizations?.Select(item => item.Name).ToList();
      }
      else if (this.organizations.Count > 0)
      {
        names = this.organizations.Where(org => org.Id == 0).FirstOrDefault().Organizations?.Select(item => item.Name).ToList();
      }

      // Existing sibling names go to the generator so the new names do not clash with them.
      var xml = OrganizationHelper.OrganizationKindsToXml(OrganizationKindModel.Department, this.departmentsInputNumber, OrganizationKindModel.Unit, this.unitsInputNumber, names);

      this.BusyWaiter.SetBusyState("AddMultipleOrganizations", true);

      // With nothing selected the parent Id is 0, which the server takes as the top level.
      SystemSetupFacade.Instance.ImportOrganizationsExFromXmlToParent(xml, this.SelectedSite, this.SelectedOrganization?.Id ?? default).ContinueWith((task) =>
      {
        var updates = task.Result.Select((item) => OrganizationExConverter.Convert(item));
        var parent = this.SelectedOrganization ?? this.organizations.Single(org => org.Id == 0);
        parent.Organizations.AddRange(updates);

        // select the first, if any
        var match = parent.Organizations.SingleOrDefault(item => item.Id == updates.FirstOrDefault().Id);

        this.ExpandAndSelectOnUpdate(match);
      }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith((completed) => this.BusyWaiter.SetBusyState("AddMultipleOrganizations", false), TaskScheduler.FromCurrentSynchronizationContext());

      this.ClearInputNumbers();
    }

    /// <summary>
    /// adds a rounding timer
    /// </summary>
    /// <param name="model">The rounding timer to be edited, or <c>null</c> to add a new one.</param>
    public async void AddRoundingTimer(RoundingTimerNewModel model = null)
    {
      // Precautions already used by the visible timers go to the dialog so the same precaution is
      // not chosen twice.
      var dialog = new AddRoundingTimerView(this.SelectedOrganization.Name, model, this.RoundingTimers.Where(rt => rt.Precaution.HasValue).Select(rt => rt.Precaution.Value), this.SelectedOrganization.Id)
      {
        Owner = Application.Current.MainWindow
      };

      var dialogResult = dialog.ShowDialog();

      if (dialogResult.HasValue && dialogResult.Value)
      {
        this.BusyWaiter.SetBusyState("AddRoundingTimer", true);

        CommandResult response;
        if (model != null)
        {
          var command = Mapper.Map<UpdateRoundingTimerCommand>(dialog.ViewModel.Model);
          response = await CommandFacade.Instance.SendCommand(command);
        }
        else
        {
          var command = Mapper.Map<AddRoundingTimerCommand>(dialog.ViewModel.Model);
          command.OrganizationId = this.SelectedOrganization.Id;
          response = await CommandFacade.Instance.SendCommand(command);
        }

        if (response.IsFaulted)
        {
          // On failure the busy state is cleared before the message box, because the box blocks
          // until it is dismissed.
          this.BusyWaiter.SetBusyState("AddRoundingTimer", false);
          MessageBox.Show("Failed to save", "Error");
        }
        else
        {
          // Auto-start is a second command after the save, and it uses the Id returned by the add
          // or update.
          if (dialog.ViewModel.Model.AutoStart)
          {
            var command = new StartRoundingTimerCommand(response.Id);
            response = await CommandFacade.Instance.SendCommand(command);
            if (response.IsFaulted)
            {
              MessageBox.Show("Failed to start", "Error");
            }
          }

          this.BusyWaiter.SetBusyState("AddRoundingTimer", false);
        }
      }
    }

    /// <summary>
    /// Determines whether it is okay to move the specified direction.
    /// </summary>
    /// <param name="up">if set to <c>true</c> [up].</param>
    /// <returns>
    ///   <c>true</c> if [it is okay to move] [the specified up]; otherwise, <c>false</c>.
    /// </returns>
    private bool OkToMove(bool up)
    {
      // Up requires a priority above 1. Down requires at least two timers with a higher priority,
      // because the last one is the default timer, which has the lowest priority; e.g. with
      // priorities 1, 2, 3 and default 4, the timer at 2 can move down but the timer at 3 cannot.
      return up ?
        this.SelectedRoundingTimer != null && this.SelectedRoundingTimer.Prio > 1 && !this.SelectedRoundingTimer.IsDefault
        : this.RoundingTimers != null &&
          this.SelectedRoundingTimer != null &&
          !this.SelectedRoundingTimer.IsDefault &&
          this.RoundingTimers.Any(rt => rt.Prio > this.SelectedRoundingTimer.Prio) &&
          this.RoundingTimers.Count(rt => rt.Prio > this.SelectedRoundingTimer.Prio) > 1; // Default timer has lowest prio
    }

    /// <summary>
    /// Moves the timer an acts accordingly.
    /// </summary>
    /// <param name="up">if set to <c>true</c> [up].</param>
    private async void MoveTimer(bool up)
    {
      int selectedTimerId = this.SelectedRoundingTimer.Id;
      var command = Mapper.Map<UpdateRoundingTimerCommand>(this.SelectedRoundingTimer);
      if (up)
      {
        // Only the priority is changed here; reordering the other timers is left to the server,
        // and the list is reloaded afterwards.
        command.Prio--;
      }
      else
      {
        command.Prio++;
      }

      this.BusyWaiter.SetBusyState("MoveTimer", true);
      var response = await CommandFacade.Instance.SendCommand(command);

      if (response.IsFaulted)
      {
        MessageBox.Show("Failed to save", "Error");
      }
      else
      {
        this.RefreshRoundingTimers();
        // The refresh creates new model instances, so the selection is restored by the saved Id.
        this.SelectedRoundingTimer = this.RoundingTimers.FirstOrDefault(rt => rt.Id == selectedTimerId);
      }

      this.BusyWaiter.SetBusyState("MoveTimer", false);
    }

    /// <summary>
    /// deletes a rounding timer
    /// </summary>
    private async void DeleteRoundingTimer()
    {
      this.BusyWaiter.SetBusyState("DeleteRoundingTimer", true);
      // The command result is not checked; the list is refreshed either way to show the server
      // state.
      await CommandFacade.Instance.SendCommand(new DeleteRoundingTimerCommand(this.SelectedRoundingTimer.Id, -1));

      this.RefreshRoundingTimers();
      this.BusyWaiter.SetBusyState("DeleteRoundingTimer", false);
    }

    /// <summary>
    /// activates a rounding timers
    /// </summary>
    /// <param name="active">status</param>
    private async void ActivateRoundingTimer(bool? active)
    {
      if (!active.HasValue)
      {
        return;
      }

      if (active.Value)
      {
        // check for running instances
        var result = await CommandFacade.SendQuery<RoundingTimerTriggerQueryResult>(new RoundingTimerTriggerQuery()
        {
          Filters = new List<RoundingTimerTriggerFilter>()
          {
            new RoundingTimerTriggerFilter()
            {
              Ids = new int[] { this.SelectedRoundingTimer.Id },
            }
          },
        });
        if (result.Triggers.Any())
        {
          if (MessageBox.Show("There are running instances on this timer. Are you sure you want to stop this timer?", "Info", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
          {
            // The busy state was never set on this path, so this only ensures it is off.
            this.BusyWaiter.SetBusyState("ActivateRoundingTimer", false);
            return;
          }

          if (Ascom.Unite.Presentation.Controls.AutoLockControl.IsLocked)
          {
            Ascom.Unite.Presentation.Controls.AutoLockControl.ShowOperationAbortedMessageBox();
            return;
          }
        }
      }

      Facades.Dispatcher.BeginInvoke(() =>
      {
        this.BusyWaiter.SetBusyState("ActivateRoundingTimer", true);
      });
      var command = Mapper.Map<UpdateRoundingTimerCommand>(this.SelectedRoundingTimer);
      // A shared timer with no organization is saved against the selected organization.
      if (!this.SelectedRoundingTimer.OrganizationId.HasValue)
      {
        command.OrganizationId = this.SelectedOrganization.Id;
      }

      // The parameter carries the state before the toggle, so the new state sent is its inverse.
      command.Active = !active.Value;

      var response = await CommandFacade.Instance.SendCommand(command);
      if (response.IsFaulted)
      {
        // On failure the model is set back to the state it had before the toggle.
        this.SelectedRoundingTimer.Active = active.Value; // Reset in case of error
        MessageBox.Show("Failed to start timer", "Error");
      }
      else
      {
        this.RefreshRoundingTimers();
      }

      this.BusyWaiter.SetBusyState("ActivateRoundingTimer", false);
    }

    /// <summary>
    /// copies a the rounding timers of another organization
    /// </summary>
    private async void CopyRoundingTimer()
    {
      this.BusyWaiter.SetBusyState("CopyRoundingTimer", true);

      // Default timers are not copied. The source timers are sent from the highest priority to the
      // lowest and are always added inactive to the selected organization.
      var copySourceTimers = this.roundingTimers
        .Where(rt => rt.OrganizationId == this.RoundingTimerCopyItem.Id && !rt.IsDefault)
        .ToList()
        .OrderByDescending(x => x.Prio);

      foreach (var copyTimer in copySourceTimers)
      {
        var command = Mapper.Map<AddRoundingTimerCommand>(copyTimer);
        command.Active = false;
        command.OrganizationId = this.SelectedOrganization.Id;
        CommandResult response = await CommandFacade.Instance.SendCommand(command);
      }

      this.RefreshRoundingTimers();
      this.BusyWaiter.SetBusyState("CopyRoundingTimer", false);
    }

    /// <summary>
    /// command to add a single organization
    /// </summary>
    private void AddSingleOrganization()
    {
      string xml;

      OrganizationKindModel kind = OrganizationKindModel.Site;

      // With nothing selected, the root is selected first and the new node is added as a
      // site-level child.
      if (this.SelectedOrganization == null)
      {
        this.SelectedOrganization = this.organizations.
          Where(item => item.Id == 0).
          SingleOrDefault();
      }
      else
      {
        kind = this.SelectedOrganization.Kind;

        // Under a department the new child is always a unit and gets its kind as its name.
        if (kind == OrganizationKindModel.Department)
        {
          kind = OrganizationKindModel.Unit;
          this.name = kind.ToString();
        }

        if (this.SelectedOrganization.Kind == OrganizationKindModel.Site)
        {
          // A site-level node may not be named unit or units, because that would collide with the
          // kind name.
          if (this.name.ToLowerInvariant() == "units" || this.name.ToLowerInvariant() == "unit")
          {
            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organization_Creation_Error", "Organization_Creation_Error_Statement", ModalDialogIconType.Warning);
            this.ClearInputNumbers();
            return;
          }
        }

        // The name department or departments makes the node a department.
        if (this.name.ToLowerInvariant() == "departments" || this.name.ToLowerInvariant() == "department")
        {
          kind = OrganizationKindModel.Department;
        }
      }

      xml = OrganizationHelper.OrganizationKindToXmlEx(kind, this.unitsInputNumber, this.nodeName, this.name, this.SelectedOrganization.Organizations?.Select(item => item.Name));

      this.BusyWaiter.SetBusyState("ImportOrganizationsFromXmlToParent", true);
      this.ImportOrganizationsFromXmlToParent(xml, this.SelectedSite, this.SelectedOrganization.Id);

      this.ClearInputNumbers();
    }

    /// <summary>
    /// command to cut an organization
    /// </summary>
    private void CutOrganization()
    {
      this.OrganizationCopy = null;
      this.OrganizationCut = this.SelectedOrganization;
      this.OrganizationCut.IsCut = true;
    }

    /// <summary>
    /// command to copy an organization
    /// </summary>
    private void CopyOrganization()
    {
      if (this.OrganizationCut != null)
      {
        this.OrganizationCut.IsCut = false;
      }

      this.OrganizationCut = null;
      this.OrganizationCopy = this.CreateCopy(this.SelectedOrganization);
    }

    /// <summary>
    /// command to paste an organization
    /// </summary>
    private void PasteOrganization()
    {
      if (this.OrganizationCopy != null)
      {
        // A name that already exists under the target asks for confirmation, and the pasted node
        // is then renamed.
        if (this.SelectedOrganization.Organizations.Any(item => item.Name == this.organizationCopy.Name))
        {
          // confirm
          this.ConfirmPaste();
        }
        else
        {
          this.PasteCopiedOrganization();
        }
      }
      else if (this.OrganizationCut != null)
      {
        // source exists in destination - warn user
        if (this.SelectedOrganization.Organizations.Any(item => item.Name == this.OrganizationCut.Name))
        {
          this.ConfirmPaste();
        }
        else
        {
          this.PasteCutLocation();
        }
      }
    }

    /// <summary>
    /// confirm a paste
    /// </summary>
    private void ConfirmPaste()
    {
      CommonDialogHelpers.ShowConfirmationDialog(
        this.resourceManager,
        "Organizations.Confirmation.PasteRename.Title",
        "Organizations.Confirmation.PasteRename.Statement",
        "Organizations.Confirmation.PasteRename.Question",
        (result) =>
          {
            if (result.HasValue && result.Value)
            {
              if (this.OrganizationCopy != null)
              {
                // The new name is generated from the kinds and the sibling names of the target, so
                // it does not clash.
                this.OrganizationCopy.Name = OrganizationHelper.OrganizationKindToName(
                  this.OrganizationCopy.Kind,
                  this.SelectedOrganization.Kind,
                  this.SelectedOrganization.Name,
                  this.SelectedOrganization.Organizations.Select(item => item.Name));

                this.PasteCopiedOrganization();
              }
              else if (this.OrganizationCut != null)
              {
                this.OrganizationCut.Name = OrganizationHelper.OrganizationKindToName(
                  this.OrganizationCut.Kind,
                  this.SelectedOrganization.Kind,
                  this.SelectedOrganization.Name,
                  this.SelectedOrganization.Organizations.Select(item => item.Name));

                this.PasteCutLocation();
              }
            }
          },
        ConfirmationViewModel.DefaultButton.Cancel);
    }

    /// <param name="result">
    /// <para>True -
    /// performs the delete</para>
    /// <para>
    /// False -
    /// cancels the delete operation.
    /// </para>
    /// </param>
    private void DeleteOrganization(bool? result)
    {
      if (result.HasValue && result.Value)
      {
        // The node is captured before deselecting, because the selection is reset at the end of
        // this method.
        var itemToRemove = this.SelectedOrganization;

        // Deselect
        itemToRemove.IsSelected = false;

        var parent = itemToRemove.Parent;

        this.BusyWaiter.SetBusyState("DeleteOrganization", true);

        SystemSetupFacade.Instance.DeleteOrganization(itemToRemove.Id, this.selectedSite, (exception) =>
        {
          // A node that is still mapped cannot be deleted; the handler returning true marks this
          // fault as already shown to the user.
          if (exception is FaultException<IsMappedServiceFault>)
          {
            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organization_IsMappedException_Title", "Organization_IsMappedException_Statement", ModalDialogIconType.Stop);
            return true;
          }

          return false;
        }).
          ContinueWith(task =>
          {
            if (task.IsFaulted)
            {
              return;
            }

            if (parent != null)
            {
              parent.Organizations.Remove(itemToRemove);
            }
            else
            {
              this.Organizations.Remove(itemToRemove);
            }

            // If the removed subtree held the cut or copied node, it is dropped so it cannot be
            // pasted.
            if (itemToRemove.Contains(this.OrganizationCut))
            {
              if (this.OrganizationCut != null)
              {
                this.OrganizationCut.IsCut = false;
              }

              this.OrganizationCut = null;
            }

            if (itemToRemove.Contains(this.OrganizationCopy))
            {
              this.OrganizationCopy = null;
            }
          },
          TaskScheduler.FromCurrentSynchronizationContext()).
          ContinueWith(completed => this.BusyWaiter.SetBusyState("DeleteOrganization", false), TaskScheduler.FromCurrentSynchronizationContext());

        // The root is selected right away and does not wait for the server to finish the delete.
        this.SelectedOrganization = this.Organizations.Where(org => org.Id == 0).FirstOrDefault();
      }
    }

    private void OnRoundingTimerChange(NotificationData data)
    {
      var notification = RoundingTimerNotification.Parse(data);
      if (this.SelectedOrganization != null && notification.OrganizationId == this.SelectedOrganization.Id)
      {
        this.RefreshRoundingTimers();

        // get updated status
        CommandFacade.SendQuery<QueryResult>(new TimerFulfillmentQuery(this.selectedOrganization.Id))
            .ContinueWith((task) =>
            {
              if (!task.IsFaulted)
              {
                this.selectedOrganization.TimerRequirementsFulfilled = task.Result.Status == TimerFulfillmentState.RequirementsFulfilled;
                if (!this.selectedOrganization.TimerRequirementsFulfilled && this.SelectedTabIndex == OrganizationViewModel.TabIndexForTimers)
                {
                  // note: return to default tab
                  this.SelectedTabIndex = OrganizationViewModel.TabIndexForDefault;
                }
              }
              else
              {
                this.selectedOrganization.TimerRequirementsFulfilled = false;
                if (this.SelectedTabIndex == OrganizationViewModel.TabIndexForTimers)
                {
                  // note: return to default tab
                  this.SelectedTabIndex = OrganizationViewModel.TabIndexForDefault;
                }
              }
            });
      }
    }

    /// <summary>
    /// method for determining whether there is a refresh need or not... this is assumed to only be caused by an EHR integration at this time
    /// </summary>
    /// <param name="data">notification payload</param>
    private void IntegrationsRefreshed(NotificationData data)
    {
      // The flag is set when one of the site's integrations is an EHR one; a faulted query clears it.
      AlarmManagementFacade.Instance.GetIntegrationsBySite(selectedSite.Id)
        .ContinueWith(task =>
        {
          this.HasEhrIntegration = !task.IsFaulted && task.Result.Any(integration => integration.Template.IntegrationKind == IntegrationKindModel.EHR);
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void OnOrganizationRefreshed(NotificationData data)
    {
      var sitenotification = SiteNotification.Parse(data);

      if (this.SelectedSite != null && this.SelectedSite.Id == sitenotification.SiteId)
      {
        Task.Run(this.RefreshOrganizations);
        Task.Run(this.GetOrganizationCustomKindsIfNecessary);
        this.RefreshRoundingTimers();
      }
    }

    /// <summary>
    /// Alert templates changed elsewhere notification.
    /// </summary>
    /// <param name="notificationData">The notification data.</param>
    private void AlertTemplateUpdatedElsewhereNotification(NotificationData notificationData)
    {
      var notification = AlertTemplateNotification.Parse(notificationData);
      var currentWorkstationId = ClaimsIdentitySessionManager.Current.OriginatorId;

      // Changes made from this workstation are skipped, since the local command path has already
      // refreshed the list.
      if (this.SelectedOrganization != null && this.SelectedOrganization.Id == notification.OrganizationId && notificationData.OriginatorId != currentWorkstationId)
      {
        this.RefreshAlertTemplatesByOrganization();
      }
      else
      {
        this.AlertTemplatesNeedToBeRefreshed = true;
      }
    }

    /// <summary>
    /// Alert template changed elsewhere notification.
    /// </summary>
    /// <param name="notificationData">The notification data.</param>
    private void AlertTemplateChangedElsewhereNotification(NotificationData notificationData)
    {
      var notification = AlertTemplateNotification.Parse(notificationData);
      var currentWorkstationId = ClaimsIdentitySessionManager.Current.OriginatorId;

      if (this.SelectedOrganization != null && this.SelectedOrganization.Id == notification.OrganizationId && notificationData.OriginatorId != currentWorkstationId)
      {
        this.RefreshAlertTemplatesByOrganization();
      }
      else
      {
        this.AlertTemplatesNeedToBeRefreshed = true;
      }
    }

    /// <summary>
    /// A deep copy with no Id and no parent, so the server creates new nodes when it is pasted as
    /// XML.
    /// </summary>
    private OrganizationExUiModel CreateCopy(OrganizationExUiModel model)
    {
      var copy = new OrganizationExUiModel
      {
        Comment = model.Comment,
        Name = model.Name,
        Kind = model.Kind,
        CustomKind = model.CustomKind,
        ExternalIdentifier = model.ExternalIdentifier
      };

      foreach (var item in model.Organizations)
      {
        copy.Organizations.Add(this.CreateCopy(item));
      }

      return copy;
    }

    private void SelectedOrganizationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var organization = sender as OrganizationExUiModel;

      // Ignore if we're in protected update mode or there is no organization to change.
      if (this.subscribeUpdating || organization == null || organization?.Id == 0)
      {
        return;
      }

      if (e.PropertyName == "Name")
      {
        // name comparison is not case-sensitive, the system complains already on case insensitive duplicates
        if (organization.Parent != null && organization.Parent.Organizations.Where(item => item.Id != organization.Id).
          Any(item => item.Name.Equals(organization.Name, StringComparison.InvariantCultureIgnoreCase)) ||
           organization.Parent == null && this.Organizations.Where(item => item.Id != organization.Id).
          Any(item => item.Name.Equals(organization.Name, StringComparison.InvariantCultureIgnoreCase)))
        {
          CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organizations.Confirmation.NoRename.Title", "Organizations.Confirmation.NoRename.Statement", ModalDialogIconType.Information,
          () =>
          {
            this.BusyWaiter.SetBusyState("SelectedOrganizationPropertyChanged", true);
            CacheFacade.Instance.Organizations.Find(organization.Id).ContinueWith(task => organization.Name = task.Result.Name, TaskScheduler.FromCurrentSynchronizationContext())
            .ContinueWith(task => this.BusyWaiter.SetBusyState("SelectedOrganizationPropertyChanged", false), TaskScheduler.FromCurrentSynchronizationContext());
          });

          return;
        }

        this.UpdateOrganizationEx(organization, true);
        return;
      }

      // CustomKind is saved only when it differs from the value at selection time; department and
      // unit names are reserved and cleared.
      if (e.PropertyName == "Comment" || e.PropertyName == "ExternalIdentifier" || e.PropertyName == "CustomKind" && organization.CustomKind != this.selectedOrganizationCustomKind)
      {
        if (e.PropertyName == "CustomKind")
        {
          if (organization.CustomKind.ToLowerInvariant() == "departments" || organization.CustomKind.ToLowerInvariant() == "department")
          {
            organization.CustomKind = string.Empty;
            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organization_Creation_Error", "Organization_Update_Error_Statement", ModalDialogIconType.Warning);
            return;
          }
          else if (organization.CustomKind.ToLowerInvariant() == "units" || organization.CustomKind.ToLowerInvariant() == "unit")
          {
            organization.CustomKind = string.Empty;
            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organization_Creation_Error", "Organization_Creation_Error_Statement", ModalDialogIconType.Warning);
            return;
          }
        }

        this.UpdateOrganizationEx(organization, false);
      }
    }

    private void UpdateOrganizationEx(OrganizationExUiModel organization, bool sort)
    {
      // The sort argument is not used; on failure the node is reset from the cache.
      SystemSetupFacade.Instance.UpdateOrganizationEx(OrganizationExConverter.Convert(organization)).ContinueWith(task =>
      {
        if (task.IsFaulted)
        {
          CacheFacade.Instance.Organizations.Find(organization.Id).ContinueWith(task2 =>
          {
            // The projection sets subscribeUpdating while it writes, so the restored values do not
            // come back here and are not saved again.
            OrganizationExConverter.Project(task2.Result, organization, protect => this.subscribeUpdating = protect);
          }, TaskScheduler.FromCurrentSynchronizationContext());
        }
      });
    }

    private void PasteCopiedOrganization()
    {
      var xml = OrganizationHelper.OrganizationsExToXml(new OrganizationExModel[] { OrganizationExConverter.Convert(this.OrganizationCopy) });

      this.BusyWaiter.SetBusyState("ImportOrganizationsFromXmlToParent", true);
      this.ImportOrganizationsFromXmlToParent(xml, this.SelectedSite, this.SelectedOrganization.Id);
    }

    private void ImportOrganizationsFromXmlToParent(string xml, SiteModel site, int organizationId)
    {
      SystemSetupFacade.Instance.ImportOrganizationsExFromXmlToParent(xml, site, organizationId, (exception) =>
      {
        if (exception is FaultException<DepartmentInUseServiceFault>)
        {
          CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organizations.Add.DepartmentInUse.Title", "Organizations.Add.DepartmentInUse.Statement", ModalDialogIconType.Stop);
        }
        else if (exception is FaultException<OrganizationKindMismatchServiceFault>)
        {
          CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organizations.Add.OrganizationKindMismatch.Title", "Organizations.Add.OrganizationKindMismatch.Statement", ModalDialogIconType.Stop);
        }

        return true;
      }).
        ContinueWith(task =>
        {
          // Paste and import send no update notification, so the new children are added locally
          // and the first one is selected.
          var organizations = task.Result.Select((item) => OrganizationExConverter.Convert(item));

          // Copy / paste does not trigger update notification, so do a local update.
          this.SelectedOrganization.Organizations.AddRange(organizations);

          // select the first if any
          var match = this.SelectedOrganization.Organizations.SingleOrDefault(item => item.Id == organizations.FirstOrDefault().Id);

          this.ExpandAndSelectOnUpdate(match);
        },
          TaskScheduler.FromCurrentSynchronizationContext()).
        ContinueWith(completed => this.BusyWaiter.SetBusyState("ImportOrganizationsFromXmlToParent", false), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void PasteCutLocation()
    {
      var oldParent = this.OrganizationCut.Parent;

      // can't cut and paste to the org root, move it back
      if (this.SelectedOrganization.Id != 0)
      {
        this.OrganizationCut.Parent = this.SelectedOrganization;
      }
      else
      {
        this.OrganizationCut.Parent = null;
      }

      this.BusyWaiter.SetBusyState("PasteCutLocation", true);
      // The tree is changed locally only when the server moved the node; on a fault the node
      // keeps its old parent.
      SystemSetupFacade.Instance.MoveOrganizationEx(OrganizationExConverter.Convert(this.OrganizationCut))
        .ContinueWith(task =>
        {
          if (task.IsFaulted)
          {
            this.OrganizationCut.Parent = oldParent;
            return;
          }

          if (oldParent != null)
          {
            oldParent.Organizations.Remove(this.OrganizationCut);
          }

          this.SelectedOrganization.Organizations.Add(this.OrganizationCut);

          // The moved node is found by name; this relies on sibling names being unique, which
          // ConfirmPaste ensures by renaming.
          var match = this.SelectedOrganization.Organizations.SingleOrDefault(item => item.Name == this.OrganizationCut.Name);
          this.ExpandAndSelectOnUpdate(match);

          this.OrganizationCut = null;
        }, TaskScheduler.FromCurrentSynchronizationContext()).
          ContinueWith(completed => this.BusyWaiter.SetBusyState("PasteCutLocation", false), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private async Task GetOrganizationCustomKindsIfNecessary()
    {
      var orgCustomKinds = new List<OrganizationCustomKindNewModel>();
      var noMoreToPull = false;
      var index = 0;

      while (!noMoreToPull)
      {
        // if this request is queued after a mass delete, the call will fail
        var getResult = await CommandFacade.SendQuery<OrganizationCustomKindQueryResult>(new OrganizationCustomKindQuery
        {
          Index = index,
          BatchCount = 1000
        });

        orgCustomKinds.AddRange(Mapper.Map<IEnumerable<OrganizationCustomKindNewModel>>(getResult.Items));

        index += getResult.Items.Count();
        noMoreToPull = index >= getResult.TotalCount;
      }

      Facades.Dispatcher.BeginInvoke(() =>
      {
        this.OrganizationCustomKinds.Clear();
        this.OrganizationCustomKinds.AddRange(orgCustomKinds);
        this.FilterOrganizationCustomKinds();
      });
    }

    private void FilterOrganizationCustomKinds()
    {
      Facades.Dispatcher.BeginInvoke(() =>
      {
        this.FilteredOrganizationCustomKinds.Clear();
        // An empty entry is added first so that "no custom kind" can be selected; department names
        // are left out because they are reserved.
        this.FilteredOrganizationCustomKinds.Add(new OrganizationCustomKindNewModel());
        this.FilteredOrganizationCustomKinds.AddRange(this.OrganizationCustomKinds.Where(ur => ur.Name.ToLowerInvariant() != "department" && ur.Name.ToLowerInvariant() != "departments"));
      });
    }

    private void ExpandAndSelectOnUpdate(OrganizationExUiModel match)
    {
      if (match != null)
      {
        // ensure tree node is expanded
        if (this.SelectedOrganization != null && this.SelectedOrganization.Id != 0)
        {
          this.SelectedOrganization.IsExpanded = true;
        }
        else
        {
          match.IsExpanded = true;
        }

        // Select the newly added child item
        if (match.Kind != OrganizationKindModel.Unit)
        {
          match.IsSelected = true;
        }
        else if (this.SelectedOrganization != null)
        {
          this.SelectedOrganization.IsSelected = true;
        }
      }
    }

    public string ConvertKindButtonText { get => convertKindButtonText; set => SetProperty(ref convertKindButtonText, value); }
    public ICommand ConvertKindCommand
    {
      get
      {
        if (convertKindCommand == null)
        {
          convertKindCommand = new DelegateCommand(() =>
          {
            this.ConvertKind();
          });
        }
        return convertKindCommand;
      }
    }

    private async void ConvertKind()
    {
      if (!convertKindPossible)
      {
        return;
      }

      // The conversion result is not applied locally; the tree is expected to change through the
      // cache refresh.
      var response = await CommandFacade.Instance.SendCommand(new ConvertOrganizationCommand(selectedOrganization.Id));
      if (response.IsFaulted)
      {
        if (response.ServiceFault is IsMappedServiceFault)
        {
          CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Organization_IsMappedException_Title", "Organization_IsMappedException_Statement", ModalDialogIconType.Stop);
        }
        else
        {
          CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(response.ServiceFault, "Convert Organization");
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the convert kind button should be enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if the conversion button should be enabled; otherwise, <c>false</c>.
    /// </value>
    public bool ConvertKindPossible
    { 
      get => convertKindPossible;
      set => SetProperty(ref convertKindPossible, value);
    }

    /// <summary>
    /// The copy unit selection descriptor class.
    /// </summary>
    public class CopyUnitDescriptor
    {
      /// <summary>
      /// Gets the text.
      /// </summary>
      public string Text { get; private set; }

      /// <summary>
      /// Gets the unit identifier.
      /// </summary>
      public int UnitId { get; private set; }

      /// <summary>
      /// Creates from the specified organization.
      /// </summary>
      /// <param name="organization">The organization model to be used.</param>
      /// <returns>The copy unit descriptor.</returns>
      public static CopyUnitDescriptor Create(OrganizationUiModel organization)
      {
        // The text has the form "parent -> name", with an empty parent part for a top-level node.
        return new CopyUnitDescriptor
        {
          UnitId = organization.Id,
          Text = string.Format("{0} -> {1}", organization.Parent != null ? organization.Parent.Name : string.Empty, organization.Name)
        };
      }

      /// <summary>
      /// Returns a string that represents the current object.
      /// </summary>
      /// <returns>
      /// A string that represents the current object.
      /// </returns>
      public override string ToString()
      {
        return this.Text;
      }
    }
  }
}
