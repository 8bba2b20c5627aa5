/*
 * Holds the bindable state of the integrations configuration screen: navigation flags, edit-mode
 * switches, license feedback, CatchNet and organization lists, and the selected integration. Most
 * setters store a backing field, raise a property-changed notification and then call
 * RaiseCanExecuteChanged on the commands whose enablement depends on that value, so bound buttons
 * re-evaluate. Selecting an integration drives the main flow: it moves event handlers from the old
 * model to the new one, sets SelectedIntegrationName (which builds the kind-specific child view
 * models), publishes selection events through the event aggregator and refreshes the model when
 * its Id changed. License data flows from CurrentLicense into LicensesLeft, which rebuilds the
 * feedback text and enables or disables locations. Busy state lives in BusyWaiter under string
 * keys rather than in a field.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Facades.Converters;
using GalaSoft.MvvmLight.Helpers;
using Ascom.Unite.Services.DataContracts;
using AutoMapper;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Commands can only be assigned inside the class; the setters below call
        /// RaiseCanExecuteChanged on them whenever a value their enablement reads has changed.
        /// </summary>
        public DelegateCommand EditDriverSettingsCommand { get; private set; }
        public DelegateCommand CancelDriverSettingsCommand { get; private set; }
        public DelegateCommand ExportIntegrationCommand { get; private set; }
        public DelegateCommand ImportIntegrationCommand { get; private set; }
        public DelegateCommand UpdateIntegrationToLatestTemplateCommand { get; private set; }
        /// <summary>
        /// Exposes the private aggregator so child view models built with this instance, such as
        /// the RulesViewModel below, can publish and subscribe on the same aggregator.
        /// </summary>
        public IEventAggregator EventAggregator { get { return this.eventAggregator; } }

        public bool NavigateToEventHandler
        {
            get
            {
                // Event-handler navigation needs a selected integration with a module, and its
                // template kind must be Telligence. The Module check comes before
                // Template is read, but Template itself is never null-checked.
                return (SelectedIntegration != null && SelectedIntegration.Module != null && SelectedIntegration.Template.IntegrationKind == IntegrationKindModel.Telligence);
            }
        }
        /// <summary>
        /// Triggers and location-condition navigation need a selected integration that has a
        /// module, but unlike event-handler navigation they accept any template kind.
        /// </summary>
        public bool NavigateToTriggers
        {
            get
            {
                return (SelectedIntegration != null && SelectedIntegration.Module != null);

            }
        }
        public bool NavigateToLocationConditions
        {
            get
            {
                return (SelectedIntegration != null && SelectedIntegration.Module != null);

            }
        }
        /// <summary>
        /// Counts the items in the view of integrationKinds, so any filter on that view applies:
        /// with one visible kind this is false, with two or more it is true.
        /// </summary>
        public bool CanIntegrate
        {
            get
            {
                return integrationKinds.View.Cast<object>().Count() > 1;
            }
        }
        public bool NavigateToFilters
        {
            get
            {
                // Filters navigation was for kinds (Wardflow, Gateway) that this version doesn't have.
                return false;
            }
        }
        public DelegateCommand NavigateToTriggersCommand { get; private set; }
        public DelegateCommand NavigateToConditionsCommand { get; private set; }

        /// <summary>
        /// Busy state is kept in BusyWaiter under the key "IntegrationViewModel", so the getter
        /// reads that store rather than a field.
        /// </summary>
        public bool IsBusy
        {
            get { return BusyWaiter.CheckIfBusy("IntegrationViewModel"); }
            set
            {
                BusyWaiter.SetBusyState("IntegrationViewModel", value);
                this.OnPropertyChanged(() => this.IsBusy);
                // The rebuild command is re-evaluated after each change, so it follows the busy
                // state.
                RebuildIntegrationCommand.RaiseCanExecuteChanged();
            }
        }
        public bool TelligenceDisableListOfUniteDepartments
        {
            get
            {
                return this.telligenceDisableListOfUniteDepartments;
            }
            set
            {
                this.telligenceDisableListOfUniteDepartments = value;
                this.OnPropertyChanged(() => TelligenceDisableListOfUniteDepartments);
            }
        }
        /// <summary>
        /// Entering or leaving location-condition editing re-evaluates the edit, save and cancel
        /// commands and the add, reset, delete and rebuild integration commands, so those buttons
        /// follow the edit mode.
        /// </summary>
        public bool IsEditingLocationConditions
        {
            get { return this.isEditingLocationConditions; }
            set
            {
                this.isEditingLocationConditions = value;
                this.OnPropertyChanged(() => this.IsEditingLocationConditions);
                EditLocationConditionsCommand.RaiseCanExecuteChanged();
                SaveLocationConditionsCommand.RaiseCanExecuteChanged();
                CancelLocationConditionsCommand.RaiseCanExecuteChanged();
                AddIntegrationCommand.RaiseCanExecuteChanged();
                ResetIntegrationCommand.RaiseCanExecuteChanged();
                DeleteIntegrationCommand.RaiseCanExecuteChanged();
                RebuildIntegrationCommand.RaiseCanExecuteChanged();
            }
        }
        public bool TelligenceIsEditingEvent
        {
            get
            {
                return this.telligenceIsEditingEvent;
            }
            set
            {
                this.telligenceIsEditingEvent = value;
                this.OnPropertyChanged(() => TelligenceIsEditingEvent);
            }
        }
        public bool IsEditingOrganizations
        {
            get { return this.isEditingOrganizations; }
            set
            {
                this.isEditingOrganizations = value;
                // Leaving organization editing removes the license validation fault from
                // ServiceFaultInfoHandler, so a fault raised while editing does not stay shown
                // afterwards.
                if (isEditingOrganizations == false)
                {
                    ServiceFaultInfoHandler.RemoveFault(BuildIntegrationLicenseValidationFault);
                }
                this.OnPropertyChanged(() => this.IsEditingOrganizations);
                AddOrganizationToIntegrationCommand.RaiseCanExecuteChanged();
                RemoveOrganizationFromIntegrationCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Setting the same index does nothing; otherwise the old index is kept in
        /// PreviousAccordionIndex before the new one is stored.
        /// </summary>
        public int SelectedAccordionIndex
        {
            get
            {
                return this.selectedAccordionIndex;
            }
            set
            {
                if (this.selectedAccordionIndex != value)
                {
                    // While the previous index is still 0 it takes the new value instead of the
                    // old one. Example: from 0, setting 2 gives previous 2 and selected 2; then
                    // setting 3 gives previous 2 and selected 3.
                    if (this.PreviousAccordionIndex == 0)
                    {
                        this.PreviousAccordionIndex = value;
                    }
                    else
                    {
                        this.PreviousAccordionIndex = this.selectedAccordionIndex;
                    }

                    this.selectedAccordionIndex = value;
                    this.OnPropertyChanged(() => this.SelectedAccordionIndex);
                }
            }
        }
        public int PreviousAccordionIndex
        {
            get
            {
                return this.previousAccordionIndex;
            }
            set
            {
                if (this.previousAccordionIndex != value)
                {
                    this.previousAccordionIndex = value;
                    this.OnPropertyChanged(() => this.PreviousAccordionIndex);
                }
            }
        }
        /// <summary>
        /// Backed by the field nbrOfLocationsWithoutEventValue; the setter always notifies, even
        /// for an unchanged value.
        /// </summary>
        public int NbrOfConditionsWithoutEventValue
        {
            get { return this.nbrOfLocationsWithoutEventValue; }
            set
            {
                this.nbrOfLocationsWithoutEventValue = value;
                this.OnPropertyChanged(() => this.NbrOfConditionsWithoutEventValue);
            }
        }
        public Uri FiltersNavigateUri
        {
            get { return this.filterNavigateUri; }
            set
            {
                this.filterNavigateUri = value;
                this.OnPropertyChanged(() => this.FiltersNavigateUri);
            }
        }
        public Uri TriggersNavigateUri
        {
            get { return this.triggersNavigateUri; }
            set
            {
                this.triggersNavigateUri = value;
                this.OnPropertyChanged(() => this.TriggersNavigateUri);
            }
        }
        public Uri ConditionsNavigateUri
        {
            get { return this.conditionsNavigateUri; }
            set
            {
                this.conditionsNavigateUri = value;
                this.OnPropertyChanged(() => this.ConditionsNavigateUri);
            }
        }
        public Uri EventHandlerNavigateUri
        {
            get { return this.eventhandlerNavigateUri; }
            set
            {
                this.eventhandlerNavigateUri = value;
                this.OnPropertyChanged(() => this.EventHandlerNavigateUri);
            }
        }
        public bool ExportAs
        {
            get { return this.exportAs; }
            set
            {
                this.exportAs = value;
                this.OnPropertyChanged(() => this.ExportAs);
            }
        }
        /// <summary>
        /// Views bind to these sources, so a filter or sort applied to one changes what its list
        /// shows without touching the underlying items.
        /// </summary>
        public CollectionViewSource IntegrationKinds { get { return integrationKinds; } }
        public CollectionViewSource Templates { get { return templates; } }
        public CollectionViewSource Modules { get { return modules; } }
        public CollectionViewSource Integrations { get { return integrations; } }
        public ObservableCollection<IntegrationUiModel> IntegrationCollection { get { return this.integrationCollection; } }
        public ObservableCollection<OrganizationGuiModel> IntegrationOrganizationCollection
        {
            get
            {
                return this.integrationOrganizationCollection;
            }
        }
        public ObservableCollection<CatchNetGuiModel> CatchNetProcedures
        {
            get
            {
                return eventCatchNetProcedureCollection;
            }
        }
        /// <summary>
        /// Builds a new collection on each read: every department found in the flattened
        /// organization hierarchy except the selected organization itself. With no selected
        /// organization it is empty.
        /// </summary>
        public ObservableCollection<OrganizationModel> CatchNetCopyOrganizations
        {
            get
            {
                var list = SelectedIntegrationOrganization == null
                                   ? Enumerable.Empty<OrganizationModel>()
                                   : integrationOrganizationCollection
                                   .SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                   .Where(org => org.Kind == OrganizationKindModel.Department && org.Id != SelectedIntegrationOrganization.Id);

                return new ObservableCollection<OrganizationModel>(list);
            }
        }
        public ObservableCollection<OrganizationGuiModel> Organizations
        {
            get
            {
                return this.organizations;
            }
            set
            {
                // Clears and refills the existing collection instead of replacing it, so bindings
                // to this instance keep seeing the change.
                this.organizations.Clear();
                this.organizations.AddRange(value);
                this.OnPropertyChanged(() => this.Organizations);
            }
        }
        /// <summary>
        /// Returns a deferred LINQ query, so each enumeration reflects the current contents of
        /// integrationOrganizationCollection; only organizations of kind Department are included.
        /// </summary>
        public IEnumerable<OrganizationGuiModel> IntegrationUnits
        {
            get
            {
                var list = integrationOrganizationCollection.SelectMany(item =>
                    {
                        return item.FlattenHierarchy(model => model.Organizations);
                    }).
                    Where(org => org.Kind == OrganizationKindModel.Department);
                return list;
            }
        }//IntegrationUnits

        public OrganizationGuiModel Department
        {
            get
            {
                return this.department;
            }
            // Each assignment publishes DepartmentSelectedEvent through eventAgg with the new
            // value, even when the same department is set again.
            set
            {
                this.department = value;
                this.OnPropertyChanged(() => this.Department);
                eventAgg.GetEvent<DepartmentSelectedEvent>().Publish(this.Department);
            }
        }
        public ObservableCollection<EventKindModel> AllEventKinds
        {
            get
            {
                return this.allEventKinds;
            }
        }
        public CollectionViewSource LocationsWithCondition
        {
            get
            {
                return this.locationsWithCondition;
            }
        }
        public string SelectedIntegrationName
        {
            get
            {
                return this.selectedIntegrationName;
            }
            // Reads selectedIntegration.Template, so the selected integration must already be
            // stored before this setter runs, as the SelectedIntegration setter does.
            set
            {
                this.selectedIntegrationName = value;
                // Mapping and rules view models are cleared first, so one built for the previous
                // integration is not left in place when the new kind needs none.
                this.MappingViewModel = null;
                this.RulesViewModel = null;
                if (this.selectedIntegration.Template.IntegrationKind == IntegrationKindModel.EHR)
                {
                    // An EHR integration marks the "LoadingEhrIntegration" busy key before its
                    // mapping view model is created.
                    BusyWaiter.SetBusyState("LoadingEhrIntegration", true);
                    this.MappingViewModel = new EhrMappingViewModel(this);
                }
                else if (this.selectedIntegration.Template.IntegrationKind == IntegrationKindModel.TeleCareIntegrated || selectedIntegration.Template.StaticEventElementValues != null)
                {
                    this.EventElementsViewModel = new EventElementsViewModel(this);
                }

                // The event config view model is created only once, while its field is null, and
                // is then reused for later selections.
                if (this.eventConfigViewModel == null)
                {
                    this.EventConfigViewModel = new EventConfigViewModel(this);
                }

                // Rules are managed here only for integrations whose template uses an event manager
                // below version 2 (the rules of that event manager).
                if (this.selectedIntegration.Template.EventManagerVersion < 2 && this.selectedIntegration.Template.UsesEventManager)
                {
                    // Built with the Id of Integration rather than of selectedIntegration.
                    this.RulesViewModel = new RulesViewModel(this.EventAggregator, this.Integration.Id, RuleManagementFacade.Instance);
                }

                this.OnPropertyChanged(() => this.SelectedIntegrationName);
            }
        }
        public LocationLicenseDataContract CurrentLicense
        {
            get
            {
                return this.currentLicense;
            }
            // The license is stored before LicensesLeft is set, so the LicensesLeft setter already
            // sees the new license when it builds its message. Example: TotalLocations 10 and
            // AllocatedLocations 7 give LicensesLeft 3. Setting null leaves LicensesLeft
            // unchanged.
            set
            {
                this.currentLicense = value;
                this.OnPropertyChanged(() => this.CurrentLicense);
                if (value != null)
                {
                    LicensesLeft = currentLicense.TotalLocations - currentLicense.AllocatedLocations;
                }
            }
        }
        public string LicenseFeedbackMessage
        {
            get
            {
                return licenseFeedbackMessage;
            }
            set
            {
                this.licenseFeedbackMessage = value;
                this.OnPropertyChanged(() => this.LicenseFeedbackMessage);
            }
        }
        public string LicenseFeedbackMessageMargin
        {
            get
            {
                return this.licenseFeedbackMessageMargin;
            }
            set
            {
                this.licenseFeedbackMessageMargin = value;
                this.OnPropertyChanged(() => this.LicenseFeedbackMessageMargin);
            }
        }
        public FeedbackType LicenseFeedbackType
        {
            get
            {
                return this.licenseFeedbackType;
            }
            set
            {
                this.licenseFeedbackType = value;
                this.OnPropertyChanged(() => this.LicenseFeedbackType);
            }
        }
        public bool ValidLocationLicense
        {
            get
            {
                return validLocationLicense;
            }
            set
            {
                this.validLocationLicense = value;
                this.OnPropertyChanged(() => this.ValidLocationLicense);
                // Saving location conditions depends on this flag, so the save command is
                // re-evaluated.
                SaveLocationConditionsCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Each assignment recounts locations without a condition and enables locations only when
        /// more than zero licenses are left; 0 or a negative count disables them.
        /// </summary>
        public int LicensesLeft
        {
            get { return this.licensesLeft; }
            set
            {
                this.licensesLeft = value;
                this.OnPropertyChanged(() => this.LicensesLeft);
                this.SetNbrOfLocationsWithoutCondition();
                EnableLocations(this.licensesLeft > 0);

                // Without a license only the count and the enabled state change; the feedback text
                // and type are left as they were.
                if (this.CurrentLicense != null)
                {
                    // Compares each integration's Kind with that of the selected integration, so a
                    // selected integration is needed whenever the collection has items.
                    List<IntegrationUiModel> integrationsOfSameKind = integrationCollection.Where(i => i.Kind.Equals(selectedIntegration.Kind)).ToList();
                    // With several integrations of the same kind the text shows both totals.
                    // Example: TotalLocations 10, licensesLeft 3 and
                    // CurrentIntegrationAllocatedLocations 4 give "7 out of 10 licenses used in
                    // all integrations." then on a new line "4 out of 10 licenses used in this
                    // integration."
                    if (integrationsOfSameKind.Count() > 1)
                    {
                        LicenseFeedbackMessageMargin = MultipleIntegrationLicenseFeedbackMessageMargin;
                        LicenseFeedbackMessage = string.Format(
                            "{0} out of {1} licenses used in all integrations.{2}{3} out of {1} licenses used in this integration.",
                                CurrentLicense.TotalLocations - licensesLeft,
                                CurrentLicense.TotalLocations,
                                Environment.NewLine,
                                CurrentLicense.CurrentIntegrationAllocatedLocations);
                    }
                    else
                    {
                        // With a single integration of this kind, TotalLocations 10 and
                        // licensesLeft 3 give "7 out of 10 licenses used."
                        LicenseFeedbackMessageMargin = SingleIntegrationLicenseFeedbackMessageMargin;
                        LicenseFeedbackMessage =
                            string.Format("{0} out of {1} licenses used.",
                                CurrentLicense.TotalLocations - licensesLeft,
                                CurrentLicense.TotalLocations);
                    }

                    // Any licenses left shows success; zero or fewer shows failure.
                    LicenseFeedbackType = licensesLeft > 0 ? FeedbackType.Success : FeedbackType.Failure;
                }
            }
        }

        /// <summary>
        /// The port is a nullable number shown as text; a null port reads as an empty string.
        /// </summary>
        public string Port
        {
            get { return this.integration.Port.ToString(); }
            set
            {
                try
                {
                    // An empty string clears the port. Text that int.Parse rejects throws, the
                    // exception is caught below, and the port and its notification are left
                    // unchanged.
                    this.Integration.Port = value != string.Empty ? int.Parse(value) : (int?) null;
                    this.OnPropertyChanged(() => this.Port);
                }
                catch (Exception) { }
            }
        }//Port

        public IntegrationUiModel SelectedIntegration
        {
            get
            {
                return selectedIntegration;
            }
            set
            {
                // Handlers are removed from the outgoing model and its driver settings, so later
                // changes on that model no longer reach this view model.
                if (this.selectedIntegration != null)
                {
                    this.selectedIntegration.PropertyChanged -= OnSelectedIntegrationPropertyChanged;
                    this.selectedIntegration.Driver?.Settings?.ForEach(s => s.PropertyChanged -= OnDriverSettingPropertyChanged);
                }
                // The refreshed model of the same integration is selected without fetching it again.
                var isSameIntegration = this.selectedIntegration?.Id == value?.Id;
                this.selectedIntegration = value;
                if (this.selectedIntegration != null)
                {
                    // Copies the server endpoint of the selected site onto the integration's site
                    // and points the module at the selected site, so selectedSite must be set
                    // before an integration is selected.
                    this.selectedIntegration.Site.ServerEndpoint = this.selectedSite.ServerEndpoint;
                    if (this.selectedIntegration.Module != null)
                    {
                        this.selectedIntegration.Module.Site = this.selectedSite;
                    }
                    // Setting the name here also builds the kind-specific child view models in the
                    // SelectedIntegrationName setter.
                    this.SelectedIntegrationName = Converters.IntegrationKindDataContractConverter.Name(this.selectedIntegration.Template.IntegrationKind);
                    // Three events go out: the template kind for help, an alarm-management
                    // conversion of the model, and the model itself.
                    this.eventAggregator.GetEvent<IntegrationHelpEvent>().Publish(this.selectedIntegration.Template.IntegrationKind);

                    this.eventAggregator
                        .GetEvent<IntegrationSelectedEvent>()
                        .Publish(IntegrationConverter.ConvertAlarmManagement(this.selectedIntegration));
                    this.eventAggregator.GetEvent<SelectedIntegrationEvent>().Publish(this.selectedIntegration);
                    // Handlers are attached only after the events are published; any driver
                    // setting change then re-evaluates the driver settings commands.
                    this.selectedIntegration.Driver?.Settings?.ForEach(s => s.PropertyChanged += OnDriverSettingPropertyChanged);
                    this.selectedIntegration.PropertyChanged += OnSelectedIntegrationPropertyChanged;
                    // A refresh runs only when the Id changed. Selecting null gives no refresh,
                    // and two nulls count as the same Id.
                    if (!isSameIntegration)
                    {
                        this.RefreshIntegrationModel(this.selectedIntegration.Id);
                    }
                }


                // Notifications and command re-evaluation run even when the value is null, so
                // bound views and buttons also update when the selection is cleared.
                this.OnPropertyChanged(() => this.SelectedIntegration);
                this.OnPropertyChanged(() => this.NavigateToEventHandler);
                this.OnPropertyChanged(() => this.NavigateToFilters);
                this.OnPropertyChanged(() => this.DisplayCustomConnectUpdateButton);
                this.CancelLocationConditionsCommand.RaiseCanExecuteChanged();
                this.EditLocationConditionsCommand.RaiseCanExecuteChanged();
                this.SaveLocationConditionsCommand.RaiseCanExecuteChanged();
                this.NavigateToTriggersCommand.RaiseCanExecuteChanged();
                this.NavigateToConditionsCommand.RaiseCanExecuteChanged();
                this.ExportIntegrationCommand.RaiseCanExecuteChanged();
                this.RaiseCatchNetPropertiesChanged();
                this.UpdateDriverSettingsCommands();
            }
        }//SelectedIntegration

        /// <summary>
        /// Any property change on any driver setting of the selected integration re-evaluates the
        /// driver settings commands.
        /// </summary>
        private void OnDriverSettingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            UpdateDriverSettingsCommands();
        }

        public OrganizationGuiModel SelectedIntegrationOrganization
        {
            get { return this.selectedIntegrationOrganization; }
            set
            {
                // The save, cancel and edit commands for location conditions and the CatchNet copy
                // command all depend on the selected organization, so each is re-evaluated.
                this.selectedIntegrationOrganization = value;
                this.OnPropertyChanged(() => this.SelectedIntegrationOrganization);
                this.SaveLocationConditionsCommand.RaiseCanExecuteChanged();
                this.CancelLocationConditionsCommand.RaiseCanExecuteChanged();
                this.EditLocationConditionsCommand.RaiseCanExecuteChanged();
                this.CopyCatchNetsToCurrentOrganizationCommand.RaiseCanExecuteChanged();
            }
        }//SelectedIntegrationOrganization

        public AssignmentAreaModel SelectedIntegrationAssignmentArea
        {
            get { return this.selectedIntegrationAssignmentArea; }
            set
            {
                // A new assignment area changes the CatchNet-derived properties, so they are
                // re-raised together.
                this.selectedIntegrationAssignmentArea = value;
                this.OnPropertyChanged(() => this.SelectedIntegrationAssignmentArea);
                this.RaiseCatchNetPropertiesChanged();
            }
        }

        /// <summary>
        /// True when the area's CatchNets changed, or when the selected integration's Id is in the
        /// area's unavailable list; false without a selected integration or area.
        /// </summary>
        public bool NeedsCatchNetActivation
        {
            get
            {
                return (this.SelectedIntegration != null &&
                        this.SelectedIntegrationAssignmentArea != null &&
                        (this.SelectedIntegrationAssignmentArea.IsCatchNetChanged ||
                         this.SelectedIntegrationAssignmentArea.UnavailableIntegrationIdList.Contains(SelectedIntegration.Id)));
            }
        }

        /// <summary>
        /// Unlike NeedsCatchNetActivation, both conditions must hold here: the area is partially
        /// activated and the selected integration's Id is in its unavailable list.
        /// </summary>
        public bool IsPartiallyActivated
        {
            get
            {
                return (this.SelectedIntegration != null &&
                        this.SelectedIntegrationAssignmentArea != null &&
                        this.SelectedIntegrationAssignmentArea.IsPartiallyActivated &&
                        this.SelectedIntegrationAssignmentArea.UnavailableIntegrationIdList.Contains(SelectedIntegration.Id));
            }
        }

        /// <summary>
        /// Three cases: no unit selected asks for one; a unit without an assignment area says it is
        /// not configured; a unit with an area gives an empty string.
        /// </summary>
        public string CatchNetUnitFeedbackText
        {
            get
            {
                if (SelectedIntegrationOrganization != null)
                {
                    if (SelectedIntegrationAssignmentArea != null)
                    {
                        return string.Empty;
                    }

                    return "The selected unit is not configured for Unite Assign";
                }
                return "Please select a unit";
            }
        }

    }
}
