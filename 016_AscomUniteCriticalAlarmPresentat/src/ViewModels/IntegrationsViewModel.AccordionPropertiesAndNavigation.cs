namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
    using Ascom.Unite.Presentation.Controls.Models;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Interfaces;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Converters = Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;

    /// <summary>
    /// Viewmodel for the Integration page.
    /// </summary>
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Gets the feedback type for the selected organization and assignment area.
        /// </summary>
        public Ascom.Unite.Presentation.Controls.Models.FeedbackType CatchNetUnitFeedbackType => SelectedIntegrationOrganization != null ? (SelectedIntegrationAssignmentArea != null ? FeedbackType.OK : FeedbackType.Warning) : FeedbackType.Warning;

        /// <inheritdoc/>
        public string CatchNetChangedFeedbackText => SelectedIntegrationAssignmentArea == null ? string.Empty :
            SelectedIntegrationAssignmentArea.IsPartiallyActivated && SelectedIntegrationAssignmentArea.UnavailableIntegrationIdList.Contains(SelectedIntegration.Id) ?
            "Changes not applied" :
            !SelectedIntegrationAssignmentArea.IsCatchNetChanged ? string.Empty : "Changes not applied";

        /// <inheritdoc/>
        public Ascom.Unite.Presentation.Controls.Models.FeedbackType CatchNetChangedFeedbackType => SelectedIntegrationAssignmentArea == null ? FeedbackType.OK :
            SelectedIntegrationAssignmentArea.IsPartiallyActivated && SelectedIntegrationAssignmentArea.UnavailableIntegrationIdList.Contains(SelectedIntegration.Id) ?
            FeedbackType.Negative :
            !SelectedIntegrationAssignmentArea.IsCatchNetChanged ? FeedbackType.OK : FeedbackType.Changed;

        /// <summary>
        /// Gets default integration template.
        /// </summary>
        public IntegrationModel Integration => integration;

        /// <summary>
        /// Gets the event kinds.
        /// </summary>
        public ObservableCollection<EventKindGuiModel> EventKinds => eventKinds;

        /// <summary>
        /// Gets whether organizations (predicates) with empty location conditions exist.
        /// </summary>
        public bool OrganizationsWithEmptyLocationConditions => integrationOrganizationCollection.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Any(item => item.HasEmptyLocationConditions);

        /// <inheritdoc/>
        public string ResourceString => string.Empty;

        /// <summary>
        /// Gets Devices based on Organization
        /// </summary>
        public IEnumerable<DeviceAddressModel> DevicesForCurrentOrganization => listOfDevicesForCurrentOrganization;

        /// <inheritdoc/>
        public bool ShowDefaultAccordion
        {
            get
            {
                return showDefaultAccordion;
            }

            set
            {
                showDefaultAccordion = value;
                OnPropertyChanged(() => ShowDefaultAccordion);
                // ShowEventMapping's getter reads showDefaultAccordion, so bindings on it must be
                // refreshed whenever this value changes.
                OnPropertyChanged(() => ShowEventMapping);
            }
        }

        /// <inheritdoc/>
        public bool ShowEventMapping
        {
            get
            {
                // While the default accordion is shown, event mapping stays hidden whatever
                // showEventMapping holds. Setting ShowEventMapping to true has no visible effect
                // until ShowDefaultAccordion becomes false.
                if (showDefaultAccordion)
                {
                    return false;
                }
                else
                {
                    return showEventMapping;
                }
            }

            set
            {
                showEventMapping = value;
                OnPropertyChanged(() => ShowEventMapping);
            }
        }

        /// <inheritdoc/>
        public bool HideCatchNetAndEventTypes
        {
            get
            {
                return hideCatchNetAndEventTypes;
            }

            set
            {
                hideCatchNetAndEventTypes = value;
                OnPropertyChanged(() => HideCatchNetAndEventTypes);
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are Connect Admin plugins.
        /// </summary>
        public bool HasConnectAdminPlugins { get; private set; }

        /// <summary>
        /// Gets whether the organization mapping container should be shown.
        /// </summary>
        public bool ShowOrganizationMappingContainer => SelectedIntegration != null && !ShowDefaultAccordion;

        /// <inheritdoc/>
        public bool ShowDefaultAccordionTriggers
        {
            get
            {
                // With no integration selected, the triggers are shown by default.
                var result = true;

                if (SelectedIntegration != null)
                {
                    if (ShowDefaultAccordion)
                    {
                        // For the default accordion, triggers depend only on whether the template
                        // uses the event manager.
                        result = SelectedIntegration.Template.UsesEventManager;
                    }
                    else
                    {
                        // Outside the default accordion, triggers need event manager version 2 or
                        // later. Version 1 hides them even when the event manager is used.
                        result = SelectedIntegration.Template.EventManagerVersion >= 2;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the integration template XML.
        /// </summary>
        public System.Xml.Linq.XDocument IntegrationTemplateXml
        {
            get { return integrationTemplateXml; }

            set
            {
                integrationTemplateXml = value;
                OnPropertyChanged(() => IntegrationTemplateXml);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the button is hidden or shown
        /// </summary>
        public bool CustomConnectImportExportVisible
        {
            get { return customConnectImportExportVisible; }
            set
            {
                customConnectImportExportVisible = value;
                OnPropertyChanged(() => CustomConnectImportExportVisible);
            }
        }

        /// <inheritdoc/>
        public bool LicensedCustomConnectDesigner
        {
            get { return licensedCustomConnectDesigner; }
            set
            {
                licensedCustomConnectDesigner = value;
                OnPropertyChanged(() => LicensedCustomConnectDesigner);
            }
        }

        /// <inheritdoc/>
        public string LocationMappingCounter
        {
            get
            {
                return locationMappingCounter;
            }

            set
            {
                locationMappingCounter = value;
                OnPropertyChanged(() => LocationMappingCounter);
            }
        }

        /// <inheritdoc/>
        public string EventMappingCounter
        {
            get
            {
                return eventMappingCounter;
            }

            set
            {
                eventMappingCounter = value;
                OnPropertyChanged(() => EventMappingCounter);
            }
        }

        /// <inheritdoc/>
        public string OrganizationMappingCounter { get => organizationMappingCounter; set { organizationMappingCounter = value; OnPropertyChanged(() => OrganizationMappingCounter); } }

        /// <inheritdoc/>
        public bool DisplayTemplateInfo
        {
            get { return displayTemplateInfo; }
            set
            {
                displayTemplateInfo = value;
                OnPropertyChanged(() => DisplayTemplateInfo);
            }
        }

        /// <inheritdoc/>
        public bool DisplayCustomConnectUpdateButton { get => displayCustomConnectUpdateButton; set { displayCustomConnectUpdateButton = value; OnPropertyChanged(() => DisplayCustomConnectUpdateButton); } }

        /// <summary>
        /// Gets the integration module mappings
        /// </summary>
        public IEnumerable<IntegrationModuleMappingModel> IntegrationModuleMappings => integrationKindToModuleKindMappings;

        /// <summary>
        /// Sets / Gets the current selected integration module mapping
        /// </summary>
        public IntegrationModuleMappingModel RequiredIntegrationModuleMapping { get => requiredIntegrationModuleMapping; set { requiredIntegrationModuleMapping = value; OnPropertyChanged(() => RequiredIntegrationModuleMapping); } }

        /// <summary>
        /// Gets the currently selected Module Software Version
        /// </summary>
        public string RequiredModuleSoftwareVersion => Integration.Template?.SupportedVersions != null ?
            Integration.Template.SupportedVersions.ToString((version) => version.Replace("+", string.Empty)) : string.Empty;

        /// <summary>
        /// Gets or sets the EHR mapping viewmodel.
        /// </summary>
        public EhrMappingViewModel MappingViewModel { get => mappingViewModel; set { mappingViewModel = value; OnPropertyChanged(() => MappingViewModel); } }

        /// <summary>
        /// Gets or sets rules for the organization
        /// </summary>
        public RulesViewModel RulesViewModel { get => rulesViewModel; set { rulesViewModel = value; OnPropertyChanged(() => RulesViewModel); } }

        /// <summary>
        /// Gets or sets the plugin of the current integration item.
        /// </summary>
        public IUniteAdminIntegrationItemPlugin CurrentPlugin
        {
            get
            {
                return currentPlugin;
            }

            set
            {
                currentPlugin = value;
            }
        }

        /// <summary>
        /// Gets to the event tab ViewModel.
        /// </summary>
        public EventsViewModel EventsViewModel
        {
            get
            {
                // The events viewmodel is created on first access and then reused for the lifetime
                // of this viewmodel. No change notification is raised for it.
                if (eventsViewModel == null)
                {
                    eventsViewModel = new EventsViewModel();
                }

                return eventsViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the event configuration viewmodel.
        /// </summary>
        public EventConfigViewModel EventConfigViewModel
        {
            get
            {
                return eventConfigViewModel;
            }

            set
            {
                eventConfigViewModel = value;
                OnPropertyChanged(() => EventConfigViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the RTLS settings viewmodel.
        /// </summary>
        public RtlsSettingsViewModel RtlsSettingsViewModel
        {
            get
            {
                return rtlsSettingsViewModel;
            }

            set
            {
                rtlsSettingsViewModel = value;
                OnPropertyChanged(() => RtlsSettingsViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the event elements viewmodel.
        /// </summary>
        public EventElementsViewModel EventElementsViewModel
        {
            get
            {
                return eventElementsViewModel;
            }

            set
            {
                eventElementsViewModel = value;
                OnPropertyChanged(() => EventElementsViewModel);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the location condition list has changed.
        /// </summary>
        public bool LocationConditionListChanged
        {
            get
            {
                return locationConditionListChanged;
            }

            set
            {
                locationConditionListChanged = value;
                OnPropertyChanged(() => LocationConditionListChanged);
                // The feedback type follows the changed flag: a pending location condition change
                // shows Warning, otherwise OK. Code that sets LocationConditionListFeedbackType
                // directly is overwritten on the next change of this flag.
                LocationConditionListFeedbackType = locationConditionListChanged ? FeedbackType.Warning : FeedbackType.OK;
            }
        }

        /// <inheritdoc/>
        public FeedbackType LocationConditionListFeedbackType
        {
            get
            {
                return locationConditionListFeedbackType;
            }

            set
            {
                locationConditionListFeedbackType = value;
                OnPropertyChanged(() => LocationConditionListFeedbackType);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether hydra capability is supported or not
        /// </summary>
        public bool ShowHydraII
        {
            get
            {
                return showHydraII;
            }

            set
            {
                showHydraII = value;
                OnPropertyChanged(() => ShowHydraII);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether event config v2 capability is supported or not
        /// </summary>
        public bool ShowEventConfigV2
        {
            get
            {
                return showEventConfigV2;
            }

            set
            {
                showEventConfigV2 = value;
                OnPropertyChanged(() => ShowEventConfigV2);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether event config v1 capability is supported or not
        /// </summary>
        public bool ShowEventConfigV1
        {
            get
            {
                return showEventConfigV1;
            }

            set
            {
                showEventConfigV1 = value;
                OnPropertyChanged(() => ShowEventConfigV1);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether event config v3 capability is supported or not
        /// </summary>
        public bool ShowEventConfigV3
        {
            get
            {
                return showEventConfigV3;
            }

            set
            {
                showEventConfigV3 = value;
                OnPropertyChanged(() => ShowEventConfigV3);
            }
        }

        /// <summary>
        /// Gets the RegionManager so that we can use the interface method directly in userControl Levels.
        /// </summary>
        public IRegionManager RegionManager => regionManager;

        /// <summary>
        /// Gets or sets whether the current selected accordion is RTLS or not.
        /// </summary>
        public bool IsRtlsAccordionItem
        {
            get
            {
                return isRtlsAccordionItem;
            }

            set
            {
                isRtlsAccordionItem = value;
                OnPropertyChanged(() => IsRtlsAccordionItem);
            }
        }

        /// <summary>
        /// Called when a site is selected.
        /// </summary>
        public void OnSiteSelected(SiteModel site)
        {
            // Update the selected types to show their Organization assignments.
            selectedSite = site;
            // The integration template follows the selected site, including when the site is null.
            integration.Site = selectedSite;

            // Clear the old integrations on the site
            integrationCollection.Clear();
            // Collections are cleared before the null check so that deselecting a site never
            // leaves the previous site's integrations or organizations on screen.
            organizations.Clear();

            if (selectedSite == null)
            {
                return;
            }

            // The busy key is the method name. OnNavigatedTo checks the same key to avoid starting
            // a second load while one is running.
            BusyWaiter.SetBusyState(nameof(OnSiteSelected), true);
            // The continuation runs on the captured UI synchronization context because it fills
            // bound collections and publishes UI events. This method must therefore be called from
            // the UI thread.
            var getIntegrationsTask = AlarmManagementFacade.Instance.GetIntegrationsBySite(selectedSite.Id).ContinueWith(task =>
            {
                integrationCollection.AddRange(task.Result.Select(item => Converters.IntegrationConverter.Convert(item)));
                integrationCollection.ForEach(i =>
                {
                    // Pending-change state is evaluated for every integration before kinds are
                    // processed, so feedback is correct as soon as the list appears.
                    CheckForPendingChanges(i);
                });

                // Department maps are rebuilt from scratch for each site load, so maps from a
                // previous site are not carried over.
                listOfDepartmentMaps.Clear();
                var integrationKinds = new List<IntegrationKindModel>();
                foreach (var integrationModel in integrationCollection)
                {
                    var integrationKind = integrationModel.Kind;
                    // The device name is set for every integration, including those whose kind was
                    // already seen.
                    SetIntegrationDeviceName(integrationModel);
                    // Each integration kind is registered only once per load. Several integrations
                    // of the same kind produce a single owner registration and a single help
                    // event.
                    if (!integrationKinds.Any(x => x.Equals(integrationKind)))
                    {
                        integrationKinds.Add(integrationKind);
                        switch (integrationKind)
                        {
                            // For these kinds of integration, we will assume some
                            // organisation mapping is required.
                            case IntegrationKindModel.Telligence:
                            case IntegrationKindModel.TeleCareIntegrated:
                            case IntegrationKindModel.EzCare:
                                // The owner name is derived from the kind, and the same name is
                                // used for the cache entry and for the map owners below.
                                RelationalMappingCache.Instance.EnsureOwnerAdded(Converters.IntegrationKindDataContractConverter.ConvertToOwnerName(integrationKind));
                                // The help event carries the template's kind from the first
                                // integration of that kind encountered.
                                eventAggregator.GetEvent<IntegrationHelpEvent>().Publish(integrationModel.Template.IntegrationKind);
                                AddIntegrationsMapOwners(Converters.IntegrationKindDataContractConverter.ConvertToOwnerName(integrationKind));
                                break;
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Initialize the new types from the server.
            var refreshOrganizationTask = RefreshOrganizations();

            // Wait for the tasks to complete
            Task.Factory.ContinueWhenAll(new[] { getIntegrationsTask, refreshOrganizationTask }, (tasks) =>
            {
                // ContinueWhenAll also fires when either task faults or is canceled, so the busy
                // state is cleared in every outcome.
                BusyWaiter.SetBusyState(nameof(OnSiteSelected), false);
            });
        }

        /// <summary>
        /// Called when the visualization is entered.
        /// </summary>
        public async void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Validation is awaited before assignment areas are fetched, so the fetch sees the
            // validated state.
            if (needsValidation)
            {
                await ValidateIntegration();
            }

            // This runs on every entry to the page, before the decision whether to reload the
            // site.
            GetAssignmentAreasIfNecessary();

            // Otherwise, the integrations collection is empty and we can update.
            if (!integrationCollection.Any() && !BusyWaiter.CheckIfBusy(nameof(OnSiteSelected)))
            {
                // Refresh the selected site.
                OnSiteSelected(selectedSite);
            }
        }

        /// <inheritdoc/>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Called when the visualization is being left.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Make sure the adding of a new device is canceled so the state is clear the next time the view is entered.
            CancelAddIntegrationCommand.Execute();
        }

        /// <summary>
        /// Confirms the navigation request.
        /// </summary>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // A navigation request that targets this page itself gets no unsaved-changes prompt.
            if (navigationContext.Uri.ToString() == "Integrations")
            {
                return;
            }

            // Confirm the navigation request.
            OnConfirmNavigation(continuationCallback);
        }

        /// <summary>
        /// Method to check whether it is possible to navigate away from the Integrations page without losing configuration updates.
        /// </summary>
        /// <param name="continuationCallback">The callback to post the result on.</param>
        public void OnConfirmNavigation(Action<bool> continuationCallback)
        {
            // Check if user has started editing a LocationCondition.
            if (IsEditingLocationConditions)
            {
                // The checks run in a fixed order, and only the first matching condition raises a
                // prompt. Location condition editing therefore takes precedence over EHR, rule,
                // Telligence and plugin edits. The last argument is the accordion index to show,
                // here 4.
                RaiseNavigateRequest(NavigateNotSavedStatement, "Are you sure you want to leave this view?", IsEditingLocationConditions, true, continuationCallback, 4);
            }
            else if (!BusyWaiter.CheckIfBusy("LoadingEhrIntegration") && MappingViewModel != null && MappingViewModel.EhrCategories.Any(c => c.EhrElements.Any(m => m.IsDirty)))
            {
                RaiseNavigateRequest(
                    resourceManager.GetStringSafe("EhrMapping.NotSaved.Statement"),
                    resourceManager.GetStringSafe("EhrMapping.NotSaved.Question"),
                    true,
                    true,
                    continuationCallback,
                    EHRDataMappingAccordionIndex);
            }
            else if (RulesViewModel?.RouteNodes != null && RulesViewModel.RouteNodes.Any(c => !c.CanEdit))
            {
                RaiseNavigateRequest(
                    resourceManager.GetStringSafe("RouteNode.NotSaved.Statement"),
                    resourceManager.GetStringSafe("RouteNode.NotSaved.Question"),
                    true,
                    true,
                    continuationCallback,
                    RulesAccordionIndex);
            }
            else if (TelligenceIsEditingEvent)
            {
                // Telligence editing uses its own prompt path rather than the generic
                // RaiseNavigateRequest.
                RaiseNavigationRequestForTelligence(continuationCallback);
            }
            else if (CurrentPlugin != null && CurrentPlugin.IsDirty)
            {
                // The current accordion index is remembered before prompting, so it can be
                // restored if the user stays on the page.
                PreviousAccordionIndex = SelectedAccordionIndex;

                RaiseNavigateRequest(
                    CurrentPlugin.Label + " " + resourceManager.GetStringSafe("Plugin.NotSaved.Statement"),
                    resourceManager.GetStringSafe("Plugin.NotSaved.Question"),
                    true,
                    true,
                    continuationCallback,
                    SelectedAccordionIndex);
            }
            else if (OrganizationsWithEmptyLocationConditions && SelectedIntegration != null)
            {
                RaiseNavigateRequest("There are still enabled locations without condition.", "Are you sure you want to leave this view?", IsEditingLocationConditions, true, continuationCallback, 4);
            }
            else
            {
                // Navigation is allowed only when none of the conditions above apply.
                continuationCallback.Invoke(true);
            }
        }

        /// <summary>
        /// Event handler for instructing the attached integration pages to reset the Organization data in the list
        /// </summary>
        public void ResetTheTelligenceDepartmentList(bool reset)
        {
            // Workaround to attempt to force the DepartmentMappingEhr UserControl to Render the organization Column in the list.
            if (reset)
            {
                // A copy is taken first because clearing the collection would also empty the
                // source of the new list.
                var newList = new ObservableCollection<OrganizationGuiModel>(Organizations);
                Organizations.Clear();
                // Assigning a new instance, rather than refilling the old one, gives bindings a
                // new reference and forces the list to be rebuilt.
                Organizations = new ObservableCollection<OrganizationGuiModel>(newList);
            }
        }

        /// <summary>
        /// Event handler for instructing the attached integration pages to make switch off the organization/units tab when not in edit mode
        /// </summary>
        public void EnableDisableTelligenceDepartmentList(bool enable)
        {
            TelligenceDisableListOfUniteDepartments = enable;
        }

        public void TelligenceIsEditing(bool isEditing)
        {
            TelligenceIsEditingEvent = isEditing;
            // SelectedIntegration must be set before this is called. The editing flag also marks
            // the integration as having changes to apply to the module.
            SelectedIntegration.HasChangesToApplyToModule = isEditing;
        }

        /// <summary>
        /// Event handler for updating the already mapped departments in the Organization/Unit tab
        /// </summary>
        public void OnDepartmentMapped(ICollection<TelligenceDeptMappingModel> mappedDepts)
        {
            // An empty set of mapped departments, or no selected integration, leaves the model
            // unchanged.
            if (mappedDepts.Any() && SelectedIntegration != null)
            {
                RefreshIntegrationModel(SelectedIntegration.Id);
            }
        }

        /// <summary>
        /// Event handler for Catchnet in the CatchnetProcedures are changed from some components.
        /// </summary>
        public void RaiseCatchNetProceduresChanged(CatchNetGuiModel catchNetGuiModel)
        {
            // The item must already be in CatchNetProcedures. IndexOf returns -1 for a missing
            // item, and RemoveAt(-1) throws. Removing and reinserting at the same index makes
            // bound views redraw the changed item in place.
            var index = CatchNetProcedures.IndexOf(catchNetGuiModel);
            CatchNetProcedures.RemoveAt(index);
            CatchNetProcedures.Insert(index, catchNetGuiModel);
        }

        /// <inheritdoc/>
        public void OnDataChangedInView(bool dataChanged)
        {
            // With no selected integration, the change flag is dropped.
            if (SelectedIntegration != null)
            {
                SelectedIntegration.HasChangesToApplyToModule = dataChanged;
            }
        }

        /// <summary>
        /// Update Location/Event counter
        /// </summary>
        public void UpdateLocationAndEventMappingCounters(List<NurseCallUnmappedItemsCounterModel> listOfCounterInfo)
        {
            // An empty counter list blanks both counters rather than showing zeros.
            if (!listOfCounterInfo.Any())
            {
                LocationMappingCounter = string.Empty;
                EventMappingCounter = string.Empty;
                return;
            }

            // Both counters are computed from the same list, location first, then event.
            UpdateLocationMappingCounter(listOfCounterInfo);
            UpdateEventMappingCounter(listOfCounterInfo);
        }

        /// <summary>
        /// Update Organization counter
        /// </summary>
        public void UpateOrganizationMappingCounter(NurseCallUnmappedItemsCounterModel organizationMappingCounters)
        {
            // Numbers are formatted with the invariant culture so digits are not localized. For
            // example, 3 mapped out of 10 produces "3/10 " followed by the localized counter text.
            OrganizationMappingCounter = $"{organizationMappingCounters.CountOfMappedItems.ToString(CultureInfo.InvariantCulture)}/{organizationMappingCounters.CountOfAllItems.ToString(CultureInfo.InvariantCulture)} {resourceManager.GetStringSafe("Integrations.Organizations.Mapping.Counter.Text")}";
        }

        /// <summary>
        /// Event Handler for RtlsEhrView Component For indicating LoadingCompleted event
        /// </summary>
        public void EhrIntegrationLoadingCompleted(bool loadingCompleted)
        {
            // Clearing this busy key re-enables the EHR dirty check in OnConfirmNavigation. The
            // argument is not used.
            BusyWaiter.SetBusyState("LoadingEhrIntegration", false);
        }
    }
}
