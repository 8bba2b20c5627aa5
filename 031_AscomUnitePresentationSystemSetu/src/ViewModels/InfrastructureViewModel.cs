/*
 * Backs the infrastructure page of the system setup screens. It loads a site's modules, active
 * directory and category data through SystemSetupFacade, and keeps that data current through Prism
 * events and the PublishSubscribeFacade topics subscribed in the constructor. Results of
 * asynchronous facade calls reach the UI thread before they touch bound collections, either
 * through a continuation on the captured synchronization context or through
 * Dispatcher.BeginInvoke. Long operations turn on a busy entry under their own key on one shared
 * BusyWaiter and turn it off when done. Changing site clears the module selection, rebuilds the
 * module list, adds a platform server module when the site lacks one, and re-checks command
 * availability once all the parallel loads have finished.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Converters;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Exceptions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Infrastructure;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation.Reflection;
using Ascom.Unite.Presentation.Regions;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.Views;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using Ascom.Unite.Presentation.Controls.ApplicationSettings;
using Ascom.Unite.Presentation.Controls.LicenseView.ViewModels;
using Ascom.Unite.Presentation.SystemSetup.Properties;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Helpers;
using Ascom.Unite.Presentation.ViewModels.Import;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public partial class InfrastructureViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        #region Constants

        private const string UserNameModule = "uacadmin";
        private const string ResourcesImagesModulesImage32Png = "Images/Modules/Image32.png";
        private const string ResourcesImagesModulesServer32Png = "Images/Modules/Server32.png";
        private const int CategoriesCanBeEditedApiVersion = 4;
        private const int PrefixMinLength = 1;
        private const int PrefixMaxLength = 10;

        private const string ModuleUpdateFaultConstant = "ModuleUpdateFault";
        private const string ModulePrefixFaultConstant = "ModulePrefixFault";
        private const string ModuleUriFaultConstant = "ModuleUriFault";
        private const string ModuleForwardingAddressFaultConstant = "ModuleForwardingAddressFault";
        private const string ModuleOperatingModeFaultConstant = "ModuleOperatingModeFault";
        #endregion

        #region Fields

        private readonly IEventAggregator eventAggregator;
        public IRegionManager regionManager;
        private string passwordModule;
        /// <summary>
        /// Looks up localized strings from this assembly's LocalizationResource resources; the
        /// delete-module confirmation command reads its title key through it.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource",
                                                                 System.Reflection.Assembly.GetExecutingAssembly());
        private bool subscribeUpdating;
        private string host;
        /// <summary>
        /// Bound module list; the constructor makes it the source of modulesViewSource, and code
        /// here picks a module by moving that view's current item rather than by reordering this
        /// collection.
        /// </summary>
        private readonly ObservableCollection<ModuleUiModel> modules = new ObservableCollection<ModuleUiModel>();
        private readonly ObservableCollection<string> hostNames = new ObservableCollection<string>();
        private readonly ObservableCollection<CategoryWithInUseIndicationNewModel> categories = new ObservableCollection<CategoryWithInUseIndicationNewModel>();

        private readonly List<CategoryWithInUseIndicationContract> categoriesPredefined = new List<CategoryWithInUseIndicationContract>();
        /// <summary>
        /// The site-change load clears this list and adds at most one directory to it; current-item
        /// changes on its view go to OnActiveDirectoryInnerViewChanged.
        /// </summary>
        private readonly ObservableCollection<ActiveDirectoryModel> activeDirectories = new ObservableCollection<ActiveDirectoryModel>();
        private readonly CollectionViewSourceExtended<ModuleUiModel> modulesViewSource = new CollectionViewSourceExtended<ModuleUiModel>();
        private readonly CollectionViewSource activeDirectoriesViewSource = new CollectionViewSource();
        private string fileName;
        private ModuleUiModel selectedModule;
        private CardModel selectedCard;
        private InfrastructureItemViewModel selectedCardPlugin;
        private CapabilityModel selectedModuleCapability;
        private ActiveDirectoryModel selectedActiveDirectory;
        private SiteModel selectedSite;
        private bool isSummaryExpanded;
        private bool isActiveDirectory;
        private int currentCount = 0;
        private int totalCount = 0;
        private string activeDirectoryGroupName;
        private string activeDirectoryCurrentAction;
        private int activeDirectoryNumberOfUsersAddedToUniteAdmin;
        private ObservableCollection<string> activeDirectoryActionList;
        private ObservableCollection<CardModel> infrastructureCards;
        private bool showDataSyncConfiguration;
        private bool faultHandlerChangedExternally;
        private bool activityLoggerChangedExternally;
        private bool messageGroupModuleChangedExternally;
        private bool deviceManagerModuleChangedExternally;
        private CategoryContract categoryPredefinedSelected;
        private string busyMessage = "Please wait...";
        private bool moduleIsEditingUri = false;
        private string moduleNewUri;
        private bool moduleIsEditingPrefix = false;
        private string moduleNewPrefix;
        private bool moduleIsEditingOperatingMode = false;
        private int moduleNewOperatingMode;
        private bool moduleIsEditingForwardingAddress = false;
        private string moduleNewForwardingAddress;
        /// <summary>
        /// Pairs of an int and a message gathered during refreshes; OnRefresh and OnRefreshSingle
        /// both empty it first, so errors from an earlier run are not carried into the next one.
        /// </summary>
        private List<Tuple<int, string>> moduleRefreshErrors = new List<Tuple<int, string>>();
        private ApplicationSettingsView applicationSettingsView;
        private ActivityViewer activityViewerView;
        private int selectedTabIndex;
        private bool navigatedTo;
        #endregion

        #region Constructors

        /// <summary>
        /// MEF builds the one shared instance through this constructor. The site comes from the
        /// last-site event's payload. View sources, Prism event handlers, publish-subscribe topics
        /// and commands are wired in turn, and Refresh runs last, so the first load starts only
        /// after every command and subscription exists.
        /// </summary>
        [ImportingConstructor]
        public InfrastructureViewModel(
            IEventAggregator eventAggregator,
            IRegionManager regionManager,
            LastSiteSelectedEvent lastSiteSelectedEvent)
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // The view sources must point at their collections early, because the CurrentChanged
            // hook further down reads activeDirectoriesViewSource.View, which a
            // CollectionViewSource only provides once Source is set.
            modulesViewSource.Source = this.modules;
            activeDirectoriesViewSource.Source = this.activeDirectories;
            activeDirectoryActionList = new ObservableCollection<string>();
            infrastructureCards = new ObservableCollection<CardModel>();
            // Cards are built once here before any load; OnRefresh and the site-change load
            // rebuild them later.
            GetInfrastructureCards();
            this.selectedSite = lastSiteSelectedEvent.Payload;

            // Uses the parameter because the field is only assigned a few lines below; each later
            // site selection reloads through Refresh.
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.Refresh);
            eventAggregator.GetEvent<BatchFileImportProgressEvent>().Subscribe(this.OnBatchFileImport);
            eventAggregator.GetEvent<InfrastructureBusyEvent>().Subscribe(InfrastructureBusy);

            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
            this.categories.CollectionChanged += this.CategoriesOnCollectionChanged;

            // The add-module popup's OK (and Enter in its host box) runs this command.
            this.AddCommand = new DelegateCommand(
                () => this.OnAddModule(true),
                () => this.CanAdd);
            // Cancelling the add does not close anything directly; it navigates the module region
            // to the remove-add-module page.
            this.CancelAddCommand = new DelegateCommand(() => this.regionManager.RequestNavigate(Ascom.Unite.Presentation.Infrastructure.Constants.ModuleRegion, WizardPageNames.RemoveAddModulePage));
            this.RefreshSingleCommand = new DelegateCommand(this.OnRefreshSingle, this.CanRefreshSingle);
            this.RefreshCommand = new DelegateCommand(this.OnRefresh);
            this.SynchronizeCommand = new DelegateCommand(this.OnSynchronize, this.CanSynchronize);
            this.SiteChangedCommand = new DelegateCommand(this.OnSiteChanged);
            this.FileCommand = new DelegateCommand(this.OpenFile);
            this.AddModuleKeyCommand = new DelegateCommand(this.AddModuleKey);
            // The confirmation command is built from a title resource key plus four delegates: the
            // statement text, the question text, the delete handler and its can-execute check.
            this.DeleteModuleConfirmation = CommonDialogHelpers.CreateConditionalShowConfirmationDialogCommand(this.resourceManager, "Modules.Confirmation.DeleteModule.Title", this.OnDeleteModuleStatementMethod, this.OnDeleteModuleQuestionMethod, this.OnDeleteModule, this.OnDeleteModuleCanExecuteMethod);
            this.FaultModuleCommand = new DelegateCommand(this.OnFaultModule, this.CanFaultModule);

            // Topics are matched by their full text, suffix included; the added, updated and
            // deleted device-type topics all reach DeviceTypeWithCategoriesChanged, which
            // separates deletions by comparing the topic text.
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", this.DeviceTypeWithCategoriesChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("EventManagerUpdated 828997CE-9114-4EEA-BEC6-1AB79206952F", this.OnEventMgtUpdated, false);
            PublishSubscribeFacade.Instance.Subscribe("ImagePresentationServerUpdated 5649250D-075B-4E42-8130-20F3BB006EB5", this.OnImagePresentationServerUpdated, false);
            PublishSubscribeFacade.Instance.Subscribe("EventManagerUpdated 828997CE-9114-4EEA-BEC6-1AB79206952F", this.OnEventMgtUpdated, false);
            PublishSubscribeFacade.Instance.Subscribe("ImagePresentationServerUpdated 5649250D-075B-4E42-8130-20F3BB006EB5", this.OnImagePresentationServerUpdated, false);
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", this.DeviceTypeWithCategoriesChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", this.DeviceTypeWithCategoriesChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("Cateogories updated 34AFE3E8-2230-4C48-B1E1-C6EC8813C58B", this.CategoryNotificationSignalReceived, false);
            // Both module updates and module state updates go to
            // ModuleUpdatedNotificationSignalReceived.
            PublishSubscribeFacade.Instance.Subscribe("ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066", this.ModuleUpdatedNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301", this.OnModuleDeleted, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E", this.ModuleNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleStateUpdated E635BD46-A830-4786-8F89-4E222F94962F", this.ModuleUpdatedNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleSynchronizationAdded C65FE3D4-AFE7-4663-8276-A07256FC79F7", this.ModuleSynchronizationNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryImportStarted C8BA62G2-F8C5-4965-A1A1-29FB051DBAC0", this.ActiveDirectoryImportStartedNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryImportInProgress C8BA62G2-F8C5-4965-A1A1-29FB051ABAD1", this.ActiveDirectoryImportInProgressNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("SyncActiveDirectoryUserImported D16A23BC-D9FA-49AA-A598-D2D3D05DA647", this.ActiveDirectoryUserImportInProgressNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("SyncActiveDirectoryAddUserToUniteAmProgress CF02BD37-D9BA-4D9A-8248-CBF00A365071", this.ActiveDirectoryUserInUamProgressNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryDeleted 3B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF", this.ActiveDirectoryDeleted, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleSynchronizationUpdated 34C3CED2-150A-4F64-928A-F398B4068301", this.ModuleSynchronizationProgressNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleSynchronizationCompleted 895A6AB4-9BFD-40BC-8C41-AD18E3BA94D4", this.ModuleSynchronizationCompletedNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleSynchronizationsDeleted 7E775217-5799-4E1C-9A45-B7171336B183", this.ModuleSynchronizationCompletedAllNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleFaultAdded 6A1DBD65-69EE-44D0-A7DB-755F7D68BC1B", this.ModuleFaultNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleFaultsDeleted 8026A814-ADDF-40F1-A737-2C119266F906", this.ModuleFaultRemoveNotificationSignalReceived, false);
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF", this.ActiveDirectoryNotificationSignalReceived, false);
            this.activeDirectoriesViewSource.View.CurrentChanged += this.OnActiveDirectoryInnerViewChanged;
            PublishSubscribeFacade.Instance.Subscribe("ModuleRoleAdded 40CDDC45-2FAF-4ADD-A382-767078008202", this.ModuleRoleAdded, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleRoleDeleted 40CDDC45-2FAF-4ADD-A382-767078008202", this.ModuleRoleDeleted, false);
            // Category commands receive the row model as their command parameter; saving all edits
            // is allowed only while CategoriesCanSave returns true.
            CategoryDeleteCompositePartCommand = new DelegateCommand<CategoryCompositePartNewModel>(this.CategoryDeleteCompositePart);
            CategoryEditCommand = new DelegateCommand<CategoryWithInUseIndicationNewModel>(this.CategoryEdit);
            CategoryCancelEditCommand = new DelegateCommand<CategoryWithInUseIndicationNewModel>(this.CategoryCancelEdit);
            CategorySaveCommand = new DelegateCommand<CategoryWithInUseIndicationNewModel>(this.CategorySave);
            CategoryDeleteCommand = new DelegateCommand<CategoryWithInUseIndicationNewModel>(this.CategoryDeleteConfirm);
            CategoryAddCompositeCommand = new DelegateCommand(this.CategoryAddComposite);
            CategorySaveAllEditingCommand = new DelegateCommand(this.CategorySaveAllEditing, this.CategoriesCanSave);
            // Predefined categories are loaded once, during construction.
            CategoriesLoadPredefined();
            
            // Each edit starts from the selected module's value, which the save then compares with.
            ModuleEnableEditUriCommand = new DelegateCommand(ModuleUriEdit, CanExecuteEditUri);
            ModuleCancelEditUriCommand = new DelegateCommand(ModuleUriEditCancel);
            // Each update command can run only while its field is in edit mode; the enable-edit
            // commands have their own can-edit checks.
            ModuleUpdateUriCommand = new DelegateCommand(ModuleUpdateUri, this.ModuleUriIsEditing);
            ModuleEnableEditPrefixCommand = new DelegateCommand(ModulePrefixEdit, ModulePrefixCanEdit);
            ModuleCancelEditPrefixCommand = new DelegateCommand(ModulePrefixEditCancel);
            ModuleUpdatePrefixCommand = new DelegateCommand(ModuleUpdatePrefix, this.ModulePrefixIsEditing);
            ModuleEnableEditOperatingModeCommand = new DelegateCommand(ModuleOperatingModeEdit, ModuleOperatingModeCanEdit);
            ModuleCancelEditOperatingModeCommand = new DelegateCommand(ModuleOperatingModeEditCancel);
            ModuleUpdateOperatingModeCommand = new DelegateCommand(ModuleUpdateOperatingMode, this.ModuleOperatingModeIsEditing);
            ModuleEnableEditForwardingAddressCommand = new DelegateCommand(ModuleForwardingAddressEdit, ModuleForwardingAddressCanEdit);
            ModuleCancelEditForwardingAddressCommand = new DelegateCommand(ModuleForwardingAddressEditCancel);
            ModuleUpdateForwardingAddressCommand = new DelegateCommand(ModuleUpdateForwardingAddress, this.ModuleForwardingAddressIsEditing);

            // Starts the first load for the site taken from the last-site event.
            this.Refresh(this.selectedSite);
        }

        #endregion

        #region Properties
        /// <summary>
        /// One waiter shared by every operation here; each caller passes its own key, such as
        /// "OnRefresh", "OnSiteChanged" or "Infrastructure Plugins", and turns that entry on and
        /// off itself.
        /// </summary>
        public BusyWaiter BusyWaiter { get; } = new BusyWaiter(false);

        /// <summary>
        /// Filled by MEF with every exported InfrastructureItemsViewModel.
        /// </summary>
        [ImportMany(typeof(InfrastructureItemsViewModel))]
        public IEnumerable<InfrastructureItemsViewModel> InfrastructureItemsPlugins { get; set; }

        /// <summary>
        /// Flattens all plugin groups into one list and builds it again on every read. For example,
        /// groups of 3 and 2 items give a list of 5. InfrastructureBusy announces a change to it
        /// when plugin work ends, so bindings read it again.
        /// </summary>
        public List<InfrastructureItemViewModel> InfrastructureCardsPlugin => InfrastructureItemsPlugins.SelectMany(x => x).ToList();
        #endregion

        #region Notifications

        /// <summary>
        /// Reloads categories when a device-type-with-category notification concerns the selected
        /// module on the current site, and only if categories can be edited. A notification that
        /// carries a module id is decided by that id. A deletion without a module id reloads
        /// directly. Any other notification fetches the device type first, so that its category's
        /// module can be compared.
        /// </summary>
        private void DeviceTypeWithCategoriesChanged(NotificationData obj)
        {
            var notification = DeviceTypeWithCategoryNotification.Parse(obj);

            // Any one of these cases ends the handling: no site, a notification for another site,
            // no selected module, or category editing not supported.
            if (this.selectedSite == null || this.selectedSite.Id != notification.SiteId || this.SelectedModule == null || !this.CategoriesCanBeEdited)
            {
                return;
            }

            if (notification.ModuleId.HasValue)
            {
                // A module id that differs from the selection ends the handling without a reload.
                if (this.SelectedModule.Id != notification.ModuleId.Value) return;

                this.CategoriesGet();
                return;
            }

            // A deletion without a module id reloads the categories without the module check that
            // the remaining notifications get below.
            if (notification.Topic == "DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC")
            {
                this.CategoriesGet();
                return;
            }

            // The remaining case looks up the device type by id; the continuation runs on the
            // captured UI context, and a faulted lookup leaves the categories as they are.
            SystemSetupFacade.Instance.GetDeviceTypeWithCategory(notification.DeviceTypeWithCategoryId, this.selectedSite).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result.Category.Module.Id == this.SelectedModule.Id)
                {
                    this.CategoriesGet();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Handler for InfrastructureBusyEvent. The payload turns the "Infrastructure Plugins" busy
        /// entry on or off. When it turns off, the plugin card list is announced as changed so
        /// bindings pick up what the plugins loaded meanwhile.
        /// </summary>
        private void InfrastructureBusy(bool busyState)
        {
            this.BusyWaiter.SetBusyState("Infrastructure Plugins", busyState);

            if (!busyState)
            {
                this.OnPropertyChanged(() => this.InfrastructureCardsPlugin);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Full refresh: turns on the "OnRefresh" entry, drops earlier refresh errors, rebuilds the
        /// cards and plugin cards, then refreshes modules starting from index 0.
        /// </summary>
        private void OnRefresh()
        {
            this.BusyWaiter.SetBusyState("OnRefresh", true);
            this.moduleRefreshErrors.Clear();
            this.GetInfrastructureCards();
            this.RefreshInfrastructureCardPlugins();
            this.RefreshModule(0, true);
        }

        /// <summary>
        /// Refreshes only the selected module, found by its position in the module collection; with
        /// nothing selected, no busy entry is set and nothing runs.
        /// </summary>
        private void OnRefreshSingle()
        {
            if (this.SelectedModule == null) return;

            this.BusyWaiter.SetBusyState("OnRefreshSingle", true);
            this.moduleRefreshErrors.Clear();
            this.RefreshModule(this.modules.IndexOf(this.SelectedModule), false);
        }

        /// <summary>
        /// Asks the facade to fault the selected module, and on success clears its StuckInQuerying
        /// flag. The second continuation hangs off the first continuation, not off the facade task,
        /// so it runs whether or not the fault call failed: it turns the busy entry off and reruns
        /// the single-module refresh. With nothing selected, nothing happens.
        /// </summary>
        private void OnFaultModule()
        {
            if (this.SelectedModule == null) return;

            var busyId = "OnFaultModule";

            this.BusyWaiter.SetBusyState(busyId, true);

            SystemSetupFacade.Instance.FaultModule(this.SelectedModule, null).ContinueWith(task =>
                                                                                           {
                                                                                               Dispatcher.BeginInvoke((Action)(() =>
                                                                                                                               {
                                                                                                                                   // On failure the flag keeps its value and only the
                                                                                                                                   // busy entry is turned off at this point.
                                                                                                                                   if(task.IsFaulted)
                                                                                                                                   {
                                                                                                                                       Dispatcher.BeginInvoke((Action)(() =>
                                                                                                                                                                       {
                                                                                                                                                                           this.BusyWaiter.SetBusyState(busyId, false);
                                                                                                                                                                       }));
                                                                                                                                       return;
                                                                                                                                   }

                                                                                                                                   // Runs on the dispatcher, so the bound module is
                                                                                                                                   // changed on the UI thread.
                                                                                                                                   this.SelectedModule.StuckInQuerying = false;
                                                                                                                               }));
                                                                                           }).ContinueWith(completed => Dispatcher.BeginInvoke((Action)(() =>
                                                                                                                                                        {
                                                                                                                                                            this.BusyWaiter.SetBusyState(busyId, false);

                                                                                                                                                            this.RefreshSingleCommand.Execute();
                                                                                                                                                        })));
        }

        /// <summary>
        /// Reloads everything for this.selectedSite. The selection is cleared first, and then five
        /// loads start in parallel: modules, synchronizations, faults, roles and the active
        /// directory. The busy entry stays on until all five have finished.
        /// </summary>
        private void OnSiteChanged()
        {
            this.SelectedModule = null;

            const string busyId = "OnSiteChanged";

            this.BusyWaiter.SetBusyState(busyId, true);

            // The continuation only queues the UI work with BeginInvoke, so getModules completes
            // as soon as that work is queued. ContinueWhenAll below queues its own dispatcher work
            // after that point, and at the same priority it runs later, so the busy entry is
            // turned off after the list has been rebuilt.
            var getModules = SystemSetupFacade.Instance.GetModules(this.selectedSite).ContinueWith(task => Dispatcher.BeginInvoke((Action)(() =>
                                                                                                                                        {
                                                                                                                                            // A failed module load leaves the previous list in
                                                                                                                                            // place.
                                                                                                                                            if (task.IsFaulted) return;
                                                                                                                                            this.modules.Clear();
                                                                                                                                            // Each contract becomes a UI model; then the
                                                                                                                                            // platform server module is added if the site has
                                                                                                                                            // none, and modules without a prefix are marked.
                                                                                                                                            task.Result.Select(module => ModuleConverter.ConvertUi(module)).ForEach(this.modules.Add);
                                                                                                                                            this.AddUnitePlatformServerIfNecessary();
                                                                                                                                            CheckModulesAndIndicateWichAreMissingPrefix(this.modules);
                                                                                                                                            // Index values of every row are announced again
                                                                                                                                            // after the rebuild, and the first module is made
                                                                                                                                            // the view's current item.
                                                                                                                                            this.modulesViewSource.RaiseIndexPropertyChangedForAllItems();
                                                                                                                                            this.modulesViewSource.View.MoveCurrentToFirst();
                                                                                                                                            this.ActiveDirectoryCommand.RaiseCanExecuteChanged();
                                                                                                                                            this.RefreshSingleCommand.RaiseCanExecuteChanged();

                                                                                                                                            GetInfrastructureCards();
                                                                                                                                            RefreshInfrastructureCardPlugins();

                                                                                                                                            // If making the first module current produced a
                                                                                                                                            // selection, its change handling and category load
                                                                                                                                            // are run explicitly here.
                                                                                                                                            if(this.SelectedModule != null)
                                                                                                                                            {
                                                                                                                                                this.OnPropertyChanged(() => this.SelectedModule);
                                                                                                                                                this.OnSelectedModuleChanged();
                                                                                                                                                this.CategoriesGet();
                                                                                                                                            }
                                                                                                                                        })), TaskScheduler.FromCurrentSynchronizationContext());

            // These three tasks are only waited on through ContinueWhenAll; their results are not
            // read here.
            var getModuleSynchronizationsTask = SystemSetupFacade.Instance.GetModuleSynchronizationsBySite(this.selectedSite);
            var getModuleFaultsTask = SystemSetupFacade.Instance.GetModuleFaultsBySite(this.selectedSite);
            var getModuleRolesTask = SystemSetupFacade.Instance.GetModuleRolesBySite(this.selectedSite);

            // The directory lookup also passes the site's server endpoint; its continuation runs
            // on the captured UI context.
            var getActiveDirectories = SystemSetupFacade.Instance.GetActiveDirectory(this.selectedSite, this.selectedSite.ServerEndpoint).ContinueWith(task =>
                                                                                                                                                      {
                                                                                                                                                          this.activeDirectories.Clear();
                                                                                                                                                          // The directories are replaced and then the
                                                                                                                                                          // configuration for the selected module is worked
                                                                                                                                                          // out again, since it may depend on them.
                                                                                                                                                          // The facade returns the site's one directory (or null when none is configured).
                                                                                                                                                          if (task.Result != null)
                                                                                                                                                          {
                                                                                                                                                              this.activeDirectories.Add(task.Result);
                                                                                                                                                          }
                                                                                                                                                          this.OnSelectedModuleChanged();
                                                                                                                                                      }, TaskScheduler.FromCurrentSynchronizationContext());

            // Runs once all five tasks have finished, faulted or not, and switches to the
            // dispatcher before touching UI state.
            Task.Factory.ContinueWhenAll(new[]
                                         {
                                             getModules, getModuleSynchronizationsTask, getModuleFaultsTask, getModuleRolesTask, getActiveDirectories
                                         }, _ =>
                                         {
                                             Dispatcher.BeginInvoke((Action)(() =>
                                             {
                                                 // Turns off the entry set at the start, then has the
                                                 // commands re-check their availability against the
                                                 // new data.
                                                 this.BusyWaiter.SetBusyState(busyId, false);
                                                 this.SynchronizeCommand.RaiseCanExecuteChanged();
                                                 this.AddCommand.RaiseCanExecuteChanged();
                                                 this.FileCommand.RaiseCanExecuteChanged();

                                                 // Makes the first directory current only when the
                                                 // directory command exists and can run, and a
                                                 // directory was loaded.
                                                 if (this.ActiveDirectoryCommand?.CanExecute() == true && this.activeDirectories.Count > 0)
                                                 {
                                                     this.activeDirectoriesViewSource.View.MoveCurrentToFirst();
                                                 }
                                             }));
                                         });
        }

        #endregion

        #region Platform server

        /// <summary>
        /// Makes sure the module list holds a platform server module. When one exists, only its
        /// address may be adjusted. Otherwise a module is built from the site's server endpoint and
        /// added through the facade, and on success it is placed first and made current.
        /// </summary>
        private void AddUnitePlatformServerIfNecessary()
        {
            if (this.Modules.Any(m => m.Kind == ModuleKind.UnitePlatformServer))
            {
                this.SetUnitePlatformServerUriIfNecessary();
                return;
            }

            // The new module starts in state Ok, and its address is built from the host of the
            // site's server endpoint.
            var platformServer = new ModuleModel
            {
                Name = "Unite Platform Server",
                Kind = ModuleKind.UnitePlatformServer,
                Uri = this.GetModuleUriFromServerEndpoint(),
                Site = this.selectedSite,
                State = ModuleStateKind.Ok,
                SoftwareName = "Unite Platform Server"
            };

            // Add errors go to AddUnitePlatformServerErrorHandler; this continuation has no
            // scheduler, so it hands the list update to the dispatcher.
            SystemSetupFacade.Instance.AddModule(platformServer, this.AddUnitePlatformServerErrorHandler).ContinueWith(task =>
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (!task.IsFaulted)
                    {
                        // Inserting at index 0 shifts every other row down by one, so the
                        // missing-prefix check and the index notifications run again before the
                        // new module becomes current.
                        this.Modules.Insert(0, ModuleConverter.ConvertUi(task.Result));
                        CheckModulesAndIndicateWichAreMissingPrefix(this.Modules);
                        this.modulesViewSource.RaiseIndexPropertyChangedForAllItems();
                        this.modulesViewSource.View.MoveCurrentTo(this.Modules.FirstOrDefault());
                        this.OnPropertyChanged(() => this.ShowModuleInformation);
                        this.OnPropertyChanged(() => this.ShowRefreshButton);
                        this.RaiseSelectedModuleChanged();
                    }
                }));
            });
        }

        private Uri GetModuleUriFromServerEndpoint()
        {
            return new Uri("https://" + this.selectedSite.ServerEndpoint.Host);
        }

        #endregion
    }
}
