/*
 * Holds the state for a Prism view model that edits integrations: observable collections and
 * collection view sources for binding, URL format strings, navigation confirmation texts, license
 * feedback settings and fixed accordion positions. The class is exported to MEF with a shared
 * creation policy, so the container builds it once and hands that same instance to every importer,
 * and every field keeps its value for as long as that instance lives. It takes part in Prism
 * navigation through IConfirmNavigationRequest and INavigationAware. All fields get their starting
 * values from initializers, because the constructor body is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Data;
using System.Xml.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    /// <summary>
    /// IntegrationsViewModel contains all the logic necessary to fetch and edit integration bases.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Set once from the static LocalizationResource.ResourceManager when the instance is
        /// created, so lookups go through that shared manager and not through the Strings instance.
        /// </summary>
        private readonly System.Resources.ResourceManager resourceManager = LocalizationResource.ResourceManager;
        private readonly IRegionManager regionManager;
        private readonly IEventAggregator eventAgg;
        /// <summary>
        /// Each readonly collection stays the same object for the life of the shared view model, so
        /// bindings attached to it keep working; only its contents can change, unlike the list
        /// fields further down, which are not readonly and can be replaced outright.
        /// </summary>
        private readonly ObservableCollection<EventKindGuiModel> eventKinds = new ObservableCollection<EventKindGuiModel>();
        private readonly ObservableCollection<EventKindModel> allEventKinds = new ObservableCollection<EventKindModel>();
        private SiteModel selectedSite;
        private readonly ObservableCollection<IntegrationUiModel> integrationCollection = new ObservableCollection<IntegrationUiModel>();
        private readonly ObservableCollection<OrganizationGuiModel> integrationOrganizationCollection = new ObservableCollection<OrganizationGuiModel>();
        private readonly ObservableCollection<IntegrationTemplateModel> templateCollection = new ObservableCollection<IntegrationTemplateModel>();
        private readonly ObservableCollection<ModuleModel> moduleCollection = new ObservableCollection<ModuleModel>();
        private readonly ObservableCollection<ModuleModel> allModulesCollection = new ObservableCollection<ModuleModel>();
        private readonly ObservableCollection<CatchNetGuiModel> eventCatchNetProcedureCollection = new ObservableCollection<CatchNetGuiModel>();
        private readonly ObservableCollection<LocationWithConditionGuiModel> locationsWithConditionCollection = new ObservableCollection<LocationWithConditionGuiModel>();

        /// <summary>
        /// Each view source is created once and is readonly, so the object the view binds to never
        /// changes. Only integrations uses the typed CollectionViewSourceExtended; the other four
        /// are plain WPF CollectionViewSource instances.
        /// </summary>
        private readonly CollectionViewSourceExtended<IntegrationUiModel> integrations = new CollectionViewSourceExtended<IntegrationUiModel>();
        private readonly CollectionViewSource templates = new CollectionViewSource();
        private readonly CollectionViewSource modules = new CollectionViewSource();
        private readonly CollectionViewSource integrationKinds = new CollectionViewSource();
        private readonly CollectionViewSource locationsWithCondition = new CollectionViewSource();

        private IntegrationUiModel selectedIntegration;
        private OrganizationGuiModel selectedIntegrationOrganization;
        private AssignmentAreaModel selectedIntegrationAssignmentArea;
        private readonly List<ModuleModel> listOfModules = new List<ModuleModel>();
        private readonly List<DeviceAddressModel> listOfDevicesForCurrentOrganization = new List<DeviceAddressModel>();
        private readonly IntegrationModel integration = new IntegrationModel();
        private bool telligenceDisableListOfUniteDepartments;
        private readonly List<IntegrationModuleMappingModel> integrationKindToModuleKindMappings = new List<IntegrationModuleMappingModel>();
        private readonly ObservableCollection<OrganizationGuiModel> organizations = new ObservableCollection<OrganizationGuiModel>();
        /// <summary>
        /// These three lists are not readonly, so each one can be swapped for a new instance rather
        /// than cleared and refilled.
        /// </summary>
        private List<TelligenceDeptMappingModel> listOfDepartmentMaps = new List<TelligenceDeptMappingModel>();
        private List<MapOwnerDataContract> listOfmapOwners = new List<MapOwnerDataContract>();
        private List<AssignmentAreaModel> assignmentAreas = new List<AssignmentAreaModel>();

        private bool isEditingLocationConditions;
        /// <summary>
        /// Starts true, so the location license counts as valid until something sets it otherwise.
        /// </summary>
        private bool validLocationLicense = true;
        /// <summary>
        /// Starts as an empty data contract rather than null, so reading its members before a
        /// license is loaded does not dereference null.
        /// </summary>
        private LocationLicenseDataContract currentLicense = new LocationLicenseDataContract();

        private bool telligenceIsEditingEvent;

        /// <summary>
        /// Each address is a format string with a {0} placeholder that takes a host name, for
        /// example through string.Format. The Philips filter address fixes port 8081, while the
        /// others rely on the scheme's default port.
        /// </summary>
        private const string FiltersAddressGeMedical = "http://{0}/cgi-bin/admin/createxml?topmenu.xml+system_leftmenu.xml+PARAMETER+CARESCAPE+Department";
        private const string FiltersAddressPhilips = "http://{0}:8081/cgi-bin/admin/createxml?Alarm%20Text%20Filters+FILTERS";
        private const string TriggersAddress = "http://{0}/config/xgate_applet.php?appletid=event";
        private const string ConditionsAddress = "http://{0}/config/LocationSync.php";
        private const string EventHandlerAddress = "http://{0}/StartConfiguration/menu/index.php?nFolderOpen=15&nTableId=1";
        private const string EventHandlerConfigurationAddress = "http://{0}/StartConfiguration/menu/index.php";

        /// <summary>
        /// There are four statement and question pairs. They cover two situations, leaving the view
        /// and switching integration, each with two causes: enabled locations that still have no
        /// condition, or location conditions that were never saved. They are fixed English strings
        /// and are not read through resourceManager.
        /// </summary>
        private const string NavigateLocationsWithoutConditionsStatement = "There are still enabled locations without condition.";
        private const string NavigateLocationsWithoutConditionsQuestion = "Are you sure you want to leave this view?";
        private const string NavigateNotSavedStatement = "The location conditions have not been saved. Leaving this view will discard all the unsaved changes.";
        private const string NavigateNotSavedQuestion = "Are you sure you want to leave this view?";
        private const string SelectIntegrationLocationsWithoutConditionsStatement = "There are still enabled locations without condition.";
        private const string SelectIntegrationLocationsWithoutConditionsQuestion = "Are you sure you want to change integration?";
        private const string SelectIntegrationNotSavedStatement = "The location conditions have not been saved. Changing integration view will discard all the unsaved changes.";
        private const string SelectIntegrationNotSavedQuestion = "Are you sure you want to change integration?";

        /// <summary>
        /// Each key's value is the same as its constant name.
        /// </summary>
        private const string AddIntegrationLicenseValidationFault = "AddIntegrationLicenseValidationFault";
        private const string BuildIntegrationLicenseValidationFault = "BuildIntegrationLicenseValidationFault";

        private const string SingleIntegrationLicenseFeedbackMessageMargin = "0,0,0,0";
        private const string MultipleIntegrationLicenseFeedbackMessageMargin = "0,-8,0,0";

        /// <summary>
        /// These are fixed zero-based positions of accordion items, so adding, removing or
        /// reordering an item in the view changes which section each constant points to. The event
        /// configuration sections run backwards: V3 is at 7, V2 at 8 and V1 at 9. The Telligence
        /// telecare organization section is at 0, and the general organizations section is at 3.
        /// </summary>
        private const int OrganizationsAccordionIndex = 3;
        private const int TelligenceTelecareOrganizationAccordionIndex = 0;
        private const int LocationsAccordionIndex = 4;
        private const int EHRDataMappingAccordionIndex = 13;
        private const int RulesAccordionIndex = 10;
        private const int EventConfigurationV1AccordionIndex = 9;
        private const int EventConfigurationV2AccordionIndex = 8;
        private const int EventConfigurationV3AccordionIndex = 7;
        private bool isEditingOrganizations;
        /// <summary>
        /// Both indices start at 0, which matches the position of the Telligence telecare
        /// organization item.
        /// </summary>
        private int selectedAccordionIndex;
        private int previousAccordionIndex;

        /// <summary>
        /// Starts empty, so no license feedback text shows until one is assigned.
        /// </summary>
        private string licenseFeedbackMessage = string.Empty;
        private string licenseFeedbackMessageMargin = SingleIntegrationLicenseFeedbackMessageMargin;

        private int nbrOfLocationsWithoutEventValue;
        private Uri filterNavigateUri;
        private Uri triggersNavigateUri;
        private Uri conditionsNavigateUri;
        private Uri eventhandlerNavigateUri;

        private bool showDefaultAccordion;
        private bool showEventMapping;
        private bool showHydraII;
        private bool showEventConfigV1;
        private bool showEventConfigV2;
        private bool hideCatchNetAndEventTypes;
        private bool hideLocationsWithoutConditions;

        /// <summary>
        /// Both start null, meaning no department and no map owner is selected yet.
        /// </summary>
        private OrganizationGuiModel department = null;
        private MapOwnerDataContract mapOwner = null;

        /// <summary>
        /// Both flags start false, so no department mapping check and no validation is pending when
        /// the instance is created.
        /// </summary>
        private bool checkForDeptMappings = false;

        private bool needsValidation = false;

        private string selectedIntegrationName;
        private XDocument integrationTemplateXml;
        private bool customConnectImportExportVisible;
        private int licensesLeft;
        private int currentLocationAllocationCount;
        private FeedbackType licenseFeedbackType;
        private bool isReloadActive;
        private bool licensedCustomConnectDesigner;
        private bool exportAs;
        private string locationMappingCounter;
        private string eventMappingCounter;
        private string organizationMappingCounter;
        private bool displayCustomConnectUpdateButton;
        private bool displayTemplateInfo;
        /// <summary>
        /// Unlike the other observable collections, this one is not readonly, so the whole
        /// collection can be replaced. Any binding then needs a change notification to pick up the
        /// new instance.
        /// </summary>
        private ObservableCollection<EventLevelModel> eventLevels = new ObservableCollection<EventLevelModel>();

        private IntegrationModuleMappingModel requiredIntegrationModuleMapping;
        private EhrMappingViewModel mappingViewModel;
        private RulesViewModel rulesViewModel;
        private IUniteAdminIntegrationItemPlugin currentPlugin;
        private EventElementsViewModel eventElementsViewModel;
        private bool showEventConfigV3;
        private EventConfigViewModel eventConfigViewModel;
        private EventsViewModel eventsViewModel;
        private RtlsSettingsViewModel rtlsSettingsViewModel;
        private bool isRtlsAccordionItem;
        private bool locationConditionListChanged;
        private FeedbackType locationConditionListFeedbackType;
        /// <summary>
        /// The value equals 1024 × 1024.
        /// </summary>
        private const int MaxImportFileSize = 1048576;

        /// <summary>
        /// Gives MEF a public parameterless constructor to use. Since the part is shared, it runs
        /// only once per container.
        /// </summary>
        public IntegrationsViewModel()
        {
        }

        /// <summary>
        /// Get-only and created with false, so the view always binds to this one waiter instance.
        /// </summary>
        public BusyWaiter BusyWaiter { get; } = new BusyWaiter(false);

        /// <summary>
        /// Gets the strings of the user interface in the currently selected language.
        /// </summary>
        public LocalizationResource Strings { get; } = new LocalizationResource();
    }
}
