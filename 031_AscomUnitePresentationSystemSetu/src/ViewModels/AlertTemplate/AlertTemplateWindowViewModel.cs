/*
 * Backs the window for adding or editing an alert template. It wraps an AlertTemplateViewModel,
 * supplies the option lists its drop-downs bind to, builds the organization and location trees,
 * and runs the recipient search. The constructor either takes an existing template or creates a
 * new one, and applies response-team restrictions. It also wires the model's change and error
 * events to refresh the OK command and tooltips, and for edits it subscribes to delete and update
 * notifications from other sessions. LoadOrganizationsAndTheirLocationsAsync runs separately from
 * the constructor to fill Model.Locations, and OK stays disabled while it runs. Typing a search
 * pattern starts a user and messaging-group search whose hits can be added to Model.Recipients,
 * and OK validates the model before handing true to the close callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Helpers;

using AutoMapper;

using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    /// <summary>
    /// Derives from the Prism BindableBase, so SetProperty raises PropertyChanged only when a value
    /// actually changes and returns whether it did; several setters below use that result to skip
    /// work on unchanged values.
    /// </summary>
    public class AlertTemplateWindowViewModel : BindableBase
    {
        /// <summary>
        /// Looks up localized dialog and tooltip strings by key; the error and information dialogs
        /// receive it together with a title key and a statement key.
        /// </summary>
        readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
        private CultureInfo cultureInfo;
        /// <summary>
        /// Shared by SortOrganizations and SortLocations to order tree nodes by name at every
        /// level; the flat Organizations filter list is ordered with the default string comparer
        /// instead.
        /// </summary>
        private readonly NaturalSortComparer naturalSortComparer = new NaturalSortComparer();
        /// <summary>
        /// Filter choices for highlighting organizations in the location tree; each successful load
        /// rebuilds it with noOrganiztionSelected first, followed by the organizations that some
        /// shown location has as primary organization.
        /// </summary>
        public ObservableCollection<OrganizationFilterViewModel> Organizations { get; private set; } = new ObservableCollection<OrganizationFilterViewModel>();
        /// <summary>
        /// Entry meaning no organization is highlighted: it is the initial selection, the first
        /// filter item, and the value the selection is reset to after each load, so a reload does
        /// not keep an organization from the previous list selected.
        /// </summary>
        private readonly OrganizationFilterNoneViewModel noOrganiztionSelected = new OrganizationFilterNoneViewModel();

        /// <summary>
        /// Hits of the latest recipient search; cleared at the start of each search, when the
        /// pattern becomes blank, and when a response team recipient is applied.
        /// </summary>
        public ObservableCollection<RecipientSearchHitViewModel> RecipientSearchResult { get; private set; } = new ObservableCollection<RecipientSearchHitViewModel>();

        private readonly SiteModel site;
        private AlertTemplateViewModel model;
        private bool isAdd;
        private bool isLoading;
        private IReadOnlyCollection<AlertColorChoiceViewModel> alertColors;
        private IReadOnlyCollection<PriorityViewModel> priorities;
        private IReadOnlyCollection<CategoryBaseViewModel> categories;
        private IReadOnlyCollection<YesNoViewModel> yesNoCollection;
        private IReadOnlyCollection<MessageResponseOptionViewModel> messageResponseOptions;
        private IReadOnlyCollection<SoundIndicationViewModel> soundIndicationOptions;
        private IReadOnlyCollection<TimeToLiveViewModel> timeToLiveOptions;
        private OrganizationFilterViewModel selectedOrganizationToHighlight;
        private DelegateCommand searchForRecipientsCommand;
        private string searchForRecipientsPattern;
        private DelegateCommand<RecipientSearchHitViewModel> addRecipientCommand;
        private DelegateCommand<RecipientSearchHitViewModel> deleteRecipientCommand;
        private RecipientSearchHitViewModel userToAddToSelectedRecipients;
        private IReadOnlyCollection<MultiDeviceModeViewModel> multiDeviceModes;

        /// <summary>
        /// organizationId must be positive even when an existing model is passed, and site must not
        /// be null; either violation throws before any state is set. A null model means a new
        /// template is being added.
        /// </summary>
        public AlertTemplateWindowViewModel(
            AlertTemplateViewModel model,
            Action<bool> closeAction,
            SiteModel site,
            int organizationId,
            bool hasSiteLicense)
        {
            if (organizationId <= 0)
            {
                throw new ArgumentException("Invalid organization id", nameof(organizationId));
            }

            this.site = site ?? throw new ArgumentNullException(nameof(site));
            this.HasSiteLicense = hasSiteLicense;
            Model = model;

            // Add mode: a fresh template for the given organization, starting in the system
            // default multi-device mode. IsAdd makes ActionText read as add, and also means no
            // elsewhere-notifications are subscribed below.
            if (Model == null)
            {
                Model = new AlertTemplateViewModel(organizationId)
                {
                    MultiDeviceMode = new MultiDeviceModeViewModel(MultiDeviceMode.SystemDefault),
                };
                IsAdd = true;
            }
            else if (Model.HasSelectedResponseTeamRecipient)
            {
                // An existing template that already targets a response team gets the same forced
                // settings as when one is added, so its time to live, sound and reply settings are
                // predefined and cleared on open.
                UpdateModelForResponseTeam();
            }

            // Marked predefined for every template, new or existing; an existing template without
            // a mode falls back to the system default so the mode is not left null.
            Model.MultiDeviceModePredefined = true;
            if (Model.MultiDeviceMode == null)
            {
                Model.MultiDeviceMode = new MultiDeviceModeViewModel(MultiDeviceMode.SystemDefault);
            }

            selectedOrganizationToHighlight = noOrganiztionSelected;

            // Must run before the handlers below and before any load: they and the
            // IsLoadingOrganizationsAndLocations setter call OkCommand, which would still be null
            // otherwise.
            InitializeCommands(closeAction);

            // Any model property change re-evaluates OK's can-execute and re-reads the
            // response-team tooltips, since those depend on the chosen recipients.
            Model.PropertyChanged += (sender, args) =>
            {
                OkCommand.RaiseCanExecuteChanged();

                OnPropertyChanged(() => PredefinedRecipientToolTip);
                OnPropertyChanged(() => SoundToolTip);
                OnPropertyChanged(() => TimeToLiveToolTip);
                OnPropertyChanged(() => ReplyFromRecipientToolTip);
                OnPropertyChanged(() => RequiredNumberOfAvailableRecipientsToolTip);
            };

            // Validation error changes refresh the same tooltips, because
            // PredefinedRecipientToolTip shows the RecipientsPredefined errors before anything
            // else.
            Model.ErrorsChanged += (sender, args) =>
            {
                OnPropertyChanged(() => PredefinedRecipientToolTip);
                OnPropertyChanged(() => SoundToolTip);
                OnPropertyChanged(() => TimeToLiveToolTip);
                OnPropertyChanged(() => ReplyFromRecipientToolTip);
                OnPropertyChanged(() => RequiredNumberOfAvailableRecipientsToolTip);
            };

            // Only an existing template can be removed or changed by another session; each
            // Subscribe is waited on synchronously, so the constructor returns only after both
            // registrations complete.
            if (!this.IsAdd)
            {
                PublishSubscribeFacade.Instance.Subscribe("AlertTemplateDeleted AE682839-4894-4FBC-AF80-CA37BC3F4D84", AlertTemplateDeletedElsewhereNotification, false).GetAwaiter().GetResult();
                PublishSubscribeFacade.Instance.Subscribe("AlertTemplateUpdated AF66497B-3295-4054-A30B-8C23A93CEF97", AlertTemplateUpdatedElsewhereNotification, false).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// OK can run only while no organization and location load is in progress; Cancel hands
        /// false to the close callback directly, with no validation.
        /// </summary>
        private void InitializeCommands(Action<bool> closeAction)
        {
            OkCommand = new DelegateCommand(() =>
                {
                    SaveAlertTemplate(closeAction);
                },
                () => !IsLoadingOrganizationsAndLocations);

            CancelCommand = new DelegateCommand(() =>
                {
                    closeAction(false);
                });
        }

        public DelegateCommand OkCommand { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        private SiteModel Site
        {
            get
            {
                return this.site;
            }
        }

        public AlertTemplateViewModel Model
        {
            get => model;

            set => SetProperty(ref model, value);
        }

        /// <summary>
        /// Set only by the constructor and raises no change notification, so ActionText stays the
        /// same for the window's lifetime.
        /// </summary>
        public bool IsAdd
        {
            get => isAdd;

            protected set
            {
                isAdd = value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on a real change, but re-evaluates OK's can-execute on every
        /// set, including the true and false that bracket each load.
        /// </summary>
        public bool IsLoadingOrganizationsAndLocations
        {
            get => isLoading;

            set
            {
                SetProperty(ref isLoading, value);

                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Fixed at construction; it chooses site-wide versus single-organization scope for the
        /// texts below, the location fetch, the organization tree, the location filter and the
        /// recipient search.
        /// </summary>
        public bool HasSiteLicense
        {
            get;
        }

        public string RecipientsDescription
        {
            get
            {
                if (!this.HasSiteLicense)
                {
                    return Resources.LocalizationResource.AlertTemplate_UnitRecipientsDescription;
                }

                return Resources.LocalizationResource.AlertTemplate_SiteRecipientsDescription;
            }
        }

        public string OperatorChoosesFromAll
        {
            get
            {
                if (!this.HasSiteLicense)
                {
                    return Resources.LocalizationResource.AlertTemplate_Location_OperatorChoosesFromAllUnitLocations;
                }

                return Resources.LocalizationResource.AlertTemplate_Location_OperatorChoosesFromAllSiteLocations;
            }
        }

        public string ActionText
        {
            get
            {
                if (IsAdd)
                {
                    return Resources.LocalizationResource.AlertTemplate_ActionText_Add;
                }
                return Resources.LocalizationResource.AlertTemplate_ActionText_Update;
            }
        }

        /// <summary>
        /// Each option list below is built on first read and cached, so later reads return the same
        /// instances; UpdateModelForResponseTeam relies on this when it assigns an item taken from
        /// MessageResponseOptions.
        /// </summary>
        public IReadOnlyCollection<AlertColorChoiceViewModel> AlertColors
        {
            get
            {
                if (alertColors == null)
                {
                    alertColors = new List<AlertColorChoiceViewModel>(AlertColorViewModelFactory.GetColors());
                }

                return alertColors;
            }
        }

        /// <summary>
        /// One entry per AlertPriorityEnum value, in the ascending order of underlying values that
        /// Enum.GetValues returns.
        /// </summary>
        public IReadOnlyCollection<PriorityViewModel> Priorities
        {
            get
            {
                if (priorities == null)
                {
                    priorities = new List<PriorityViewModel>(
                        ((AlertPriorityEnum[])Enum.GetValues(typeof(AlertPriorityEnum)))
                        .Select(priority => new PriorityViewModel(priority)));
                }

                return priorities;
            }
        }

        public IReadOnlyCollection<CategoryBaseViewModel> Categories
        {
            get
            {
                if (categories == null)
                {
                    categories = new List<CategoryBaseViewModel>(CategoryFactory.GetCategories());
                }

                return categories;
            }
        }

        public IReadOnlyCollection<YesNoViewModel> YesNoCollection
        {
            get
            {
                if (yesNoCollection == null)
                {
                    yesNoCollection = new List<YesNoViewModel>()
                    {
                        new YesNoViewModel(true),
                        new YesNoViewModel(false),
                    };
                }

                return yesNoCollection;
            }
        }

        /// <summary>
        /// Holds exactly one entry per listed response option, so the Single lookup in
        /// UpdateModelForResponseTeam finds exactly one ResponseComment item.
        /// </summary>
        public IReadOnlyCollection<MessageResponseOptionViewModel> MessageResponseOptions
        {
            get
            {
                if (messageResponseOptions == null)
                {
                    messageResponseOptions = new List<MessageResponseOptionViewModel>()
                    {
                        new MessageResponseOptionViewModel(AlertResponseOptionEnum.NoResponse),
                        new MessageResponseOptionViewModel(AlertResponseOptionEnum.Response),
                        new MessageResponseOptionViewModel(AlertResponseOptionEnum.ResponseComment),
                    };
                }

                return messageResponseOptions;
            }
        }

        /// <summary>
        /// Seven sounds in order, followed by None as the last choice.
        /// </summary>
        public IReadOnlyCollection<SoundIndicationViewModel> SoundIndicationOptions
        {
            get
            {
                if (soundIndicationOptions == null)
                {
                    soundIndicationOptions = new List<SoundIndicationViewModel>()
                    {
                        new SoundIndicationViewModel(AlertIndicationEnum.Sound01),
                        new SoundIndicationViewModel(AlertIndicationEnum.Sound02),
                        new SoundIndicationViewModel(AlertIndicationEnum.Sound03),
                        new SoundIndicationViewModel(AlertIndicationEnum.Sound04),
                        new SoundIndicationViewModel(AlertIndicationEnum.Sound05),
                        new SoundIndicationViewModel(AlertIndicationEnum.Sound06),
                        new SoundIndicationViewModel(AlertIndicationEnum.Sound07),
                        new SoundIndicationViewModel(AlertIndicationEnum.None),
                    };
                }

                return soundIndicationOptions;
            }
        }

        public IReadOnlyCollection<TimeToLiveViewModel> TimeToLiveOptions
        {
            get
            {
                if (timeToLiveOptions == null)
                {
                    timeToLiveOptions = new List<TimeToLiveViewModel>(TimeToLiveFactory.GetTimeToLiveOptions());
                }

                return timeToLiveOptions;
            }
        }

        public OrganizationFilterViewModel SelectedOrganizationToHighlight
        {
            get
            {
                return selectedOrganizationToHighlight;
            }

            set
            {
                // Only a changed value is pushed into the location tree. The tree is found as the
                // single LocationTopNodeViewModel in Model.Locations; a load clears the collection
                // first, so it holds at most one and SingleOrDefault does not throw.
                if (SetProperty(ref selectedOrganizationToHighlight, value))
                {
                    // Before the locations have loaded there is no tree to highlight (the
                    // drop-down may clear the value then); the load resets the highlight to "none".
                    Model.Locations
                        .Where(l => l is LocationTopNodeViewModel)
                        .Cast<LocationTopNodeViewModel>()
                        .SingleOrDefault()
                        ?.SetHighlightedOrganization(value);
                }
            }
        }

        /// <summary>
        /// Fetches the organization root nodes and the locations concurrently. It then rebuilds
        /// Model.Locations with an organization top node at index 0 and a location top node after
        /// it, rebuilds the highlight filter list, and lets the model mark its selected
        /// organizations and locations. Without a site license, only the template's organization
        /// subtree and the locations whose primary organization is that organization are kept.
        /// </summary>
        public async Task LoadOrganizationsAndTheirLocationsAsync()
        {
            var timer = Stopwatch.StartNew();
            var rootNodesLoadedEvent = new ManualResetEvent(false);
            var locationsLoadedEvent = new ManualResetEvent(false);
            var mres = new[] { rootNodesLoadedEvent, locationsLoadedEvent };

            // Disables OK until the end of this method.
            this.IsLoadingOrganizationsAndLocations = true;

            // Both fetches are started before awaiting, so they run at the same time.
            var rootNodesLoadTask = CacheFacade.Instance.Organizations.GetRootNodes();

            var locationsLoadTask = HasSiteLicense
                ? SystemSetupFacade.Instance.GetLocationsEx(this.Site)
                : SystemSetupFacade.Instance.GetLocationsExByOrganization(Model.OrganizationId, this.Site);

            await Task.WhenAll(rootNodesLoadTask, locationsLoadTask);

            // Model.Locations is cleared only when neither task faulted; otherwise its old
            // contents stay and an error dialog is shown.
            if (rootNodesLoadTask.IsFaulted == false && locationsLoadTask.IsFaulted == false)
            {
                this.Model.Locations.Clear();

                // Without a site license, the whole forest is flattened and filtered to the
                // template's organization, which becomes the only root. Example: for Country >
                // Region > Ward with OrganizationId being Ward's id, the hierarchy is just Ward
                // with its own children.
                var organizationHierarchy = this.HasSiteLicense
                    ? Mapper.Map<IEnumerable<OrganizationModel>>(rootNodesLoadTask.Result)
                    : Mapper.Map<IEnumerable<OrganizationModel>>(
                        rootNodesLoadTask.Result
                        .SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                        .Where(o => o.Id == Model.OrganizationId));

                // Sorting replaces the child collections of the mapped models in place, so the
                // flattened list and the tree built later both see the sorted order.
                organizationHierarchy = this.SortOrganizations(organizationHierarchy, naturalSortComparer);
                var flattenedOrganizationHierarchy = this.FlattenOrganization(organizationHierarchy);

                var locations = Mapper.Map<IEnumerable<LocationModel>>(locationsLoadTask.Result);
                locations = this.SortLocations(locations, naturalSortComparer);

                // Keyed by id over every level of the tree; ToDictionary throws if two
                // organizations share an id.
                var organizationTrackingCollection = new KeyAccessTrackingDictionary<int, OrganizationModel>(
                    flattenedOrganizationHierarchy.ToDictionary(item => item.Id));

                // there is only one top level node for locations but we fetch all locations even if they lay outside the all locations wanted (i.e. only the hierarchy of location that has the primary
                // organization as the currently selected organization) in order to have all locations and their links to organizations
                var locationTopNode = new LocationTopNodeViewModel(
                    locations
                    .Where(lm => HasSiteLicense || lm.PrimaryOrganization.Id == Model.OrganizationId)
                    .Select(lm => ConvertLocation(lm, organizationTrackingCollection))
                    .ToArray());

                // The ToArray above has already run every ConvertLocation call and every
                // organization lookup, so the accessed keys and values read below are complete.
                this.Model.Locations.Add(locationTopNode);

                // only add (Site) organizations that
                // a) any linked location could exist in the current organization level that we are interested in (i.e these may be higher levels, e.g Country)
                // b) are also linked to a location that are part of the current organization level that we are interested in

                // this way of dealing with this also make it possible to sort the organizations by name AFAIK this cannot be done by linq when dealing with an hierchie
                this.OnlyAddOrganizationsThatAreMappedToLocations(organizationTrackingCollection);

                // Lets an organization node select or deselect all its locations in the location
                // tree; it captures the location top node of this load.
                var selectDeselectAllChildLocationsAction = (Action<OrganizationNodeViewModel, bool>)((org, select) => locationTopNode.SelectAllLocationsBelongingToOrganization(org, select));

                // Inserted at index 0, so the organization tree comes before the location tree;
                // each node is told whether a shown location has it as primary organization.
                this.Model.Locations.Insert(
                    0,
                    new OrganizationTopNodeViewModel(
                        organizationHierarchy.Select(om =>
                            ConvertOrganization(om, organizationTrackingCollection.AccessedKeys, selectDeselectAllChildLocationsAction)).ToArray()));

                // Runs last, once both trees are in place.
                this.Model.SetSelectedOrganizationsAndLocations();
            }
            else
            {
                // Title and statement are looked up by key in the resource manager.
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_ErrorLoadOrganizationsLocations_Title", "AlertTemplate_ErrorLoadOrganizationsLocations_Statement", ModalDialogIconType.Error);
            }

            // Reached on both branches, re-enabling OK.
            this.IsLoadingOrganizationsAndLocations = false;
        }

        /// <summary>
        /// Recursively orders each level by Name with the given comparer and returns a list; every
        /// non-empty Organizations collection is replaced by its sorted list, and null or empty
        /// ones are left as they are.
        /// </summary>
        private ICollection<OrganizationModel> SortOrganizations(IEnumerable<OrganizationModel> organizations, IComparer<string> comparer)
        {
            var sortedOrganizations = organizations
                .OrderBy(o => o.Name, comparer)
                .ToList();

            foreach (var organization in sortedOrganizations)
            {
                if (organization.Organizations?.Any() == true)
                {
                    organization.Organizations = this.SortOrganizations(organization.Organizations, comparer);
                }
            }

            return sortedOrganizations;
        }

        /// <summary>
        /// Same recursion as SortOrganizations over the Locations children; OrderBy is stable, so
        /// locations with equal names keep the order in which they arrived.
        /// </summary>
        private ICollection<LocationModel> SortLocations(IEnumerable<LocationModel> locations, IComparer<string> comparer)
        {
            var sortedLocations = locations
                .OrderBy(o => o.Name, comparer)
                .ToList();

            foreach (var location in sortedLocations)
            {
                if (location.Locations?.Any() == true)
                {
                    location.Locations = this.SortLocations(location.Locations, comparer);
                }
            }

            return sortedLocations;
        }

        /// <summary>
        /// Builds the highlight filter list: none first, then one entry per organization that
        /// ConvertLocation looked up as a primary organization, ordered by Name. Resetting the
        /// highlight to none raises a change only if a different organization was selected before.
        /// </summary>
        private void OnlyAddOrganizationsThatAreMappedToLocations(KeyAccessTrackingDictionary<int, OrganizationModel> trackingCollection)
        {
            this.Organizations.Clear();
            this.Organizations.Add(this.noOrganiztionSelected);
            this.Organizations.AddRange(trackingCollection.AccessedValues.OrderBy(o => o.Name).Select(om => new OrganizationFilterViewModel(om.Id, om.Name)));
            this.SelectedOrganizationToHighlight = this.noOrganiztionSelected;
        }

        private IEnumerable<LocationModel> FlattenLocations(IEnumerable<LocationModel> locations)
        {
            return locations
                .SelectMany(l => FlattenLocations(l.Locations))
                .Concat(locations);
        }

        /// <summary>
        /// Recurses over all children whether or not they are linked; a node's flag is true only
        /// when its own id was looked up while converting locations, not when only a descendant's
        /// was. Organizations must be non-null at every level.
        /// </summary>
        private OrganizationNodeViewModel ConvertOrganization(OrganizationModel source, IReadOnlyCollection<int> accessedOrganizationKeys, Action<OrganizationNodeViewModel, bool> selectDeselectAllChildLocationsAction)
        {
            var hasChildrenWithLinkedLocations = accessedOrganizationKeys.Contains(source.Id);
            var nodes = source.Organizations.Select(om => ConvertOrganization(om, accessedOrganizationKeys, selectDeselectAllChildLocationsAction)).ToArray();

            return new OrganizationNodeViewModel(source.Id, source.Name, hasChildrenWithLinkedLocations, nodes, selectDeselectAllChildLocationsAction);
        }

        /// <summary>
        /// A location without a primary organization gets a null linked organization. Without a
        /// site license, child locations are kept only when their primary organization is the
        /// template's organization, so a dropped child takes its whole branch with it. With a site
        /// license, the check short-circuits and every child is kept.
        /// </summary>
        private LocationNodeViewModel ConvertLocation(LocationModel source, KeyAccessTrackingDictionary<int, OrganizationModel> organizations)
        {
            OrganizationModel linkedOrganization = null;
            if (source.PrimaryOrganization != null)
            {
                linkedOrganization = organizations[source.PrimaryOrganization.Id];
            }

            var nodes = source
                .Locations
                .Where(lm => HasSiteLicense || lm.PrimaryOrganization.Id == Model.OrganizationId)
                .Select(lm => ConvertLocation(lm, organizations)).ToList();

            return new LocationNodeViewModel(source.Id, source.Name, linkedOrganization, nodes);
        }

        /// <summary>
        /// Returns every organization of the tree, deepest first. For A &gt; B &gt; C it yields C,
        /// B, A, since each level's descendants are concatenated before the level itself. Each
        /// Organizations collection must be non-null.
        /// </summary>
        private IEnumerable<OrganizationModel> FlattenOrganization(IEnumerable<OrganizationModel> organizationTree)
        {
            return organizationTree
                .SelectMany(ot => FlattenOrganization(ot.Organizations))
                .Concat(organizationTree);
        }

        /// <summary>
        /// Validation errors show a message box and leave the window open; only a model without
        /// errors reaches the close callback, with true.
        /// </summary>
        private void SaveAlertTemplate(Action<bool> closeAction)
        {
            Model.Validate();

            if (Model.HasErrors)
            {
                MessageBox.Show(
                    Resources.LocalizationResource.AlertTemplate_ValidationErrorDialog_Message,
                    Resources.LocalizationResource.AlertTemplate_ValidationErrorDialog_Title,
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            else
            {
                closeAction(true);
            }
        }

        public DelegateCommand SearchForRecipientsCommand
        {
            get
            {
                return searchForRecipientsCommand ?? (searchForRecipientsCommand = new DelegateCommand(SearchForRecipients));
            }
        }

        /// <summary>
        /// Errors on RecipientsPredefined take precedence and are joined one per line; otherwise
        /// the result is the response-team notice, or null when no response team is selected.
        /// </summary>
        public string PredefinedRecipientToolTip
        {
            get
            {
                var errors = Model.DataErrors.GetErrors("RecipientsPredefined");

                if (errors.Any())
                {
                    return string.Join(Environment.NewLine, errors);
                }

                if (Model.HasSelectedResponseTeamRecipient)
                {
                    return this.resourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_Selected");
                }

                return null;
            }
        }

        /// <summary>
        /// Null while no response team is a recipient; otherwise explains why sound is disabled.
        /// The time to live and reply tooltips below follow the same rule.
        /// </summary>
        public string SoundToolTip
        {
            get
            {
                if (Model.HasNotSelectedResponseTeamRecipient)
                {
                    return null;
                }

                return this.resourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_SoundDisabled", Thread.CurrentThread.CurrentUICulture);
            }
        }

        public string TimeToLiveToolTip
        {
            get
            {
                if (Model.HasNotSelectedResponseTeamRecipient)
                {
                    return null;
                }

                return this.resourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_TimeToLiveDisabled", Thread.CurrentThread.CurrentUICulture);
            }
        }

        public string ReplyFromRecipientToolTip
        {
            get
            {
                if (Model.HasNotSelectedResponseTeamRecipient)
                {
                    return null;
                }

                return this.resourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_ReplyDisabled", Thread.CurrentThread.CurrentUICulture);
            }
        }

        /// <summary>
        /// Unlike the three tooltips above, this one always returns text: the normal explanation
        /// without a response team, and the disabled one with it, which matches the forced value 0
        /// in UpdateModelForResponseTeam.
        /// </summary>
        public string RequiredNumberOfAvailableRecipientsToolTip
        {
            get
            {
                if (Model.HasNotSelectedResponseTeamRecipient)
                {
                    return this.resourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_RequiredNumberOfAvailableRecipients", Thread.CurrentThread.CurrentUICulture);
                }

                return this.resourceManager.GetString("AlertTemplate_Recipient_ResponseTeam_RequiredNumberOfAvailableRecipientsDisabled", Thread.CurrentThread.CurrentUICulture);
            }
        }

        public string SearchForRecipientsPattern
        {
            get
            {
                return searchForRecipientsPattern;
            }

            set
            {
                // Each change with non-blank text runs a new search; a blank pattern clears the
                // hits and refreshes the popup flags at once. Setting the same value again does
                // nothing.
                if (SetProperty(ref this.searchForRecipientsPattern, value))
                {
                    if (!string.IsNullOrWhiteSpace(this.searchForRecipientsPattern))
                    {
                        SearchForRecipientsCommand.Execute();
                    }
                    else
                    {
                        this.RecipientSearchResult.Clear();
                        this.RaiseNotificationsForRecipientSearch();
                    }
                }
            }
        }

        /// <summary>
        /// The names must match the properties below; the search raises them again once its results
        /// are in.
        /// </summary>
        private void RaiseNotificationsForRecipientSearch()
        {
            this.OnPropertyChanged("HasEnteredRecipientSeachPattern");
            this.OnPropertyChanged("HasRecipientSearchMatches");
            this.OnPropertyChanged("RecipientSearchPopupShouldBeOpen");
        }

        public bool HasEnteredRecipientSeachPattern
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.SearchForRecipientsPattern);
            }
        }

        public bool HasRecipientSearchMatches
        {
            get
            {
                return this.RecipientSearchResult.Any();
            }
        }

        public bool RecipientSearchPopupShouldBeOpen
        {
            get
            {
                // Either a name has been entered and no results are found.
                // or
                // the search has returned results.
                return this.HasEnteredRecipientSeachPattern || this.HasRecipientSearchMatches;
            }
        }

        /// <summary>
        /// Goes through the setter, so a non-empty pattern becomes empty and the hits are cleared;
        /// if the pattern was already empty, SetProperty reports no change and nothing is cleared.
        /// </summary>
        private void ClearSearchPatternAndResult()
        {
            this.SearchForRecipientsPattern = string.Empty;
        }

        /// <summary>
        /// async void, so it runs as a fire-and-forget command handler. Hits are cleared first,
        /// then both searches run concurrently on the thread pool and their results are appended,
        /// users before groups.
        /// </summary>
        private async void SearchForRecipients()
        {
            this.RecipientSearchResult.Clear();

            // Both parameter sets are read from the current pattern and recipients before the
            // tasks start.
            this.GetUserSearchParameters(out Ascom.Unite.Presentation.Facades.Models.UserSearchFilterModel[] userfilters, out string userSearchPatternFormated);
            this.GetMessagingGroupSearchParameters(out Ascom.Unite.Presentation.Facades.Models.MessagingGroupSearchFilterModel[] messagingGroupFilters, out string messagingGroupSearchPatternFormatted);

            var searchUsersTask = Task.Run(() => UserFacade.Instance.SearchUsers(userSearchPatternFormated, Ascom.Unite.Presentation.Facades.Models.SearchStateModel.Empty(100), userfilters));

            // Messaging groups are searched only with a site license; otherwise an empty result is
            // produced, so the code below treats both cases alike.
            var searchGroupsTask = this.HasSiteLicense
                ? Task.Run(() => UserFacade.Instance.SearchMessagingGroups(messagingGroupSearchPatternFormatted, SearchStateModel.Empty(100), messagingGroupFilters))
                : Task.Run(() => GetEmptySearchMessagingGroupsResult());

            await Task.WhenAll(searchUsersTask, searchGroupsTask);

            if (searchUsersTask.IsFaulted || searchUsersTask.IsFaulted)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_ErrorUserGroupSearch_Title", "AlertTemplate_ErrorUserGroupSearch_Statement", ModalDialogIconType.Error);
            }
            else
            {
                foreach (var doorKeeper in searchUsersTask.Result.Item1)
                {
                    // Example: a user with call id 1234 but no main device address and no shared
                    // device type category is skipped; the same user with one shared device type
                    // category is kept.
                    if ((string.IsNullOrEmpty(doorKeeper.CallId) || null == doorKeeper.MainDeviceAddress) && doorKeeper.SharedDeviceTypeWithCategories?.Any() != true)
                    {
                        // This is not a "real" user (no phone, not in associated with new style device type - as Door keepers or Phone lin etc.)
                        continue;
                    }

                    var recipient
                        = new RecipientSearchHitUserViewModel(
                            doorKeeper.Id,
                            doorKeeper.CallId,
                            doorKeeper.FirstName,
                            doorKeeper.LastName,
                            doorKeeper.Title);

                    RecipientSearchResult.Add(recipient);
                }

                // Group hits are appended after all user hits.
                foreach (var messagingGroup in searchGroupsTask.Result.Item1)
                {
                    var recipient = new RecipientSearchHitGroupViewModel(
                        messagingGroup.Id,
                        messagingGroup.CallId,
                        messagingGroup.Name,
                        messagingGroup.SendKind);

                    RecipientSearchResult.Add(recipient);
                }
            }

            // Runs on both branches so the popup flags reflect the new hits.
            RaiseNotificationsForRecipientSearch();
        }

        /// <summary>
        /// An empty group list and a default search state, matching the shape of the group search
        /// result.
        /// </summary>
        private static Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel> GetEmptySearchMessagingGroupsResult()
        {
            return Tuple.Create(
                new List<MessagingGroupModel>() as IEnumerable<MessagingGroupModel>,
                new SearchStateModel());
        }

        /// <summary>
        /// The pattern gets an order-by-name clause appended. Response teams are excluded when
        /// recipients exist and none is a response team; with no recipients, or with a response
        /// team already chosen, the flag is left unset. Example: one user recipient gives
        /// IncludeResponseTeams = false.
        /// </summary>
        private void GetMessagingGroupSearchParameters(out MessagingGroupSearchFilterModel[] messagingGroupFilters, out string messagingGroupSearchPatternFormatted)
        {
            messagingGroupSearchPatternFormatted = string.Format("{0} orderby: Name", this.SearchForRecipientsPattern);
            messagingGroupFilters = (!Model.HasSelectedResponseTeamRecipient && Model.Recipients.Count > 0)
                ? new[] { new MessagingGroupSearchFilterModel { ServerEndpoint = Site.ServerEndpoint, IncludeResponseTeams = false } }
                : new[] { new MessagingGroupSearchFilterModel { ServerEndpoint = Site.ServerEndpoint } };
        }

        /// <summary>
        /// When the pattern yields a Number, the search is by call id, so a Number of 1234 gives
        /// c:1234; otherwise the first and second parts become first and last name terms, ordered
        /// ascending by last name. Invariant culture keeps the query text the same under any UI
        /// culture.
        /// </summary>
        private void GetUserSearchParameters(out UserSearchFilterModel[] userFilters, out string userSearchPatternFormated)
        {
            var searchParameters = StringHelper.GetSearchParameters(this.SearchForRecipientsPattern);

            userSearchPatternFormated = searchParameters.Number != null
                ? string.Format(CultureInfo.InvariantCulture, "c:{0}", searchParameters.Number)
                : string.Format(CultureInfo.InvariantCulture, "firstname: {0} lastname: {1} orderby|ascending:lastname", searchParameters.First, searchParameters.Second);

            userFilters = new[]
            {
                new UserSearchFilterModel
                {
                    // Without a site license, the search is limited to the template's
                    // organization; with one, no organization ids are set.
                    ServerEndpoint = Site.ServerEndpoint,
                    IncludeFunctionalPhones = true,
                    Converter = Ascom.Unite.Services.DataContracts.UserSearchFilterDataContract.ConverterKind.AlertRecipient,
                    OrganizationIds = this.HasSiteLicense ? null : new[] { Model.OrganizationId },
                },
            };
        }

        public DelegateCommand<RecipientSearchHitViewModel> AddRecipientCommand
        {
            get
            {
                return this.addRecipientCommand ?? (this.addRecipientCommand = new DelegateCommand<RecipientSearchHitViewModel>(AddRecipient));
            }
        }

        /// <summary>
        /// Recipients are unique by Id: a repeated hit is not added again, but the pattern and hits
        /// are still cleared. Adding a response team forces its settings and clears the hits;
        /// adding anything else removes the group hits.
        /// </summary>
        private void AddRecipient(RecipientSearchHitViewModel recipient)
        {
            if (!this.Model.Recipients.Any(r => r.Id == recipient.Id))
            {
                this.Model.Recipients.Add(recipient);

                if (Model.HasSelectedResponseTeamRecipient)
                {
                    this.UpdateModelForResponseTeam();
                }
                else
                {
                    this.RecipientSearchResult.RemoveWhere(r => r is RecipientSearchHitGroupViewModel);
                }
            }

            this.ClearSearchPatternAndResult();
        }

        /// <summary>
        /// Forces the settings a response-team recipient needs: time to live and sound become
        /// predefined and cleared, the reply option becomes predefined with comment, and the
        /// required number of available recipients becomes 0. Used both when opening such a
        /// template and when adding a response team.
        /// </summary>
        private void UpdateModelForResponseTeam()
        {
            this.RecipientSearchResult.Clear();
            this.Model.TimeToLivePredefined = true;
            this.Model.ClearTimeToLiveSetting();

            this.Model.IndicationPredefined = true;
            this.Model.ClearIndicationSettings();

            this.Model.MessageResponseOptionPredefined = true;
            // Single picks the instance from the cached MessageResponseOptions list, so the model
            // holds an item of the same list that property returns.
            this.Model.MessageResponseOption = this.MessageResponseOptions.Single(nr => nr.ResponseOptionEnum == AlertResponseOptionEnum.ResponseComment);

            this.Model.RequiredNumberOfAvailableRecipients = 0;
        }

        public DelegateCommand<RecipientSearchHitViewModel> DeleteRecipientCommand
        {
            get
            {
                return this.deleteRecipientCommand ?? (this.deleteRecipientCommand = new DelegateCommand<RecipientSearchHitViewModel>(DeleteRecipient));
            }
        }

        /// <summary>
        /// Removes the recipient using the collection's own equality; the settings forced by
        /// UpdateModelForResponseTeam are not changed here.
        /// </summary>
        private void DeleteRecipient(RecipientSearchHitViewModel recipientToRemove)
        {
            Model.Recipients.Remove(recipientToRemove);
        }

        public RecipientSearchHitViewModel UserToAddToSelectedRecipients
        {
            get
            {
                return this.userToAddToSelectedRecipients;
            }

            set
            {
                // Choosing a hit adds it as a recipient at once; null, as when the selection is
                // cleared, only stores the value.
                SetProperty(ref this.userToAddToSelectedRecipients, value);

                if (value != null)
                {
                    this.AddRecipient(value);
                }
            }
        }

        /// <summary>
        /// Acts only on notifications from another originator about this template's id: the user is
        /// told, and the window closes as on Cancel, with false.
        /// </summary>
        private void AlertTemplateDeletedElsewhereNotification(NotificationData notificationData)
        {
            var id = AlertTemplateNotification.Parse(notificationData).AlertTemplateId;

            if (this.NotMy(notificationData) && this.Model.Id == id)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_DeletedElsewhereDialog_Title", "AlertTemplate_DeletedElsewhereDialog_Statement", ModalDialogIconType.Information);
                this.CancelCommand.Execute();
            }
        }

        /// <summary>
        /// Same check and outcome as the delete handler, with the updated-elsewhere message.
        /// </summary>
        private void AlertTemplateUpdatedElsewhereNotification(NotificationData notificationData)
        {
            var id = AlertTemplateNotification.Parse(notificationData).AlertTemplateId;

            if (this.NotMy(notificationData) && this.Model.Id == id)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "AlertTemplate_UpdatedElsewhereDialog_Title", "AlertTemplate_UpdatedElsewhereDialog_Statement", ModalDialogIconType.Information);
                this.CancelCommand.Execute();
            }
        }

        /// <summary>
        /// True when the notification came from a different originator than the current session, so
        /// changes this session originates are ignored.
        /// </summary>
        private bool NotMy(NotificationData notificationData)
        {
            return ClaimsIdentitySessionManager.Current.OriginatorId != notificationData.OriginatorId;
        }

        /// <summary>
        /// One entry per MultiDeviceMode value, built on first read and cached like the lists
        /// above.
        /// </summary>
        public IReadOnlyCollection<MultiDeviceModeViewModel> MultiDeviceModes
        {
            get
            {
                if (this.multiDeviceModes == null)
                {
                    this.multiDeviceModes = new List<MultiDeviceModeViewModel>(
                        ((MultiDeviceMode[])Enum.GetValues(typeof(MultiDeviceMode)))
                        .Select(m => new MultiDeviceModeViewModel(m)));
                }

                return this.multiDeviceModes;
            }
        }
    }
}
