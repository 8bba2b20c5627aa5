/*
 * Configures the integrations screen's view model. Its constructor wires it to three event
 * sources: Prism event-aggregator events, named publish/subscribe topics and the organization
 * cache's refresh event. It also binds the collections behind the view's CollectionViewSources,
 * creates the delegate commands, starts two asynchronous lookups and applies the site that was
 * already selected. LoadExtensionData and GetInstanceName query the view models of the views in
 * the "IntegrationInstancesRegion" region through plugin interfaces. The remaining members expose
 * commands, event levels and a service-fault event that is forwarded to ServiceFaultInfoHandler.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Helpers;
using AutoMapper;
using Microsoft.Win32;
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    /// <summary>
    ///   The integrations view model.
    /// </summary>
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware,
        INotifyServiceFaultInfo
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationsViewModel" /> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="regionManager">
        /// The region Manager.
        /// </param>
        [ImportingConstructor]
        public IntegrationsViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastSiteSelectedEvent lastSiteSelectedEvent)
        {
            // The aggregator is kept for later use and is stored again in the eventAggregator
            // field further down, so both fields hold the same instance.
            eventAgg = eventAggregator;
            this.regionManager = regionManager;

            // Department-list events from other views reset, enable or disable the department list
            // and track its editing state here.
            eventAggregator.GetEvent<ResetSelectedTelligenceDepartment>().Subscribe(ResetTheTelligenceDepartmentList);
            eventAggregator.GetEvent<EnableDisableDepartmentListEvent>().Subscribe(EnableDisableTelligenceDepartmentList);
            eventAggregator.GetEvent<TelligenceIsEditingEvent>().Subscribe(TelligenceIsEditing);

            // The busy flag is taken directly from the payload, so the last event received wins.
            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Subscribe(busy => IsBusy = busy);
            // Indexer assignment adds a new name or overwrites an existing one, so repeated busy
            // events for the same name never throw a duplicate-key error.
            eventAggregator.GetEvent<IntegrationIsBusyNamedEvent>().Subscribe(args => IsBusyDict[args.Name] = args.IsBusy);
            eventAggregator.GetEvent<DeparmentMappedEvent>().Subscribe(OnDepartmentMapped);
            // The loaded flag is copied as published, so a later false event clears it again.
            eventAggregator.GetEvent<NurseCallEventsCompletedLoadingEvent>().Subscribe(loaded => NurseCallEventsCompletedLoading = loaded);
            eventAggregator.GetEvent<EhrIntegrationCompletedLoadingEvent>().Subscribe(EhrIntegrationLoadingCompleted);
            eventAggregator.GetEvent<EhrMappingBusyEvent>().Subscribe(EhrMappingBusyChanged);

            // subscribe to the integration plugin's IsDirtyChanged event
            eventAggregator.GetEvent<PluginDirtyChangedEvent>().Subscribe(IntegrationPluginDirtyChanged);

            // subscribe to plugin setting changed event
            eventAggregator.GetEvent<IntegrationCanAddUpdatedEvent>().Subscribe(InstanceSelected);

            // Created before anything can subscribe, because the FaultsChanged add and remove
            // accessors forward to this handler.
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            // Each Source must be set before its View is read further down; a CollectionViewSource
            // has no View until it has a Source.
            integrations.Source = integrationCollection;
            templates.Source = templateCollection;
            // Templates are shown sorted by their Name property, ascending, whatever order the
            // collection holds them in.
            templates.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // The modules and location lists get no sort description, so they keep the order of
            // their backing collections.
            modules.Source = moduleCollection;
            locationsWithCondition.Source = locationsWithConditionCollection;

            // This converter supplies the display text used to order the kinds below. For example,
            // if two kinds convert to "beta" and "Alpha", "Alpha" comes first whatever their enum
            // values. A kind whose conversion is not a string compares as null, which
            // string.Compare places before every string.
            var converter = new IntegrationKindConverter();

            // Each value once (other parts' names are aliases). The values are sorted by the display text from IntegrationKindConverter,
            // case-insensitively and in the current culture, not by enum value, so the list
            // follows the text the user sees.
            integrationKinds.Source = ((IntegrationKindModel[])Enum.GetValues(typeof(IntegrationKindModel))).Distinct().ToList().Cast<IntegrationKindModel>().ToList().OrderBy(
                kind => kind, Comparison.With<IntegrationKindModel>((x, y) => string.Compare(converter.Convert(x) as string, converter.Convert(y) as string, StringComparison.CurrentCultureIgnoreCase)));

            this.eventAggregator = eventAggregator;

            // Unmapped-location and organization-mapping counter events keep the mapping counters
            // in step with the mapping views.
            eventAggregator.GetEvent<TelligenceUnmappedLocationsEvent>().Subscribe(UpdateLocationAndEventMappingCounters);
            eventAggregator.GetEvent<NurseCallOrganizationMappingCounterEvent>().Subscribe(UpateOrganizationMappingCounter);

            // Reloads of the cached organizations reach this view model through the handler
            // attached here.
            CacheFacade.Instance.Organizations.Refreshed += OrganizationsRefresh;

            // Added and updated procedures share one refresh handler; deletions, applied changes,
            // assignment areas, activated work shifts and imported templates each get their own.
            // Topics are matched by their full string, so the name and the suffix must both match
            // the publisher's.
            PublishSubscribeFacade.Instance.Subscribe("CatchNetProcedureAdded 6661DEB6-21D4-47E3-B35B-A187FB372F7D", RefreshCatchNetProcedureFromPubSub, false);
            PublishSubscribeFacade.Instance.Subscribe("CatchNetProcedureUpdated B664A5D1-833E-49BE-9C5A-B2C076983312", RefreshCatchNetProcedureFromPubSub, false);
            PublishSubscribeFacade.Instance.Subscribe("CatchNetProcedureDeleted 405FE613-9D1E-4333-95D9-8460BFAF8CA7", OnCatchNetProceduresDeleted, false);
            PublishSubscribeFacade.Instance.Subscribe("CatchNetChangesApplied CCF8F918-E36B-4E76-9087-290724F92DB1", OnCatchNetChangesApplied, false);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentAreaAdded CCF8F918-E36B-4E76-9087-290724F92DB1", OnAssignmentAreaAdded, false);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentAreaDeleted CCF8F918-E36B-4E76-9087-290724F92DB1", OnAssignmentAreaDeleted, false);
            PublishSubscribeFacade.Instance.Subscribe("WorkShiftActivated B1DBCF42-B3E1-45BE-A83A-C48F7DAD2BB5", OnWorkshiftActivated, false);
            PublishSubscribeFacade.Instance.Subscribe("IntegrationTemplateImported 80C16A48-B13F-4A5F-A9F1-B6F99CD1BD7B", OnTemplateImported, false);

            // Organization changes published for integrations arrive here, separately from the
            // cache refresh handled above.
            PublishSubscribeFacade.Instance.Subscribe("OrganizationsUpdated CFE13CAD-F0DA-492D-B664-7C13CF10A6BA", OnIntegrationOrganizationsUpdated, false);

            // Prism's DelegateCommand re-queries CanAddIntegration only when CanExecuteChanged is
            // raised, so code that changes its inputs must raise it.
            AddIntegrationCommand = new DelegateCommand(
                () =>
                    {
                        AddIntegrationCommandExecute();
                    },
                CanAddIntegration);
            // Cancelling is routed through OnConfirmNavigation, which receives the cancel step as
            // its continuation rather than running it directly.
            CancelAddIntegrationCommand = new DelegateCommand(() => OnConfirmNavigation(proceed => { CancelAddIntegrationCommandExecute(); }));
            // Commands bound to a particular integration, organization or event kind take it as
            // the command parameter; the matching Can… predicate decides whether the button is
            // enabled.
            ResetIntegrationCommand = new DelegateCommand<IntegrationUiModel>(ResetIntegration, CanResetIntegration);
            DeleteIntegrationCommand = new DelegateCommand<IntegrationUiModel>(RemoveIntegration, CanRemoveIntegration);
            AddOrganizationToIntegrationCommand = new DelegateCommand<OrganizationGuiModel>(AddIntegrationOrganization, CanAddIntegrationOrganization);
            RemoveOrganizationFromIntegrationCommand = new DelegateCommand<OrganizationGuiModel>(RemoveIntegrationOrganization, CanRemoveIntegrationOrganization);
            EditLocationConditionsCommand = new DelegateCommand(EditLocationConditions, CanEditLocationConditions);
            SaveLocationConditionsCommand = new DelegateCommand(SaveLocationConditions, CanSaveLocationConditions);
            CancelLocationConditionsCommand = new DelegateCommand(CancelLocationConditions, CanCancelLocationConditions);

            // The rebuild handler is passed in as a plain delegate, so the command returns as soon
            // as that method returns, whatever work it leaves running.
            RebuildIntegrationCommand = new DelegateCommand<IntegrationUiModel>(RebuildIntegrationAsync, CanRebuildIntegration);
            // Enabling and disabling event kinds have no can-execute predicate, so these commands
            // are always enabled.
            EnableEventKindForLocationConditionsCommand = new DelegateCommand<EventKindGuiModel>(EnableEventKindForLocationConditions);
            DisableEventKindForLocationConditionsCommand = new DelegateCommand<EventKindGuiModel>(DisableEventKindForLocationConditions);
            // The execute actions do nothing. Only the predicates matter, enabling bound controls
            // while conditions are being edited and at least one location has conditions. For
            // example, an empty location list keeps both disabled even in edit mode.
            NavigateToTriggersCommand = new DelegateCommand(() => { /* This is intentionally left empty */ }, () => locationsWithConditionCollection.Count > 0 && IsEditingLocationConditions);
            NavigateToConditionsCommand = new DelegateCommand(() => { /* This is intentionally left empty */ }, () => locationsWithConditionCollection.Count > 0 && IsEditingLocationConditions);

            // The copy command takes the source organization as its parameter.
            CopyCatchNetsToCurrentOrganizationCommand = new DelegateCommand<OrganizationModel>(CopyCatchNetToCurrentOrganization, CanCopyCatchNetToCurrentOrganization);
            ApplyCatchNetChangesCommand = new DelegateCommand(ApplyCatchNetChanges, CanApplyCatchNetChanges);

            // The driver settings have their own edit, save and cancel commands, each gated by its
            // own predicate.
            SaveDriverSettingsCommand = new DelegateCommand(SaveDriverSettings, CanSaveDriverSettings);
            EditDriverSettingsCommand = new DelegateCommand(EditDriverSettings, CanEditDriverSettings);
            CancelDriverSettingsCommand = new DelegateCommand(CancelDriverSettings, CanCancelDriverSettings);

            // property changed subscriptions
            integration.PropertyChanged += SelectedIntegrationPropertyChanged;
            // These subscriptions attach to the views created from the sources set above, so
            // selection changes in the template, module and integration lists reach their
            // handlers.
            templates.View.CurrentChanged += SelectedTemplatePropertyChanged;
            modules.View.CurrentChanged += SelectedModulePropertyChanged;
            integrations.View.CurrentChanged += IntegrationsViewCurrentChanged;
            // The view model also observes its own property changes, so setting any property can
            // trigger further updates in OnIntegrationsViewModelChanged.
            PropertyChanged += OnIntegrationsViewModelChanged;

            // The integration gets a second PropertyChanged handler. Multicast delegates run in
            // subscription order, so SelectedIntegrationPropertyChanged runs before
            // OnIntegrationChanged.
            integration.PropertyChanged += OnIntegrationChanged;
            // Changes to the location list reach OnLocationsWithConditionChanged; the navigation
            // commands above read the same collection's Count.
            locationsWithConditionCollection.CollectionChanged += OnLocationsWithConditionChanged;

            // Both lookups run asynchronously, and their continuations fill event kinds and module
            // mappings only once the tasks complete. Until then, code reading those values finds
            // them unset.
            AlarmManagementFacade.Instance.GetEventKinds().ContinueWith(OnEventKindsAvailable);
            AlarmManagementFacade.Instance.GetIntegrationModuleMappings().ContinueWith(OnModuleMappingsAvailable);

            // Navigation continuations published by other views are answered through the same
            // confirmation logic as the cancel command.
            eventAggregator.GetEvent<NavigationContinuationEvent>().Subscribe(OnConfirmNavigation);
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(OnSiteSelected);
            // The subscription above only sees later selections, so the site already selected
            // before construction is applied here explicitly.
            OnSiteSelected(lastSiteSelectedEvent.Payload);
            GetLicensedIntegrationKinds();
            // Locations without conditions start out visible each time a new instance is created.
            hideLocationsWithoutConditions = false;

            // Integration updates, deletions and relational-map changes from other clients keep
            // the loaded integrations current.
            PublishSubscribeFacade.Instance.Subscribe("IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9", OnIntegrationsUpdated, false);
            PublishSubscribeFacade.Instance.Subscribe("IntegrationsDeleted FF4248E3-2890-45B7-8974-20E9F59FACCE", OnIntegrationsDeleted, false);
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsAdded 1e67e95d-d15d-4997-90a6-94076d5ef893", OnRelationalMapsAdded, false);
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsDeleted 76f4ca45-f4bb-4df7-a04d-264f4403511b", OnRelationalMapsDeleted, false);
            // Department-mapping views ask through this event whether unsaved data has changed.
            eventAggregator.GetEvent<CheckDataChangeInDepartmentMappingEvent>().Subscribe(OnDataChangedInView);
            // Export is gated by CanExportIntegration. Import and template update have no
            // predicate, so they are always enabled.
            ExportIntegrationCommand = new DelegateCommand(ExportIntegration, CanExportIntegration);
            ImportIntegrationCommand = new DelegateCommand(ImportIntegration);
            UpdateIntegrationToLatestTemplateCommand = new DelegateCommand(UpdateIntegrationToLatestTemplate);

            LicensedForCustomConnectDesigner();

            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventAdded 4D005C3C-4931-4D13-8686-9DE25BCACD8D", OnIntegrationEventAdded, false);
            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventDeleted 4D005C3C-4931-4D13-8686-9DE25BCACD8D", OnIntegrationEventDeleted, false);

            // The payload is ignored; any license change simply recounts the licensed items.
            PublishSubscribeFacade.Instance.Subscribe("LicenseUpdated c2655706-972c-4495-85c9-97ffc124f6e0", licenseUpdated => {
                UpdateLicensedCounters();
            }, false);
            RtlsSettingsViewModel = new RtlsSettingsViewModel();

            // Role additions, deletions and updates all go to the same handler, which receives the
            // message unchanged.
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleAdded AE900189-461E-4813-AB98-358D0BA4BD2E", message => OnAssignmentRoleUpdated(message), false);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleDeleted E8BE570B-5575-4D8E-A4A1-3BC70B0E4B0F", message => OnAssignmentRoleUpdated(message), false);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleUpdated A776C6EB-40E9-4A63-9CF8-69804AF68BC9", message => OnAssignmentRoleUpdated(message), false);
        }

        #endregion Constructors and Destructors
        /// <summary>
        /// Gathers extension data from every instance view whose DataContext implements
        /// IUniteAdminIntegrationAddPlugin. The region must already be registered under this name,
        /// or the Prism indexer throws.
        /// </summary>
        public void LoadExtensionData()
        {
            // The views are copied to a list first, so the query does not enumerate the region's
            // live view collection. The "is" filter guarantees that the following "as" cast never
            // yields null.
            var plugins = RegionManager.Regions["IntegrationInstancesRegion"].Views.ToList().Where(v => v is ContentControl).Select(v => ((ContentControl)v).DataContext).Where(d => d is IUniteAdminIntegrationAddPlugin).Select(d => d as IUniteAdminIntegrationAddPlugin).ToList();
            // With no plugins the integration's existing ExtensionData is left as it was. With any
            // plugin it is replaced by a new root holding each plugin's element, in view order.
            if (plugins.Any())
            {
                integration.ExtensionData = new XElement("ExtensionData");
                foreach (var plugin in plugins)
                {
                    integration.ExtensionData.Add(plugin.GetExtensionData());
                }
            }
        }
        /// <summary>
        /// Asks each view model implementing IUniteAdminIntegrationExtensionNamePlugin for a name
        /// derived from the given extension data.
        /// </summary>
        public string GetInstanceName(XElement extensionData)
        {
            var plugins = RegionManager.Regions["IntegrationInstancesRegion"].Views.ToList().Where(v => v is ContentControl).Select(v => ((ContentControl)v).DataContext).Where(d => d is IUniteAdminIntegrationExtensionNamePlugin).Select(d => d as IUniteAdminIntegrationExtensionNamePlugin).ToList();
            string integrationInstanceName = string.Empty;
            // Each plugin overwrites the previous result, so the last plugin in view order
            // decides. With no plugins the result is string.Empty. For example, plugins answering
            // "A" and then "" yield "".
            foreach (var plugin in plugins)
            {
                integrationInstanceName= plugin.GetName(extensionData);
            }
            return integrationInstanceName;
        }

        /// <summary>
        /// Decides whether the instances content control is shown, based on the current
        /// integration's template.
        /// </summary>
        public bool DisplayInstancesContentControl
        {
            get
            {
                // A missing integration or template counts as false instead of throwing.
                if(Integration?.Template == null)
                {
                    return false;
                }
                return Integration.Template.UsesEventManager;
            }
        }

        public ObservableCollection<EventLevelModel> EventLevels
        {
            get { return eventLevels; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning the same instance raises no notification, while a new collection with
                // identical items does.
                if (Equals(value, eventLevels))
                {
                    return;
                }

                eventLevels = value;
                OnPropertyChanged(() => EventLevels);
            }
        }

        /// <summary>
        ///   Occurs when notification service faults change.
        /// </summary>
        public event EventHandler<NotifyServiceFaultEventArgs> FaultsChanged
        {
            // Handlers are stored on ServiceFaultInfoHandler rather than on this class, so they
            // are raised by that handler and follow that object.
            add
            {
                ServiceFaultInfoHandler.FaultsChanged += value;
            }
            remove
            {
                ServiceFaultInfoHandler.FaultsChanged -= value;
            }
        }

        /// <summary>
        /// The add integration succeeded.
        /// </summary>
        public event EventHandler<EventArgs> AddIntegrationSucceeded;

        /// <summary>
        ///   Gets the add integration command.
        /// </summary>
        /// <value> The add integration command. </value>
        public DelegateCommand AddIntegrationCommand { get; private set; }

        /// <summary>
        ///   Gets the  cancel add integration command.
        /// </summary>
        /// <value> The cancel add integration command. </value>
        public DelegateCommand CancelAddIntegrationCommand { get; private set; }

        /// <summary>
        ///   Gets the reset integration command.
        /// </summary>
        /// <value> The reset integration command. </value>
        public DelegateCommand<IntegrationUiModel> ResetIntegrationCommand { get; private set; }

        /// <summary>
        ///   Gets the delete integration command.
        /// </summary>
        /// <value> The delete integration command. </value>
        public DelegateCommand<IntegrationUiModel> DeleteIntegrationCommand { get; private set; }

        /// <summary>
        ///   Gets the add organization to integration command.
        /// </summary>
        /// <value> The add organization to integration command. </value>
        public DelegateCommand<OrganizationGuiModel> AddOrganizationToIntegrationCommand { get; private set; }

        /// <summary>
        ///   Gets the remove organization from integration command.
        /// </summary>
        /// <value> The remove organization from integration command. </value>
        public DelegateCommand<OrganizationGuiModel> RemoveOrganizationFromIntegrationCommand { get; private set; }

        /// <summary>
        ///   Gets the edit location conditions command.
        /// </summary>
        /// <value> The edit location conditions command. </value>
        public DelegateCommand EditLocationConditionsCommand { get; private set; }

        /// <summary>
        ///   Gets the save location conditions command.
        /// </summary>
        /// <value> The save location conditions command. </value>
        public DelegateCommand SaveLocationConditionsCommand { get; private set; }

        /// <summary>
        ///   Gets the cancel location conditions command.
        /// </summary>
        /// <value> The cancel location conditions command. </value>
        public DelegateCommand CancelLocationConditionsCommand { get; private set; }

        /// <summary>
        /// Gets the rebuild integration command.
        /// </summary>
        /// <value> The rebuild integration command. </value>
        public DelegateCommand<IntegrationUiModel> RebuildIntegrationCommand { get; private set; }

        /// <summary>
        /// Gets the enable event kind for location conditions command.
        /// </summary>
        /// <value> The enable event kind for location conditions command. </value>
        public DelegateCommand<EventKindGuiModel> EnableEventKindForLocationConditionsCommand { get; private set; }

        /// <summary>
        /// Gets the disable event kind for location conditions command.
        /// </summary>
        /// <value> The disable event kind for location conditions command. </value>
        public DelegateCommand<EventKindGuiModel> DisableEventKindForLocationConditionsCommand { get; private set; }

        /// <summary>
        ///   Gets the notification service fault information handler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        /// <summary>
        /// Like the other commands, these are assigned once in the constructor; the private setter
        /// keeps bound views on the same instances.
        /// </summary>
        public DelegateCommand<OrganizationModel> CopyCatchNetsToCurrentOrganizationCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Enabled only while CanApplyCatchNetChanges returns true.
        /// </summary>
        public DelegateCommand ApplyCatchNetChangesCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Saving driver settings is gated by CanSaveDriverSettings, which works alongside the edit
        /// and cancel driver commands.
        /// </summary>
        public DelegateCommand SaveDriverSettingsCommand
        {
            get;
            private set;
        }
    }
}
