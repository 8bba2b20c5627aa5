/*
 * Runs the patient assignment screen for one selected work shift and keeps it in step with the
 * server. When a shift is selected, it loads the organization's locations with events, the static
 * assignments and the area settings in parallel, and builds a StaffAssignments core model from
 * them. It then loads the shift's work-shift assignments, user assignments and, where used,
 * patient demographics, and pushes them into a shared UnitGuiModel. Copy, paste, clear and a chain
 * of confirmation dialogs before shift activation work on that same state. Server notifications
 * and Prism events patch users, devices, locations, patient data and settings in place, with
 * WaitForUpdates events marking each load's start and finish.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.ComponentModel;
   using System.ComponentModel.Composition;
   using System.Globalization;
   using System.Linq;
   using System.Linq.Expressions;
   using System.Resources;
   using System.Threading.Tasks;
   using System.Windows.Controls;
   using System.Windows.Data;
   using Ascom.Unite.CriticalAlarm.Presentation.Common.Controls;
   using Ascom.Unite.CriticalAlarm.Presentation.Common.Converters;
   using Ascom.Unite.CriticalAlarm.Presentation.Common.Models;
   using Ascom.Unite.CriticalAlarm.Presentation.Common.ViewModels;
   using Ascom.Unite.CriticalAlarm.Presentation.Converters;
   using Ascom.Unite.CriticalAlarm.Presentation.Events;
   using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
   using Ascom.Unite.CriticalAlarm.Presentation.Models;
   using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
   using Ascom.Unite.Presentation.Controls.Models;
   using Ascom.Unite.Presentation.DataCache;
   using Ascom.Unite.Presentation.Events;
   using Ascom.Unite.Presentation.Extensions;
   using Ascom.Unite.Presentation.Facades;
   using Ascom.Unite.Presentation.Facades.Extensions;
   using Ascom.Unite.Presentation.Facades.Models;
   using Ascom.Unite.Presentation.ViewModels;
   using Ascom.Unite.Services.DataContracts;
   using Ascom.Unite.Services.DataContracts.Notification;
   using Ascom.Unite.UtilityLibrary.Comparers;
   using Ascom.Unite.UtilityLibrary.Extensions;
   using Prism.Commands;
   using Prism.Events;
   using Prism.Interactivity.InteractionRequest;
   using Prism.Regions;
   using static Ascom.Unite.Presentation.CommonDialogHelpers;

   /// <summary>
   /// Exported by MEF with a shared creation policy, so one instance serves every importer in the
   /// container and the constructor's subscriptions are made once for it.
   /// </summary>
   [Export]
   [PartCreationPolicy(CreationPolicy.Shared)]
   public class PatientAssignmentViewModel : WorkShiftViewModelBase, INavigationAware
   {
      /// <summary>
      /// The name of this view's WaitForUpdateCompleteEventArgs
      /// </summary>
      private const string WaitForUpdateCompletedName = "PatientAssignment";

      /// <summary>
      /// The two observable collections are the sources of the two CollectionViewSource wrappers
      /// below. Loads refill them with Clear and AddRange rather than replacing them, so the
      /// wrappers and their sort settings stay attached.
      /// </summary>
      private readonly ObservableCollection<WorkShiftAssignmentGuiModel> workShiftAssignmentCollection = new ObservableCollection<WorkShiftAssignmentGuiModel>();
      private readonly ObservableCollection<TeamGuiModel> teamsCollection = new ObservableCollection<TeamGuiModel>();
      private readonly CollectionViewSource workShiftAssignments = new CollectionViewSource();
      private readonly CollectionViewSource teams = new CollectionViewSource();
      /// <summary>
      /// Created once in the constructor with OnUnitModelReset as its callback. Every load ends by
      /// calling Reset and SetAssignments on it, and notification handlers project single changes
      /// into it.
      /// </summary>
      private readonly UnitGuiModel unitGuiModel;
      private readonly IEventAggregator eventAggregator;
      private readonly IRegionManager regionManager;
      /// <summary>
      /// The copy clipboard: OnCopyWorkShift fills both lists, DoPasteWorkShift sends them to the
      /// server, and OnSelectedAssignmentAreaChangedCore empties them so nothing is pasted across
      /// areas. The count of copied work-shift assignments decides CanPasteWorkShift and its
      /// tooltip.
      /// </summary>
      private readonly List<WorkShiftAssignmentModel> copiedWorkShiftAssignments = new List<WorkShiftAssignmentModel>();
      private readonly List<UserAssignmentLiteModel> copiedUserAssignments = new List<UserAssignmentLiteModel>();
      /// <summary>
      /// Kinds in natural name order, rebuilt by SetupEventTypes. The SelectedEventType setter
      /// looks up the selected entry's EventKindId here to get the model it hands to the unit
      /// model.
      /// </summary>
      private readonly List<EventKindModel> eventKinds = new List<EventKindModel>();
      /// <summary>
      /// Exposed read-only through the three IInteractionRequest properties for the view to bind.
      /// </summary>
      private readonly InteractionRequest<ConfirmationViewModel> activeShiftNotCurrentRequest = 
         new InteractionRequest<ConfirmationViewModel>();
      private readonly InteractionRequest<ConfirmationViewModel> activeShiftWithUnassignedLocationsRequest = 
         new InteractionRequest<ConfirmationViewModel>();
      private readonly InteractionRequest<ConfirmationViewModel> activeShiftWithNoAssignedLocationsRequest = 
         new InteractionRequest<ConfirmationViewModel>();
      /// <summary>
      /// Looks up localized strings by key from the named resource set in this assembly.
      /// ResourceManager.GetString returns null for a key it cannot find.
      /// </summary>
      private readonly ResourceManager resourceManager = new ResourceManager(
         "Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource", 
         System.Reflection.Assembly.GetExecutingAssembly());

      private AlarmSelectorEventType selectedEventType;
      private ObservableCollection<AlarmSelectorEventType> eventTypes = new ObservableCollection<AlarmSelectorEventType>();
      private SiteModel selectedSite;
      private OrganizationModel selectedOrganization;
      private bool showBeds = true;
      private AssignmentAreaModel selectedAssignmentArea;
      /// <summary>
      /// Replaced by StaffAssignments.Create on every full area load and in SetupEmptyView, and
      /// null before the first of these. WorkShiftHasUserAssignments and UpdateEventTypeStates
      /// check it for null.
      /// </summary>
      private StaffAssignments currentCoreModel;
      private bool isWorkshiftActive;
      private bool isActiveWorkshiftChanged;
      private bool isWorkShiftPartiallyActivated;
      private WorkshiftActivationState activationState;
      /// <summary>
      /// True from the moment DoActivateWorkShift sends the activation until the next
      /// OnSelectedWorkShiftChangedCore. While it is true, that method skips its reload, and
      /// OnWorkShiftActivatedCore does not show the dialog meant for users who did not activate the
      /// shift.
      /// </summary>
      private bool isWorkshiftActivator;
      private bool copyDialogIsVisible;
      /// <summary>
      /// copyKind follows the view, while copyKindToBeUsed keeps the value it had at the moment of
      /// copying.
      /// </summary>
      private WorkShiftCopyKind copyKindToBeUsed;
      private WorkShiftCopyKind copyKind;
      /// <summary>
      /// Built by OnCopyWorkShift and shown as the paste tooltip only while pasting is allowed.
      /// </summary>
      private string pasteContentDescription;
      /// <summary>
      /// Set by OnNavigatedTo and cleared only when the shell reports navigating away. The
      /// informational and warning dialogs for server-side changes are shown only while it is true.
      /// </summary>
      private bool viewIsNavigatedTo;
      private bool usesAllEventTypeAssignments = true;
      private Dock alertTypeListDock = Dock.Top;
      /// <summary>
      /// Null until the three area settings load without fault. UpdateSettings does nothing while
      /// it is null, and SetupEventTypes then treats the area as using all event type assignments.
      /// </summary>
      private AssignSettingsModel settings;
      private string autoActivationErrorMessage;
      /// <summary>
      /// Decided on each full area load from the site's integrations. It gates both the
      /// demographics load and the demographics notification handlers.
      /// </summary>
      private bool isPatientInformationInUse;

      /// <summary>
      /// Lock object when shift activation is in progress. 
      /// The lock is used to avoid the user to click on Begin shift again when shift activation is started while waiting for some dialog
      /// to be ok'ed (like the unassigned dialog).
      /// </summary>
      private readonly object activatingWorkshiftLock = new object();
      /// <summary>
      /// Read by the CanExecute of ActivateWorkShiftCommand, so Begin shift stays disabled while
      /// the confirmation chain is open. Each exit of that chain (cancel, rejection, server reply)
      /// sets it back to false through ActivatingWorkshift.
      /// </summary>
      private bool activatingWorkshift;

      /// <summary>
      /// Wires the collection views, the unit model and the commands, replays the last site, area
      /// and shift selections, and then subscribes to Prism events, server topics and the
      /// organization cache.
      /// </summary>
      [ImportingConstructor]
      public PatientAssignmentViewModel(IRegionManager regionManager, IEventAggregator eventAggregator,
         LastSiteSelectedEvent lastSiteSelectedEvent, LastOrganizationSelectedEvent lastOrganizationSelectedEvent,
         LastAssignmentAreaSelectedEvent lastAssignmentAreaSelectedEvent, LastWorkShiftSelectedEvent lastWorkShiftSelectedEvent)
         : base(eventAggregator)
      {
         this.eventAggregator = eventAggregator;
         this.regionManager = regionManager;

         // A CollectionViewSource has no View until its Source is set. Setting the source first
         // makes the View calls below work.
         this.workShiftAssignments.Source = this.workShiftAssignmentCollection;
         this.teams.Source = this.teamsCollection;
         this.BusyWaiter = new BusyWaiter();

         // The view sorts SortName using the current UI culture, so name order follows the user's
         // language.
         this.workShiftAssignments.View.Culture = System.Globalization.CultureInfo.CurrentUICulture;

         // Rows are ordered by SortId first and by SortName only within equal SortIds. Teams are
         // sorted descending on the nested Team.Kind property path.
         this.workShiftAssignments.View.SortDescriptions.Add(new SortDescription(nameof(WorkShiftAssignmentGuiModel.SortId), ListSortDirection.Ascending));
         this.workShiftAssignments.View.SortDescriptions.Add(new SortDescription(nameof(WorkShiftAssignmentGuiModel.SortName), ListSortDirection.Ascending));
         this.teams.View.SortDescriptions.Add(new SortDescription(nameof(TeamGuiModel.Team) + "." + nameof(TeamModel.Kind), ListSortDirection.Descending));

         // These are static members of UnitGuiModel, so they are set before the instance is
         // created and are shared by every UnitGuiModel.
         UnitGuiModel.LoggedInUserId = LoggedInUserId;
         UnitGuiModel.UserCanOnlyHandleItself = UserCanOnlyHandleItself;
         this.unitGuiModel = new UnitGuiModel(this.OnUnitModelReset, this.eventAggregator);

         // DelegateCommand does not watch SelectedWorkShift or activatingWorkshift by itself.
         // OnSelectedWorkShiftChangedCore and ActivatingWorkshift therefore call
         // RaiseCanExecuteChanged whenever either value changes.
         ActivateWorkShiftCommand = new DelegateCommand(this.OnActivateWorkshift, () => this.SelectedWorkShift != null && ! activatingWorkshift);
         CopyWorkShiftCommand = new DelegateCommand(this.OnCopyWorkShift);
         PasteWorkShiftCommand = new DelegateCommand(this.OnPasteWorkShift);
         ClearWorkShiftCommand = new DelegateCommand(this.OnClearWorkShift);

         // The payloads of the last site, area and shift events are applied before the
         // subscriptions below, so an instance made after those selections starts from them.
         this.OnSiteSelectedEvent(lastSiteSelectedEvent.Payload);
         base.OnSelectedAssignmentAreaChanged(lastAssignmentAreaSelectedEvent.Payload);
         base.OnSelectedWorkShiftChanged(lastWorkShiftSelectedEvent.Payload);

         this.eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.OnSiteSelectedEvent);
         this.eventAggregator.GetEvent<CriticalAlarmNavigatedToOrFromEvent>().Subscribe(this.OnNavigatedToOrFromShell);
         // Requested on the UI thread because the handler may open a confirmation dialog.
         this.EventAggregator.GetEvent<ClearMultiSelectedAssignmentsEvent>().Subscribe(this.OnClearMultiSelectedAssignments, ThreadOption.UIThread);

         // Topics are matched by the full strings as written. Several topics share one handler:
         // both integration topics go to OnIntegrationsUpdated, both shift job topics to
         // OnShiftActivationStarted, and the three patient information topics to
         // OnPatientDemographicsChanged.
         PublishSubscribeFacade.Instance.Subscribe("IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9", this.OnIntegrationsUpdated);
         PublishSubscribeFacade.Instance.Subscribe("IntegrationsDeleted FF4248E3-2890-45B7-8974-20E9F59FACCE", this.OnIntegrationsUpdated);
         // HandleLocationUpdated is called here once, and the delegate it returns is what gets
         // subscribed.
         PublishSubscribeFacade.Instance.Subscribe("LocationUpdated 843A9F6D-D114-4E8D-8684-DDA5D731CBEA", this.HandleLocationUpdated());
         PublishSubscribeFacade.Instance.Subscribe("UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2", this.OnUserUpdated);
         PublishSubscribeFacade.Instance.Subscribe("UserDeviceConnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044", this.OnUserDeviceConnected);
         PublishSubscribeFacade.Instance.Subscribe("UserDeviceDisconnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044", this.OnUserDeviceDisconnected);
         PublishSubscribeFacade.Instance.Subscribe("WorkshiftJobNotificationAdded 12705DA8-21D8-4C13-A0B8-3EDB8DC36FB2", this.OnShiftActivationStarted);
         PublishSubscribeFacade.Instance.Subscribe("WorkshiftJobNotificationDeleted B289F2E7-193F-420E-A2F3-AFB314B85C21", this.OnShiftActivationStarted);
         PublishSubscribeFacade.Instance.Subscribe("AutoActivationFailed 66A189B6-9DFD-41F5-9864-B4BE8ACF7E22", this.OnAutoActivationFailed);
         PublishSubscribeFacade.Instance.Subscribe("PatientInformationAdded 73DCE4BD-B49F-4A23-A0A9-9CBE4A0057CC", this.OnPatientDemographicsChanged);
         PublishSubscribeFacade.Instance.Subscribe("PatientInformationUpdated E5605391-6209-4B2E-922B-7D02DC3150DC", this.OnPatientDemographicsChanged);
         PublishSubscribeFacade.Instance.Subscribe("PatientInformationDeleted 45A9E461-D6D3-4D29-A913-FED0D03266B6", this.OnPatientDemographicsChanged);
         PublishSubscribeFacade.Instance.Subscribe("CacheRefreshedTopic 45A9E461-D6D3-4D29-A913-FED0D03266B6", this.OnPatientDemographicsRefreshed);
         PublishSubscribeFacade.Instance.Subscribe("SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C", this.OnSettingsChanged);
         PublishSubscribeFacade.Instance.Subscribe("SettingsDeleted 6EAB24A2-8C65-4BE6-9928-ED29A67FE7A6", this.OnSettingsDeleted);

         // Keeps the unit name current when the selected organization is renamed in the cache.
         CacheFacade.Instance.Organizations.Refreshed += this.OrganizationsRefresh;
      }

      public DelegateCommand ActivateWorkShiftCommand { get; private set; }

      public DelegateCommand CopyWorkShiftCommand { get; private set; }

      public DelegateCommand PasteWorkShiftCommand { get; private set; }

      public DelegateCommand ClearWorkShiftCommand { get; private set; }

      /// <summary>
      /// Set ressource string from outside ,Used by Localization
      /// </summary>
      public string ResourceString { get; set; }

      /// <summary>
      /// This flag and the next two are written together by SetActivationState. After that method
      /// runs, they always match ActivationState.
      /// </summary>
      public bool IsWorkshiftActive
      {
         get
         {
            return this.isWorkshiftActive;
         }

         set
         {
            this.isWorkshiftActive = value;
            this.OnPropertyChanged(() => this.IsWorkshiftActive);
         }
      }

      public bool IsActiveWorkshiftChanged
      {
         get
         {
            return this.isActiveWorkshiftChanged;
         }

         set
         {
            this.isActiveWorkshiftChanged = value;
            this.OnPropertyChanged(() => this.IsActiveWorkshiftChanged);
         }
      }

      public bool IsWorkShiftPartiallyActivated
      {
         get
         {
            return this.isWorkShiftPartiallyActivated;
         }

         set
         {
            this.isWorkShiftPartiallyActivated = value;
            this.OnPropertyChanged(() => this.IsWorkShiftPartiallyActivated);
         }
      }

      /// <summary>
      /// Worked out again on each read from the core model. It is false while no shift is selected
      /// or before the first core model exists.
      /// </summary>
      public bool WorkShiftHasUserAssignments
      {
         get
         {
            return this.SelectedWorkShift != null &&
                   this.currentCoreModel != null &&
                   this.currentCoreModel.GetUserAssignments(this.SelectedWorkShift).Any();
         }
      }

      public bool CopyDialogIsVisible
      {
         get
         {
            return this.copyDialogIsVisible;
         }

         set
         {
            this.copyDialogIsVisible = value;
            this.OnPropertyChanged(() => this.CopyDialogIsVisible);
         }
      }

      /// <summary>
      /// Copying needs a selected shift with at least one row, a user allowed to handle others, and
      /// an area that is not read-only.
      /// </summary>
      public bool CanCopyWorkShift
         => this.SelectedWorkShift != null &&
            this.workShiftAssignmentCollection.Count > 0 &&
            !this.UserCanOnlyHandleItself &&
            !this.selectedAssignmentArea.IsReadOnly;

      /// <summary>
      /// The property pattern fails for null, so a missing shift blocks pasting. For a shift that
      /// exists, one that has not passed or is static qualifies; for example, a passed regular
      /// shift is rejected and a passed static shift is accepted. The remaining &amp;&amp;
      /// conditions then apply.
      /// </summary>
      public bool CanPasteWorkShift => this.SelectedWorkShift is { IsPassed: false } or { IsStatic: true } 
                                       && !this.UserCanOnlyHandleItself 
                                       && this.copiedWorkShiftAssignments.Count > 0
                                       && !this.selectedAssignmentArea.IsReadOnly;

      /// <summary>
      /// Uses the same shift test as CanPasteWorkShift, but needs rows in the current shift instead
      /// of a filled clipboard.
      /// </summary>
      public bool CanClearWorkShift => this.SelectedWorkShift is { IsPassed: false } or { IsStatic: true } 
                                       && !this.UserCanOnlyHandleItself 
                                       && this.workShiftAssignmentCollection.Count > 0
                                       && !this.selectedAssignmentArea.IsReadOnly;

      /// <summary>
      /// Bound to the copy dialog. Only OnCopyWorkShift reads it, and it does so when the copy
      /// happens.
      /// </summary>
      public WorkShiftCopyKind CopyKind
      {
         get
         {
            return this.copyKind;
         }

         set
         {
            this.copyKind = value;
            this.OnPropertyChanged(() => this.CopyKind);
         }
      }

      public string CopyButtonToolTip => this.CanCopyWorkShift
         ? Resources.LocalizationResource.Button_Copy_ToolTip
         : Resources.LocalizationResource.Button_Copy_Nothing_To_Copy_ToolTip;

      /// <summary>
      /// The nested conditions give three outcomes: paste allowed shows the copied content
      /// description; paste blocked with an empty clipboard shows the nothing-to-paste text; paste
      /// blocked for any other reason shows the illegal-target text.
      /// </summary>
      public string PasteButtonToolTip => !this.CanPasteWorkShift 
         ? this.copiedWorkShiftAssignments.Count == 0
            ? Resources.LocalizationResource.Paste_Nothting_In_Clipboard_ToolTip
            : Resources.LocalizationResource.Paste_Illegal_Target_ToolTip
         : this.pasteContentDescription;

      /// <summary>
      /// Built the same way as the paste tooltip: nothing to clear, clearing not allowed, or the
      /// confirmation text.
      /// </summary>
      public string ClearButtonToolTip => !this.CanClearWorkShift
         ? this.workShiftAssignmentCollection.Count == 0 
            ? Resources.LocalizationResource.Button_Clear_Nothing_To_Clear_ToolTip
            : Resources.LocalizationResource.Button_Clear_Illegal_ToolTip
         : Resources.LocalizationResource.Button_Clear_OK_ToolTip;

      /// <summary>
      /// Raises a change only when the value actually differs.
      /// </summary>
      public bool IsWorkshiftActivator
      {
         get
         {
            return this.isWorkshiftActivator;
         }

         set
         {
            if (this.isWorkshiftActivator != value)
            {
               this.isWorkshiftActivator = value;
               this.OnPropertyChanged(() => this.IsWorkshiftActivator);
            }
         }
      }

      /// <summary>
      /// Usually set by SetActivationState, but OnWorkShiftActivatedCore and OnIntegrationsUpdated
      /// also write it directly before UpdateViewState works it out again.
      /// </summary>
      public WorkshiftActivationState ActivationState
      {
         get
         {
            return this.activationState;
         }

         set
         {
            this.activationState = value;
            this.OnPropertyChanged(() => this.ActivationState);
         }
      }

      /// <summary>
      /// SetupEventTypes swaps in a new collection instance, so that method raises the EventTypes
      /// change itself.
      /// </summary>
      public ObservableCollection<AlarmSelectorEventType> EventTypes => this.eventTypes;

      public UnitGuiModel Unit => this.unitGuiModel;

      public CollectionViewSource WorkShiftAssignments => this.workShiftAssignments;

      public CollectionViewSource Teams => this.teams;

      public bool ShowBeds
      {
         get
         {
            return this.showBeds;
         }

         set
         {
            this.showBeds = value;
            this.OnPropertyChanged(() => this.ShowBeds);
         }
      }

      /// <summary>
      /// The all-types entry has a null EventKindId, so this is true only when a specific kind is
      /// selected and the list is docked somewhere other than Top.
      /// </summary>
      public bool ShowEventType => this.selectedEventType?.EventKindId != null && this.AlertTypeListDock != Dock.Top;

      /// <summary>
      /// The setter acts only on a different value. That is why UpdateSettings sets it to null
      /// first when it wants to reselect the same entry.
      /// </summary>
      public AlarmSelectorEventType SelectedEventType
      {
         get
         {
            return this.selectedEventType;
         }

         set
         {
            if (this.selectedEventType != value)
            {
               this.selectedEventType = value;

               if (value != null)
               {
                  // If no kind has the entry's id, FirstOrDefault gives null and the unit model
                  // gets null, the same as clearing the selection.
                  var selectedEventKind = this.eventKinds.FirstOrDefault(eventKind => eventKind.Id == value.EventKindId);
                  this.unitGuiModel.SetCurrentEventType(selectedEventKind);
               }
               else
               {
                  this.unitGuiModel.SetCurrentEventType(null);
               }

               this.OnPropertyChanged(nameof(this.SelectedEventType));
               // ShowEventType depends on the selection, so its change is raised here too.
               this.OnPropertyChanged(nameof(this.ShowEventType));
            }
         }
      }

      public OrganizationModel SelectedOrganization
      {
         get
         {
            return this.selectedOrganization;
         }

         set
         {
            if (this.selectedOrganization != value)
            {
               this.selectedOrganization = value;
               this.OnPropertyChanged(() => this.SelectedOrganization);
            }
         }
      }

      public IInteractionRequest ActivateShiftNotCurrentRequest => this.activeShiftNotCurrentRequest;

      public IInteractionRequest ActiveShiftWithUnassignedLocationsRequest => this.activeShiftWithUnassignedLocationsRequest;

      public IInteractionRequest ActiveShiftWithNoAssignedLocationsRequest => this.activeShiftWithNoAssignedLocationsRequest;

      public BusyWaiter BusyWaiter { get; private set; }

      /// <summary>
      /// These setters raise no change notification. UpdateAutomaticShiftStart and
      /// OnAutoActivationFailed raise it after writing.
      /// </summary>
      public bool ShowAutoActivateMessage { get; private set; }

      /// <summary>
      /// An error takes precedence and shows the message stored by OnAutoActivationFailed. Warning
      /// and Information show fixed localized texts, and any other feedback type shows an empty
      /// string.
      /// </summary>
      public string AutoActivationMessage
      {
         get
         {
            if (AutoActivationFeedbackType == FeedbackType.Error)
            {
               return this.autoActivationErrorMessage;
            }

            if (AutoActivationFeedbackType == FeedbackType.Warning)
            {
               return this.resourceManager.GetString("PatientAssignment_AutoActivationMessage_Warning");
            }

            return AutoActivationFeedbackType == FeedbackType.Information
                ? this.resourceManager.GetString("PatientAssignment_AutoActivationMessage_Information")
                : string.Empty;
         }
      }

      public FeedbackType AutoActivationFeedbackType { get; private set; }

      public bool IsEnabled => this.Unit != null && this.Unit.IsEnabled;

      /// <summary>
      /// Uses all event type assignments.
      /// <para>
      /// This will indicate true even if the view is on default setting.
      /// In order to determine if the view is on default setting, the event type's State property needs to be checked.
      /// </para>
      /// <seealso cref="EventTypes"/>
      /// </summary>
      public bool UsesAllEventTypeAssignments
      {
         get
         {
            return this.usesAllEventTypeAssignments;
         }
         set
         {
            this.usesAllEventTypeAssignments = value;
            this.OnPropertyChanged(() => this.UsesAllEventTypeAssignments);
         }
      }

      public Dock AlertTypeListDock
      {
         get
         {
            return this.alertTypeListDock;
         }

         set
         {
            this.alertTypeListDock = value;
            this.OnPropertyChanged(() => this.AlertTypeListDock);
         }
      }

      #region INavigationAware

      /// <summary>
      /// Marks the view as visible, which allows the change dialogs in the activation and
      /// shift-changed handlers to appear.
      /// </summary>
      public void OnNavigatedTo(NavigationContext navigationContext)
      {
         this.viewIsNavigatedTo = true;
      }
      
      /// <summary>
      /// Returning true makes Prism reuse this instance for every navigation to the view.
      /// </summary>
      public bool IsNavigationTarget(NavigationContext navigationContext)
      {
         return true;
      }

      /// <summary>
      /// Does nothing; visibility is reset only by OnNavigatedToOrFromShell.
      /// </summary>
      public void OnNavigatedFrom(NavigationContext navigationContext)
      {
      }

      #endregion // INavigationAware

      /// <summary>
      /// Only leaving the shell clears the flag; arriving leaves it for OnNavigatedTo to set.
      /// </summary>
      public void OnNavigatedToOrFromShell(bool navigatedTo)
      {
         if (!navigatedTo)
         {
            this.viewIsNavigatedTo = false;
         }
      }

      /// <summary>
      /// The stored site supplies the server endpoint and site id for the settings, integration,
      /// user, device and location requests.
      /// </summary>
      public void OnSiteSelectedEvent(SiteModel site)
      {
         this.selectedSite = site;
      }

      public void OnOrganizationSelectedEvent(OrganizationWithParentLightModel organization)
      {
      }

      /// <summary>
      /// Raising the change again lets a freshly loaded view pick up a selection made before it
      /// existed.
      /// </summary>
      public void OnViewLoaded()
      {
         this.OnPropertyChanged(() => this.SelectedEventType);
      }

      /// <summary>
      /// Applies the loaded settings to the event type list and the dock. Both branches post their
      /// work through Dispatcher.BeginInvoke instead of running it inline. With a specific default
      /// kind configured, the current specific selection is kept and otherwise the default is
      /// chosen. In every other case the current selection is reselected. Does nothing while no
      /// settings have loaded.
      /// </summary>
      public void UpdateSettings()
      {
         if (this.settings == null)
         {
            return;
         }

         if (!this.settings.UsesAllEventTypeAssignments && this.settings.DefaultEventFound)
         {
            // First needs an entry whose id matches the default kind. If the previous selection
            // had no kind id, or Guid.Empty, that default is selected. Otherwise the previous kind
            // id is selected again.
            Dispatcher.BeginInvoke(() =>
            {
               // Get default eventtype
               var currentEventTypeId = EventTypes.First(et => et.EventKindId == this.settings.DefaultEventKind.Id)
                                                .EventKindId;

               // Deselect
               var tempEventType = this.selectedEventType?.EventKindId;
               this.SelectedEventType = null;

               // Check which eventtype to send to GUI
               var eventTypeToUse = tempEventType == null || tempEventType == Guid.Empty
                  ? currentEventTypeId
                  : tempEventType;

               // Set valid type
               this.SelectedEventType = this.eventTypes.FirstOrDefault(kind => kind.EventKindId == eventTypeToUse);

               // Update dock (only one instance of Dock type) can only be bound one-way, so change back and forth to force a change
               this.AlertTypeListDock = Dock.Top;
               this.AlertTypeListDock = this.settings.AlertTypeListDock;

               // Update view
               this.OnPropertyChanged(() => this.ShowEventType);
            });
         }
         else
         {
            // Storing the entry, setting null and setting it again makes the setter pass its
            // change test, so the unit model gets the event kind again.
            Dispatcher.BeginInvoke(() =>
            {
               // Remember selected eventtype
               var selectedEventType = this.selectedEventType;

               // Deselect
               this.SelectedEventType = null;

               // Reselect
               this.SelectedEventType = selectedEventType;

               // Update dock (only one instance of Dock type) can only be bound one-way, so change back and forth to force a change
               this.AlertTypeListDock = Dock.Top;
               this.AlertTypeListDock = this.settings.AlertTypeListDock;

               // Update view
               this.OnPropertyChanged(() => this.ShowEventType);
            });
         }
      }

      /// <summary>
      /// The boolean payload is not used. The user is asked only when multi-selected assignments
      /// exist, and a dismissed dialog (null result) counts as no.
      /// </summary>
      public void OnClearMultiSelectedAssignments(bool obj)
      {
         if (this.unitGuiModel.MultiSelectedAssignmentsExist)
         {
            ShowConfirmationDialog(Resources.LocalizationResource.ClearMultiSelectedAssignments_Title,
               Resources.LocalizationResource.ClearMultiSelectedAssignments_Confirmation_Statement,
               Resources.LocalizationResource.Do_You_Want_To_Continue_Question,
               (result) =>
               {
                  if (result.HasValue && result.Value)
                  {
                     this.unitGuiModel.DoMultiDelete(null, false);
                  }
               });
         }
      }

      /// <summary>
      /// Runs when the assignment area changes. The area object itself is replaced later, in
      /// OnSelectedWorkShiftChangedCore.
      /// </summary>
      protected sealed override void OnSelectedAssignmentAreaChangedCore(AssignmentAreaModel assignmentArea)
      {
         // Copies a localized text into a static member of WorkShiftFix each time the area
         // changes.
         WorkShiftFix.PatientAssignment_StaffStatusOffline = Resources.LocalizationResource.PatientAssignment_StaffStatusOffline;

         // Emptying the clipboard on an area change means a paste can only target the area it was
         // copied from.
         this.copiedWorkShiftAssignments.Clear();
         this.copiedUserAssignments.Clear();

         // Only the automatic-start flag is copied onto the area object already stored.
         // UpdateAutomaticShiftStart later reads it from there.
         if (assignmentArea != null && this.selectedAssignmentArea != null)
         {
            this.selectedAssignmentArea.UsesAutomaticShiftStart = assignmentArea.UsesAutomaticShiftStart;
         }

         this.OnPropertyChanged(() => this.CanPasteWorkShift);
         this.OnPropertyChanged(() => this.PasteButtonToolTip);
      }

      /// <summary>
      /// The main loader for a shift. It clears the rows and the unit model, then either shows an
      /// empty view, does a full reload when the area is new or the unit has no rooms, or reloads
      /// only the shift's assignments. A wait-started signal is sent first, and every path ends
      /// with a wait-finished signal, either directly or from the load callbacks.
      /// </summary>
      protected sealed override void OnSelectedWorkShiftChangedCore(WorkShiftModel workShift)
      {
         // When this client has just activated the shift, the reload is skipped and the flag
         // cleared, because OnWorkShiftActivatedCore already reloads everything.
         if (this.IsWorkshiftActivator)
         {
            this.IsWorkshiftActivator = false;
            this.SendWaitForUpdatesEvents(true);
            // Skip off-activation reload of shift at this point. 
            // We are reloading all anyway in WorkshiftActivatedCore event.
            return;
         }

         this.SendWaitForUpdatesEvents(false);

         // Mismatch icons are reset only when switching to a shift with a different id, not when
         // the same shift is reloaded.
         if (this.SelectedWorkShift != null &&
             workShift != null &&
             this.SelectedWorkShift.Id != workShift.Id)
         {
            this.Unit.ResetMismatchedIcons();
         }

         this.SelectedWorkShift = workShift;
         this.ActivateWorkShiftCommand.RaiseCanExecuteChanged();
         // Rows, teams and unit assignments are emptied before any load starts, so a failed load
         // leaves them empty rather than showing the previous shift.
         this.workShiftAssignmentCollection.Clear();
         this.teamsCollection.Clear();
         this.unitGuiModel.ClearAssignments();
         this.CopyDialogIsVisible = false;
         this.OnPropertyChanged(() => this.CanCopyWorkShift);
         this.OnPropertyChanged(() => this.CopyButtonToolTip);
         this.OnPropertyChanged(() => this.CanPasteWorkShift);
         this.OnPropertyChanged(() => this.PasteButtonToolTip);
         this.OnPropertyChanged(() => this.CanClearWorkShift);
         this.OnPropertyChanged(() => this.ClearButtonToolTip);
         
         if (this.SelectedWorkShift == null)
         {
            this.SetupEmptyView();
            return;
         }

         if (this.SelectedWorkShift.AssignmentArea == null)
         {
            this.SetupEmptyView();
            return;
         }

         // A full reload happens when the shift's area is a different object from the stored one,
         // or when the unit model holds no rooms yet.
         if (this.SelectedWorkShift.AssignmentArea != this.selectedAssignmentArea || this.unitGuiModel.Rooms.Count == 0)
         {
            this.selectedAssignmentArea = this.SelectedWorkShift.AssignmentArea;
            this.selectedOrganization = this.selectedAssignmentArea?.Organization;
            if (this.selectedOrganization != null)
            {
               this.unitGuiModel.UnitName = this.selectedOrganization.Name;
            }
            else
            {
               // Without an organization, nothing can be loaded; the method only signals that the
               // wait is finished and returns with the area already replaced.
               this.SendWaitForUpdatesEvents(true);
               return;
            }

            // The same busy key is cleared by both the success and the fault continuation, so the
            // busy state ends on either outcome.
            this.BusyWaiter.SetBusyState("PatientAssignment.OnSelectedWorkShiftChangedCore", true);

            // All six requests start at once. The settings requests carry their own defaults: -1
            // for the override event id, true for using all event types, and "Top" for the dock.
            // Item2 of the first result supplies the static user assignments used below.
            var taskWorkShiftAssignmentsAndUserAssignments =
               UserAssignmentFacade.Instance.GetAssignmentsByOrganizationAndWorkShiftKind(
                  this.SelectedOrganization.Id, WorkShiftKind.Static, true, true);

            var taskOrganizationLocationsWithEvents =
               AlarmManagementFacade.Instance.GetLocationWithEventsByOrganization(this.SelectedOrganization.Id);

            var taskOverrideEventIdSetting = SystemSetupFacade.Instance.GetApplicationIntSetting(Constants.PlatformApplicationIdentifierGuid,
               CriticalAlarm.Presentation.Common.AssignApplication.GetDefaultOverrideEventIdSettingsKey(selectedAssignmentArea.Id), defaultValue: -1, selectedSite.ServerEndpoint);

            var taskIntegrationsWithModuleOnly = AlarmManagementFacade.Instance.GetIntegrationsWithModuleOnly(this.selectedSite.Id);

            var taskUsesAllEventTypeAssignments =
               SystemSetupFacade.Instance.GetApplicationBoolSetting(Constants.PlatformApplicationIdentifierGuid,
                  CriticalAlarm.Presentation.Common.AssignApplication.GetUsesAllEventTypeAssignmentsSettingsKey(selectedAssignmentArea.Id), true, this.selectedSite.ServerEndpoint);

            var taskAlertTypeDock = SystemSetupFacade.Instance.GetApplicationStringSetting(Constants.PlatformApplicationIdentifierGuid,
               CriticalAlarm.Presentation.Common.AssignApplication.GetAlertTypeDockSettingsKey(selectedAssignmentArea.Id), defaultValue: Dock.Top.ToString(), selectedSite.ServerEndpoint);

            // The continuation runs after all six tasks finish, whether or not any faulted.
            // Reading Result from a faulted assignments or locations task throws, which faults
            // this continuation and hands control to the OnlyOnFaulted continuation below.
            Task.Factory.ContinueWhenAll(new Task[] { taskWorkShiftAssignmentsAndUserAssignments, taskOrganizationLocationsWithEvents, taskOverrideEventIdSetting, taskIntegrationsWithModuleOnly, taskUsesAllEventTypeAssignments, taskAlertTypeDock },
               tasks =>
               {
                  this.currentCoreModel = StaffAssignments.Create();
                  var orgLocsWithEvents = taskOrganizationLocationsWithEvents.Result.ToList();
                  // Escalation levels are capped at the area's maximum while the model is built.
                  // Events overridden by static assignments are then removed, and rooms left
                  // without content are pruned.
                  this.BuildCoreModel(orgLocsWithEvents, this.selectedAssignmentArea.MaxEscalationLevels);

                  var baseUserAssignments = taskWorkShiftAssignmentsAndUserAssignments.Result.Item2.ToList();
                  this.RemoveEventsWithStaticAssignmentOverrides(this.currentCoreModel, baseUserAssignments);

                  this.currentCoreModel.PruneEmptyRooms();

                  // Setup settings. If settings could not be getted throw dialog and alter user to change settings manually

                  if (taskOverrideEventIdSetting.IsFaulted || taskUsesAllEventTypeAssignments.IsFaulted || taskAlertTypeDock.IsFaulted)
                  {
                     ShowInformationDialog(this.resourceManager, "LoadAssignSettingsError_Title", "LoadAssignSettingsError_Text", ModalDialogIconType.Error);
                  }
                  else
                  {
                     // Eventtypes
                     var evts = currentCoreModel.GetDistinctEvents().Select(e => e.EventState)
                        .OrderBy(@event => @event.Kind.Name, new NaturalSortComparer()).ToList();

                     // Get default override event id
                     var defaultOverrideEventIdSetting = taskOverrideEventIdSetting.Result;

                     // Get whether all eventtypes are used
                     bool usesAllEventTypeAssignments = taskUsesAllEventTypeAssignments.Result;

                     // Get currently selected dock
                     alertTypeListDock = (Dock)Enum.Parse(typeof(Dock), taskAlertTypeDock.Result, true);

                     // Traced: if all event types are used, the id is null. If not, a stored -1
                     // picks the first event in natural order (null when there are none), and a
                     // stored 12 gives 12.
                     int? defaultOverrideEventId = !usesAllEventTypeAssignments ? defaultOverrideEventIdSetting == -1 ? evts.FirstOrDefault()?.Id : defaultOverrideEventIdSetting : null;

                     // Init settings
                     this.settings = new AssignSettingsModel(evts, defaultOverrideEventId, usesAllEventTypeAssignments,
                        alertTypeListDock);
                  }

                  // A failed integrations request turns patient information off without telling
                  // the user. Otherwise it is on when any patient-information-source integration
                  // lists the selected organization.
                  if (taskIntegrationsWithModuleOnly.IsFaulted)
                  {
                     // Ignore this error
                     this.isPatientInformationInUse = false;
                  }
                  else
                  {
                     this.isPatientInformationInUse =
                        taskIntegrationsWithModuleOnly.Result.Any(im =>
                           im.IntegrationKind == IntegrationKindModel.PatientInformationSource && im.OrganizationIds.Contains(this.SelectedOrganization.Id));
                  }

                  // Proceed with loading workshift assignments
                  this.GetWorkshiftAssignments(true);

                  this.BusyWaiter.SetBusyState("PatientAssignment.OnSelectedWorkShiftChangedCore", false);
               })
               .ContinueWith(faulted =>
               {
                  Dispatcher.BeginInvoke(() =>
                  {
                     this.SendWaitForUpdatesEvents(true);
                     this.BusyWaiter.SetBusyState("PatientAssignment.OnSelectedWorkShiftChangedCore", false);
                  });
               },
               TaskContinuationOptions.OnlyOnFaulted);
         }
         else
         {
            // Same area with rooms already built: the core model, settings and event types are
            // kept, and only the shift's assignments are fetched again.
            this.GetWorkshiftAssignments(false);
         }

         // Runs immediately in both branches without waiting for the loads, reading the area
         // object that the full-load branch has already replaced.
         this.UpdateAutomaticShiftStart(this.selectedAssignmentArea);

         this.IsWorkshiftActivator = false;
      }

      /// <summary>
      /// Handles when a workshift has been activated.
      /// </summary>
      /// <param name="workShift">The workshift that is activated</param>
      protected override void OnWorkShiftActivatedCore(WorkShiftModel workShift)
      {
         // For the activated shift itself, the server state is copied into the selected model and
         // the flags are worked out again. Users who did not trigger the activation are informed,
         // but only while the view is visible and enabled.
         if (this.SelectedWorkShift.Id == workShift.Id)
         {
            WorkShiftGuiConverter.Populate(this.SelectedWorkShift, workShift);
            this.UpdateViewState();

            if (this.viewIsNavigatedTo && !this.IsWorkshiftActivator && this.IsEnabled)
            {
               ShowInformationDialog(this.resourceManager, "PatientAssignment_Information_ActiveShiftChanged_Title_NotActivator",
                  "PatientAssignment_Information_ActiveShiftChanged_Statement_NotActivator", ModalDialogIconType.Exclamation);
            }
         }
         else if (this.SelectedWorkShift.IsActive)
         {
            this.SelectedWorkShift.IsActive = false;
            this.SelectedWorkShift.IsChanged = false;
            this.ActivationState = WorkshiftActivationState.NotActive;
            this.UpdateViewState();
         }

         if (this.Unit.ShowAssignmentMismatchWarningIcon)
         {
            this.Unit.ResetMismatchedIcons();
         }
      }

      /// <summary>
      /// Only the selected shift is handled. The busy indicator is cleared, a warning is shown
      /// while the view is visible, and the shift is then passed back through the base selection
      /// handler.
      /// </summary>
      protected override void OnActiveWorkShiftChangedCore(WorkShiftModel workShift)
      {
         if (this.SelectedWorkShift.Id == workShift.Id)
         {
            WorkShiftGuiConverter.Populate(this.SelectedWorkShift, workShift);
            this.eventAggregator.GetEvent<IsBusyEvent>().Publish(false);

            if (this.viewIsNavigatedTo)
            {
               this.ShowActiveShiftChangedWarningDialog();
            }

            this.UpdateViewState();
            base.OnSelectedWorkShiftChanged(workShift);
         }
      }

      /// <summary>
      /// When the view is visible and enabled, the reload runs only after the user closes the
      /// information dialog, because it is passed as the dialog's callback. Otherwise it runs at
      /// once.
      /// </summary>
      protected override void OnWorkShiftChangedCore(WorkShiftModel workShift)
      {
         if (this.viewIsNavigatedTo && this.IsEnabled)
         {
            ShowInformationDialog(this.resourceManager, "PatientAssignment_InformationAssignmentsChanged_Title",
               "PatientAssignment_InformationAssignmentsChanged_Statement", ModalDialogIconType.Exclamation, () => this.OnSelectedWorkShiftChangedCore(this.SelectedWorkShift));
         }
         else
         {
            this.OnSelectedWorkShiftChangedCore(this.SelectedWorkShift);
         }
      }

      /// <summary>
      /// The id is not used. Any change to a work-shift assignment reloads the whole selected shift
      /// through the base selection handler, and the two handlers below do the same.
      /// </summary>
      protected override void OnReceivedWorkShiftAssignmentAddedCore(int workShiftAssignmentId)
      {
         this.OnSelectedWorkShiftChanged(this.SelectedWorkShift);
      }

      protected override void OnReceivedWorkShiftAssignmentsUpdatedCore(IEnumerable<int> workShiftAssignmentIds)
      {
         this.OnSelectedWorkShiftChanged(this.SelectedWorkShift);
      }

      protected override void OnReceivedWorkShiftAssignmentDeletedCore(int workShiftAssignmentId)
      {
         this.OnSelectedWorkShiftChanged(this.SelectedWorkShift);
      }

      /// <summary>
      /// Get the event type text for any type of location
      /// </summary>
      /// <param name="eventKind">The event kind</param>
      /// <returns>The event kind text</returns>
      private string GetEventTypeText(EventKindModel eventKind)
      {
         if (eventKind == null)
         {
            return string.Empty;
         }

         // Event kinds that do not map to a known alarm type show their own name. Known ones get
         // the localized text from the overload below.
         var eventType = AlarmSelectorAlarmTypeConverter.AsAlarmSelectorAlarmTypeOrNone(eventKind.Id);
         return eventType == AlarmSelectorAlarmType.None ? eventKind.Name : this.GetEventTypeText(eventType);
      }

      /// <summary>
      /// Get the event type text for any type of location
      /// </summary>
      /// <param name="eventType">The event type</param>
      /// <returns>The event type text</returns>
      private string GetEventTypeText(AlarmSelectorAlarmType eventType)
      {
         switch (eventType)
         {
            case AlarmSelectorAlarmType.PatientMonitor:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_PatientMonitor");
            case AlarmSelectorAlarmType.AssistanceCall:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_AssistanceCall");
            case AlarmSelectorAlarmType.ServiceCall:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_ServiceCall");
            case AlarmSelectorAlarmType.EmergencyCall:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_EmergencyCall");
            case AlarmSelectorAlarmType.ResuscitationAlarm:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CodeBlue");
            case AlarmSelectorAlarmType.MedicalDuress:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Medical");
            case AlarmSelectorAlarmType.NurseCall:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_NurseCall");
            case AlarmSelectorAlarmType.PatientMonitorTechnical:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_PatientMonitorTechnical");
            case AlarmSelectorAlarmType.ToiletCall:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_ToiletCall");
            case AlarmSelectorAlarmType.Task:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Task");
            case AlarmSelectorAlarmType.TechnicalEquipmentCall:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_TechnicalEquipmentCall");
            case AlarmSelectorAlarmType.CodeA:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CodeA");
            case AlarmSelectorAlarmType.CodeB:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CodeB");
            case AlarmSelectorAlarmType.Workflow1:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Workflow1");
            case AlarmSelectorAlarmType.Workflow2:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Workflow2");
            case AlarmSelectorAlarmType.Workflow3:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Workflow3");
            case AlarmSelectorAlarmType.Workflow4:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Workflow4");
            case AlarmSelectorAlarmType.Workflow5:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Workflow5");
            case AlarmSelectorAlarmType.Zone:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_ZoneAlarm");
            case AlarmSelectorAlarmType.RealTimeLocation:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_RtlsAlarm");
            case AlarmSelectorAlarmType.TemperatureLow:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_TempAlarm");
            case AlarmSelectorAlarmType.PushButton1:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_PushButton1");
            case AlarmSelectorAlarmType.PushButton2:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_PushButton2");
            case AlarmSelectorAlarmType.PrioA:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CategoryA");
            case AlarmSelectorAlarmType.PrioB:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CategoryB");
            case AlarmSelectorAlarmType.PrioC:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CategoryC");
            case AlarmSelectorAlarmType.PrioD:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CategoryD");
            case AlarmSelectorAlarmType.PrioE:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_CategoryE");
            case AlarmSelectorAlarmType.ADT:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_ADT");
            case AlarmSelectorAlarmType.Errors:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Errors");
            case AlarmSelectorAlarmType.MedicalHigh:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_MedicalHigh");
            case AlarmSelectorAlarmType.MedicalMedium:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_MedicalMedium");
            case AlarmSelectorAlarmType.MedicalLow:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_MedicalLow");
            case AlarmSelectorAlarmType.Presence:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Presence");
            case AlarmSelectorAlarmType.VentilatorAlarms:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_VentilatorAlarms");
            case AlarmSelectorAlarmType.AnesthesiaDeliveryAlarms:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_AnesthesiaDeliveryAlarms");
            case AlarmSelectorAlarmType.InfusionPumpAlarms:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_InfusionPumpAlarms");
            case AlarmSelectorAlarmType.BloodFiltrationAlarms:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_BloodFiltrationAlarms");
            case AlarmSelectorAlarmType.BloodGasAnalyzerAlarms:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_BloodGasAnalyzerAlarms");
            case AlarmSelectorAlarmType.HeartLungMachineAlarms:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_HeartLungMachineAlarms");
            case AlarmSelectorAlarmType.IncubatorAlarms:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_IncubatorAlarms");
            case AlarmSelectorAlarmType.LaboratoryInfo:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_LaboratoryInfo");
            case AlarmSelectorAlarmType.Security:
               return this.resourceManager.GetString("PatientAssignment_AlarmType_Security");
            default:
               return string.Empty;
         }
      }

      /// <summary>
      /// Builds the model that holds buildings, departments and locations assigned
      /// to the current work shift.
      /// </summary>
      /// <param name="locations">
      /// The list of buildings and departments, each with its locations.
      /// </param>
      private void BuildCoreModel(IEnumerable<LocationWithEventModel> locations, int maxEscalationLevels)
      {
         // Only bed and unknown-kind children are added. Each child becomes an event location of
         // the room, and its events are capped and attached when it has any.
         void AddLocationAndEventLocations(LocationWithEventModel location, Room room)
         {
            foreach (var child in location.Locations.Where(loc => loc.Kind.OneOf(LocationKindModel.Bed, LocationKindModel.Unknown)))
            {
               var eventLocation = room.AddEventLocation(child.Convert());
               if (child.Events.Any())
               {
                  this.LimitEventAssignableLevels(maxEscalationLevels, child);
                  foreach (var eventModel in child.Events)
                  {
                     eventLocation.AddEvent(eventModel);
                  }
               }
            }
         }

         foreach (var location in locations)
         {
            var loc = location;
            // Capping happens for every visited location, including containers that are only
            // recursed into. The events are changed in place.
            this.LimitEventAssignableLevels(maxEscalationLevels, loc);
            if (location.Kind == LocationKindModel.Room)
            {
               var room = this.AddRoomToCoreModel(location);
               AddLocationAndEventLocations(location, room);
            }
            else if (location.Kind == LocationKindModel.Room)
            {
               var room = this.AddRoomToCoreModel(location);
               AddLocationAndEventLocations(location, room);

               Predicate<LocationWithEventModel> predicate = childLocation => !childLocation.Kind.OneOf(LocationKindModel.Bed, LocationKindModel.Unknown);

               this.BuildCoreModel(location.Locations.Where(l => predicate.Invoke(l)), maxEscalationLevels);
            }
            else if (location.Kind == LocationKindModel.Bed || location.Kind == LocationKindModel.Unknown)
            {
               // A bed or unknown location outside a room is added through AddRoomToCoreModel,
               // which also gives it an event location when it has events.
               this.AddRoomToCoreModel(location);
            }
            else
            {
               this.BuildCoreModel(location.Locations, maxEscalationLevels);
            }
         }
      }
      
      /// <summary>
      /// Handles the event when the user clicks the clear work shift button.
      /// </summary>
      private void OnClearWorkShift()
      {
         if (this.CanClearWorkShift)
         {
            ShowConfirmationDialog(Resources.LocalizationResource.Clear_WorkShift_Confirmation_Title, Resources.LocalizationResource.Clear_WorkShift_Confirmation_Statement, Resources.LocalizationResource.Do_You_Want_To_Continue_Question, result =>
            {
               if (result.HasValue && result.Value)
               {
                  var eventLocationIds = this.currentCoreModel.Rooms.SelectMany(r => r.EventLocations).Select(ev => ev.Location.Id);
                  UserAssignmentFacade.Instance.SetUserAssignments(this.SelectedWorkShift,
                     Enumerable.Empty<UserAssignmentLiteModel>(), eventLocationIds)
                     .ContinueWith(task => Dispatcher.BeginInvoke(() =>
                        {
                           this.Unit.ResetMismatchedIcons();
                           this.eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(this.SelectedWorkShift);
                        }),
                        TaskScheduler.FromCurrentSynchronizationContext());
               }
            });
         }
      }

      /// <summary>
      /// Pasting into a shift that already has rows asks for confirmation first; an empty target is
      /// pasted into at once.
      /// </summary>
      private void OnPasteWorkShift()
      {
         if (this.CanPasteWorkShift)
         {
            if (this.workShiftAssignmentCollection.Count > 0)
            {
               ShowConfirmationDialog(Resources.LocalizationResource.Paste_To_A_Non_Empty_WorkShift_Title, Resources.LocalizationResource.Paste_To_A_Non_Empty_WorkShift_Statement, Resources.LocalizationResource.Do_You_Want_To_Continue_Question, result =>
               {
                  if (result.HasValue && result.Value)
                  {
                     this.DoPasteWorkShift();
                  }
               });
            }
            else
            {
               this.DoPasteWorkShift();
            }
         }
      }

      /// <summary>
      /// Sends a wait-started signal, clones the clipboard contents into the selected shift, and
      /// then finishes the wait. The reload is triggered by republishing the selection, which runs
      /// another full wait cycle.
      /// </summary>
      private void DoPasteWorkShift()
      {
         this.SendWaitForUpdatesEvents(false);

         UserAssignmentFacade.Instance.CloneWorkShiftAssignmentsAndUserAssignments(this.SelectedWorkShift, this.copiedWorkShiftAssignments, this.copiedUserAssignments, false)
            .ContinueWith(task => Dispatcher.BeginInvoke(() =>
               {
                  this.SendWaitForUpdatesEvents(true);
                  this.Unit.ResetMismatchedIcons();
                  //// This will trigger a reload of everything which is wasteful
                  this.eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(this.SelectedWorkShift);
               }),
               TaskScheduler.FromCurrentSynchronizationContext());
      }

      /// <summary>
      /// Takes a snapshot of the current rows as server models. User assignments are copied only
      /// for StaffAndAssignments. When none were gathered, whether because of the kind or an empty
      /// shift, the description falls back to the staff-only text, so it is never null when the
      /// shift details are appended.
      /// </summary>
      private void OnCopyWorkShift()
      {
         if (this.CanCopyWorkShift)
         {
            this.copiedWorkShiftAssignments.Clear();
            this.copiedWorkShiftAssignments.AddRange(this.workShiftAssignmentCollection.Select(item => WorkShiftAssignmentGuiConverter.Convert(item)));

            this.copiedUserAssignments.Clear();
            this.copyKindToBeUsed = this.copyKind;
            switch (this.copyKindToBeUsed)
            {
               case WorkShiftCopyKind.StaffAndAssignments:
                  this.pasteContentDescription = Resources.LocalizationResource.Paste_Staff_And_Assignments_ToolTip_Prologue;
                  this.copiedUserAssignments.AddRange(this.currentCoreModel.GetUserAssignments(this.SelectedWorkShift));
                  break;
            }

            if (this.copiedUserAssignments.Count == 0)
            {
               this.pasteContentDescription = Resources.LocalizationResource.Paste_Staff_ToolTip_Prologue;
            }

            // The converter is given a throwaway GUI model carrying only the start time. The
            // tooltip reads: prologue, shift name, start time in short "t" format, then the
            // converter's text.
            var dummyGui = new WorkShiftGuiModel { Start = this.SelectedWorkShift.Start };
            var converter = new WorkShiftToDateTimeStringConverter();
            this.pasteContentDescription = this.pasteContentDescription.Trim() + " " 
                                          + this.SelectedWorkShift.Name + " " 
                                          + this.SelectedWorkShift.Start.ToString("t", CultureInfo.CurrentCulture) + " "
                                          + converter.Convert(dummyGui, null, null, CultureInfo.CurrentCulture);
            this.OnPropertyChanged(() => this.CanPasteWorkShift);
            this.OnPropertyChanged(() => this.PasteButtonToolTip);
         }
      }

      /// <summary>
      /// Each event's assignable levels are capped in place; with a maximum of 3, an event offering
      /// 5 levels ends with 3 and one offering 2 keeps 2.
      /// </summary>
      private void LimitEventAssignableLevels(int maxEscalationLevels, LocationWithEventModel location)
      {
         foreach (var locationEvent in location.Events)
         {
            locationEvent.AssignableLevels = Math.Min(maxEscalationLevels, locationEvent.AssignableLevels);
         }
      }

      /// <summary>
      /// The location is converted twice: once as the room, and once more as an event location
      /// inside that room, but only when it carries events.
      /// </summary>
      private Room AddRoomToCoreModel(LocationWithEventModel location)
      {
         var locationEvents = location.Events;
         var room = this.currentCoreModel.AddRoom(location.Convert());
         if (locationEvents.Any())
         {
            var eventLocation = room.AddEventLocation(location.Convert());
            foreach (var ev in locationEvents)
            {
               eventLocation.AddEvent(ev);
            }
         }

         return room;
      }

      /// <summary>
      /// Rebuilds the event type list from the core model's distinct kinds in natural name order.
      /// When all assignments are used, or settings have not loaded, an "all" entry with a null
      /// kind id comes first. Otherwise the configured default kind is moved to the front. The
      /// first entry is then selected.
      /// </summary>
      private void SetupEventTypes(StaffAssignments staffAssignmentsModel)
      {
         this.eventTypes = new ObservableCollection<AlarmSelectorEventType>();
         this.eventKinds.Clear();

         this.eventKinds.AddRange(staffAssignmentsModel.GetDistinctEventKinds().OrderBy(kind => kind.Name, new NaturalSortComparer()));

         // If all event assignments should be used, add a new AlarmSelectorEventType with every event kind, and choose it by default
         if (this.settings == null || this.settings.UsesAllEventTypeAssignments)
         {
            // The all entry's text is a header followed by every kind's display text, joined by
            // the ToString extension, and its kind id is null.
            var allEventType = AlarmSelectorEventType.Create(this.resourceManager.GetString("PatientAssignment_AlarmType_All_Header") + " " + this.eventKinds.ToString(kind =>
            {
               return GetEventTypeTextNew(kind);
            }), null, this.resourceManager.GetString("PatientAssignment_AlarmType_All"));

            this.eventTypes.Add(allEventType);
         }
         else
         {
            if (this.settings.DefaultEventKind != null)
            {
               var defaultEventKind = this.eventKinds.FirstOrDefault(kind => kind.Id == this.settings.DefaultEventKind.Id);

               if (defaultEventKind != null)
               {
                  // Move default event kind item to the beginning
                  this.eventKinds.MoveToIndex(defaultEventKind, 0);
               }
            }
         }

         // Always add specific event kinds when update/initialize
         foreach (var eventKind in this.eventKinds)
         {
            // Each specific entry gets an icon from the kind's id and icon reference, and its
            // display text from GetEventTypeTextNew.
            var iconUri = Models.EventKindImageUri.Get(eventKind.Id, eventKind.IconRef);
            var eventTypeText = GetEventTypeTextNew(eventKind);
            this.eventTypes.Add(AlarmSelectorEventType.Create(eventTypeText, eventKind.Id, iconUri));
         }
            
         // Setting the property runs its setter, so the unit model's current event type follows
         // the new first entry.
         this.SelectedEventType = this.eventTypes.FirstOrDefault();
         this.OnPropertyChanged(() => this.EventTypes);
      }

      /// <summary>
      /// Kinds whose IconRef differs from Guid.Empty show their own name. The rest are mapped from
      /// their id to an alarm type and shown with the localized text for it.
      /// </summary>
      private string GetEventTypeTextNew(EventKindModel kind)
      {
         var iconRef = kind.IconRef;

         if (kind.IconRef != Guid.Empty)
         {
            return kind.Name;
         }

         var eventType = AlarmSelectorAlarmTypeConverter.AsAlarmSelectorAlarmType(kind.Id);

         return GetEventTypeText(eventType);
      }
      
      /// <summary>
      /// Loads the shift's rows, its user assignments and, on a full area load, patient
      /// demographics, all in parallel. The combined result is then applied on the dispatcher.
      /// assignmentAreaChanged also decides whether the event type list is rebuilt.
      /// </summary>
      private void GetWorkshiftAssignments(bool assignmentAreaChanged)
      {
         // Gives an already completed task holding an empty list, so ContinueWhenAll always
         // receives three tasks.
         Func<Task<IEnumerable<PatientDemographicsDataModel>>> emptyList = () =>
         {
            var taskCompletionSource = new TaskCompletionSource<IEnumerable<PatientDemographicsDataModel>>();
            taskCompletionSource.SetResult(new List<PatientDemographicsDataModel>());
            return taskCompletionSource.Task;
         };

         this.BusyWaiter.SetBusyState("PatientAssignment.GetWorkshiftAssignments", true);
         // Reads currentCoreModel, so a full load must build the core model before calling this
         // method.
         var patientLocationsIds = this.GetPatientLocationsIds().ToList();

         var taskWorkShiftAssignments =
            WorkShiftFacade.Instance.GetWorkShiftAssignmentsByWorkShift(this.SelectedWorkShift.Id);
         var taskUserAssignments =
            UserAssignmentFacade.Instance.GetUserAssignmentsLiteByWorkShift(this.SelectedWorkShift.Id);
         // Demographics load only on an area change with patient information in use; a reload
         // of the same area keeps the rooms, and Reset leaves their patients as they are.
         var taskPatientDemographics = assignmentAreaChanged && this.isPatientInformationInUse
            ? PatientInformationFacade.Instance.GetPatientDemographicsForAdmittedLocations(patientLocationsIds)
            : emptyList();

         Task.Factory.ContinueWhenAll(
            new Task[] { taskWorkShiftAssignments, taskUserAssignments, taskPatientDemographics },
            tasks =>
            {
               Dispatcher.BeginInvoke(() =>
               {
                  this.BusyWaiter.SetBusyState("PatientAssignment.GetWorkshiftAssignments", false);

                  // Posted instead of sent at once, so it is queued behind the rest of this
                  // callback. It is queued before the fault checks, so it also goes out on the
                  // error paths.
                  Dispatcher.BeginInvoke(() => { this.SendWaitForUpdatesEvents(true); });

                  // A failed row or user-assignment load shows an error only while the view is
                  // enabled, then stops. The rows and unit model stay as emptied by
                  // OnSelectedWorkShiftChangedCore.
                  if (taskWorkShiftAssignments.IsFaulted)
                  {
                     if (this.IsEnabled)
                     {
                        ShowInformationDialog(this.resourceManager, "LoadWorkShiftAssignmentsError_Title",
                           "LoadWorkShiftAssignmentsError_Text", ModalDialogIconType.Error);
                     }

                     return;
                  }

                  if (taskUserAssignments.IsFaulted)
                  {
                     if (this.IsEnabled)
                     {
                        ShowInformationDialog(this.resourceManager, "LoadUserAssignmentsError_Title",
                           "LoadUserAssignmentsError_Text", ModalDialogIconType.Error);
                     }

                     return;
                  }

                  if (assignmentAreaChanged)
                  {
                     this.SetupEventTypes(this.currentCoreModel);
                  }

                  this.UpdateSettings();

                  var workShiftAssignmentsModel = taskWorkShiftAssignments.Result;
                  // The WorkShiftFix adjustments are applied to the server models before
                  // conversion, so the GUI rows are built from the adjusted data.
                  WorkShiftFix.DisconnectUserFromSharedExtensionAssignments(workShiftAssignmentsModel);

                  workShiftAssignmentsModel.ForEach(wsa => WorkShiftFix.ProtectUniteView46(wsa));

                  var wsamList = workShiftAssignmentsModel.Select(item => WorkShiftAssignmentGuiConverter.Convert(item)).ToList();
                  // A user limited to itself can edit only the rows assigned to the logged-in
                  // user; every other row is disabled.
                  if (this.UserCanOnlyHandleItself)
                  {
                     wsamList.ForEach(ws => ws.IsEnabled = ws.User.Id == this.LoggedInUserId);
                  }
                  
                  // Teams and rows are both refilled before the unit model is reset with them.
                  this.teamsCollection.Clear();
                  this.teamsCollection.AddRange(CreateTeams(wsamList));
                  
                  this.workShiftAssignmentCollection.Clear();
                  this.workShiftAssignmentCollection.AddRange(wsamList);
                  this.OnPropertyChanged(() => this.CanCopyWorkShift);
                  this.OnPropertyChanged(() => this.CopyButtonToolTip);
                  this.OnPropertyChanged(() => this.CanClearWorkShift);
                  this.OnPropertyChanged(() => this.ClearButtonToolTip);

                  // Stays null when patient information is off or its load faulted. On a reload
                  // within the same area, it is the empty list from the completed task.
                  List<PatientDemographicsDataModel> patientDemographics = null;

                  if (isPatientInformationInUse)
                  {
                     if (taskPatientDemographics.IsFaulted)
                     {
                        if (this.IsEnabled)
                        {
                           ShowInformationDialog(this.resourceManager, "LoadPatientInformationError_Title",
                              "LoadPatientInformationError_Text", ModalDialogIconType.Warning);
                        }
                     }
                     else
                     {
                        patientDemographics = taskPatientDemographics.Result.ToList();
                     }
                  }

                  // The reset gets the core model, both collections, the shift, the area and the
                  // demographics. User assignments are applied only afterwards, onto the model
                  // just reset.
                  this.unitGuiModel.Reset(this.currentCoreModel, this.workShiftAssignmentCollection, this.teamsCollection, this.SelectedWorkShift, this.selectedAssignmentArea, patientDemographics);

                  this.unitGuiModel.SetAssignments(taskUserAssignments.Result);

                  // When no settings have loaded, this falls back to using all event type
                  // assignments.
                  this.UsesAllEventTypeAssignments = this.settings?.UsesAllEventTypeAssignments ?? true;

                  this.UpdateViewState();
               });
            });
      }

      /// <summary>
      /// Every event id named by at least one override assignment is removed once; overrides on
      /// events 7, 7 and 9 give RemoveEvent(7) and RemoveEvent(9).
      /// </summary>
      private void RemoveEventsWithStaticAssignmentOverrides(StaffAssignments staffAssignments, IEnumerable<UserAssignmentLiteModel> baseUserAssignments)
      {
         var overriddenStaticEvents = baseUserAssignments.Where(assignment => assignment.IsOverride)
            .Select(assignment => assignment.EventId).Distinct();
         foreach (var overriddenStaticEventId in overriddenStaticEvents)
         {
            staffAssignments.RemoveEvent(overriddenStaticEventId);
         }
      }

      /// <summary>
      /// Groups rows by team id, leaving out NoTeam rows. Each team's model is taken from its first
      /// row. For example, rows with teams A, B, A and NoTeam give team A with two rows and team B
      /// with one.
      /// </summary>
      private IEnumerable<TeamGuiModel> CreateTeams(IList<WorkShiftAssignmentGuiModel> models)
      {
         if (models == null)
         {
            return Enumerable.Empty<TeamGuiModel>();
         }

         var teamIds = models.Where(item => item.Team.Kind != TeamKind.NoTeam).Select(item => item.Team.Id).Distinct();

         var teamGuiModels = new List<TeamGuiModel>();
         foreach (var id in teamIds)
         {
            var teamModel = models.First(item => item.Team.Id == id).Team;
            var workShiftAssignment = models.Where(item => item.Team.Id == id);
            var team = new TeamGuiModel(teamModel, workShiftAssignment.ToArray());
            teamGuiModels.Add(team);
         }

         return teamGuiModels;
      }

      /// <summary>
      /// Handles to click event when the single department or single building changes in UnitGuiModel
      /// </summary>
      /// <param name="changeKind">The kind of reset that happened</param>
      private void OnUnitModelReset(LocationTreeChangeKind changeKind)
      {
         switch (changeKind)
         {
            case LocationTreeChangeKind.ClickedChanged:
               // Reload all beds when clicking on room updates the bed beneath
               this.OnSelectedWorkShiftChanged(this.SelectedWorkShift); 
               break;
            case LocationTreeChangeKind.SelectedChanged:
               // Ignore this event
               break;
            default:
               // Reset number of assigned beds
               foreach (var workShiftAssignment in this.workShiftAssignmentCollection)
               {
                  workShiftAssignment.AssignedBeds = 0;
               }

               this.UpdateEventTypeStates();
               break;
         }
      }

      /// <summary>
      /// With all assignments in use, a specific kind is marked Overridden when it has overrides,
      /// and None otherwise. With a single default in use, it is Assigned when fully assigned, and
      /// NotFullyAssigned otherwise. The all entry, with no kind id, is always None.
      /// </summary>
      private void UpdateEventTypeStates()
      {
         if (this.currentCoreModel == null)
         {
            return;
         }

         var eventKindsWithOverrides = this.currentCoreModel.GetEventKindsWithOverrides().ToList();
         var eventKindsWithoutFallbacks = this.currentCoreModel.GetFullyAssignedEventKinds().ToList();

         // Update event kind text, if assignments are overridden
         // Update event kind text, if selected event kind is assigned 
         foreach (var eventType in this.eventTypes)
         {
            var kind = eventType.EventKindId;

            if (kind.HasValue)
            {
               if (this.UsesAllEventTypeAssignments)
               {
                  eventType.State = eventKindsWithOverrides.Any(kindModel => kindModel.Id == kind)
                     ? AlarmTypeState.Overridden
                     : AlarmTypeState.None;
               }
               else
               {
                  eventType.State = eventKindsWithoutFallbacks.Any(kindModel => kindModel.Id == kind) ? AlarmTypeState.Assigned : AlarmTypeState.NotFullyAssigned;
               }
            }
            else
            {
               eventType.State = AlarmTypeState.None;
            }
         }
      }

      /// <summary>
      /// Maps the shift's flags to one of five states. For example, an active, changed, partially
      /// activated shift gives IsActivePartialChanged, and an inactive or missing shift gives
      /// NotActive.
      /// </summary>
      private void UpdateViewState()
      {
         if (this.SelectedWorkShift != null)
         {
            if (this.SelectedWorkShift.IsActive)
            {
               if (this.SelectedWorkShift.IsChanged)
               {
                  // Red
                  if (this.SelectedWorkShift.IsPartiallyActivated)
                  {
                     this.SetActivationState(WorkshiftActivationState.IsActivePartialChanged);
                  }
                  else
                  {
                     this.SetActivationState(WorkshiftActivationState.IsActiveChanged);
                  }
               }
               else
               {
                  // Green
                  if (this.SelectedWorkShift.IsPartiallyActivated)
                  {
                     this.SetActivationState(WorkshiftActivationState.IsActivatePartial);
                  }
                  else
                  {
                     this.SetActivationState(WorkshiftActivationState.IsActive);
                  }
               }
            }
            else
            {
               // Gray
               this.SetActivationState(WorkshiftActivationState.NotActive);
            }
         }
         else
         {
            this.SetActivationState(WorkshiftActivationState.NotActive);
         }
      }

      /// <summary>
      /// A fresh empty core model is made before ClearUnitModel, because that reset passes
      /// currentCoreModel to the unit model. The wait is then finished.
      /// </summary>
      private void SetupEmptyView()
      {
         this.unitGuiModel.UnitName = null;
         this.currentCoreModel = StaffAssignments.Create();
         this.ClearUnitModel();
         this.UpdateViewState();
         this.SendWaitForUpdatesEvents(true);
      }

      /// <summary>
      /// Sets the three flags for the state, then the state itself. A value without a case throws
      /// ArgumentOutOfRangeException before anything is written.
      /// </summary>
      private void SetActivationState(WorkshiftActivationState state)
      {
         switch (state)
         {
            case WorkshiftActivationState.NotActive:
               this.IsWorkshiftActive = false;
               this.IsActiveWorkshiftChanged = false;
               this.IsWorkShiftPartiallyActivated = false;
               break;
            case WorkshiftActivationState.IsActive:
               this.IsWorkshiftActive = true;
               this.IsActiveWorkshiftChanged = false;
               this.IsWorkShiftPartiallyActivated = false;
               break;
            case WorkshiftActivationState.IsActiveChanged:
               this.IsWorkshiftActive = true;
               this.IsActiveWorkshiftChanged = true;
               this.IsWorkShiftPartiallyActivated = false;
               break;
            case WorkshiftActivationState.IsActivatePartial:
               this.IsWorkshiftActive = true;
               this.IsActiveWorkshiftChanged = false;
               this.IsWorkShiftPartiallyActivated = true;
               break;
            case WorkshiftActivationState.IsActivePartialChanged:
               this.IsWorkshiftActive = true;
               this.IsActiveWorkshiftChanged = true;
               this.IsWorkShiftPartiallyActivated = true;
               break;
            default:
               throw new ArgumentOutOfRangeException(nameof(state));
         }

         this.ActivationState = state;
      }

      private void ShowActiveShiftChangedWarningDialog()
      {
         ShowInformationDialog(this.resourceManager, "PatientAssignment_Information_ActiveShiftChanged_Title", 
            "PatientAssignment_Information_ActiveShiftChanged_Statement", ModalDialogIconType.Exclamation);
      }

      private void ShowActivateShiftErrorDialog()
      {
         ShowInformationDialog(this.resourceManager, "PatientAssignment_Information_ActiveShiftError_Title",
            "PatientAssignment_Information_ActiveShiftError_Statement", ModalDialogIconType.Exclamation);
      }

      private void ShowActivateShiftAccessRightsErrorDialog()
      {
         ShowInformationDialog(this.resourceManager, "PatientAssignment_Information_ActiveShiftError_Title",
            "PatientAssignment_Information_ActiveShiftAccessRightsError_Statement", ModalDialogIconType.Exclamation);
      }

      /// <summary>
      /// Updates the unit model with empty data, to be called when starting and
      /// 'going empty'.
      /// </summary>
      private void ClearUnitModel()
      {
         // Resets the unit model with empty rows and teams, no shift and an empty demographics
         // list, keeping the current area.
         this.unitGuiModel.Reset(this.currentCoreModel, new WorkShiftAssignmentGuiModel[0], new TeamGuiModel[0], null, this.selectedAssignmentArea, new List<PatientDemographicsDataModel>());
      }

      /// <summary>
      /// Both events get the same name and flag: false marks a load starting, true marks it
      /// finished.
      /// </summary>
      private void SendWaitForUpdatesEvents(bool finished)
      {
         this.eventAggregator.GetEvent<WaitForUpdatesToCompleteEvent>().Publish(
            WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedName, finished));
         this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>().Publish(
            WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedName, finished));
      }

      /// <summary>
      /// Starts the Begin shift chain. The command is disabled first, then each dialog either
      /// continues toward CheckLoginStatusAndDoActivateWorkShift or re-enables the command. Trace:
      /// a regular future shift with 2 unassigned beds and 3 rows shows the unassigned-beds dialog,
      /// then the not-current dialog, then the offline check, and finally the activation call.
      /// </summary>
      private void OnActivateWorkshift()
      {
         this.ActivatingWorkshift(true);

         // BUG_Id: 56280
         // Set active is disabled for passed shifts not active.
         if (this.SelectedWorkShift.IsPassed && !this.SelectedWorkShift.IsActive && this.SelectedWorkShift.WorkShiftKind == WorkShiftKind.Regular)
         {
            ShowInformationDialog(this.resourceManager, "PatientAssignment_Information_ActiveShiftCannotBeStarted_Title",
               "PatientAssignment_Information_ActiveShiftCannotBeStarted_Statement", ModalDialogIconType.Exclamation);
            this.ActivatingWorkshift(false);
            return;
         }

         // If user starts a regular workshift
         if (this.SelectedWorkShift.WorkShiftKind == WorkShiftKind.Regular)
         {
            // Worked out before any dialog opens, so later answers do not change it. It is true
            // only for a regular shift that is not active, not passed and not current.
            var raiseNotCurrentRequest = !this.SelectedWorkShift.IsActive &&
                                         !this.SelectedWorkShift.IsPassed &&
                                         !this.SelectedWorkShift.IsCurrent;

            // BUG_ID:28041
            // No assigned locations 
            if (this.Unit.UnassignedBeds > 0 && this.workShiftAssignmentCollection.Count == 0)
            {
               // There are unassigned beds and no rows at all. With zero unassigned beds, no bed
               // dialog appears even when there are no rows.
               ShowConfirmationDialog(this.resourceManager, "PatientAssignment_ConfirmNoAssignedBedsWindow_Title",
                  "PatientAssignment_ConfirmNoAssignedBedsWindow_Statement",
                  "PatientAssignment_ConfirmNoAssignedBedsWindow_Question", result =>
                  {
                     if (result.HasValue && result.Value)
                     {
                        this.ConfirmNotCurrentIfNecessary(raiseNotCurrentRequest);
                     }
                     else
                     {
                        this.ActivatingWorkshift(false);
                     }
                  });
            }
            else if (this.Unit.UnassignedBeds > 0)
            {
               ShowConfirmationDialog(this.resourceManager, "PatientAssignment_ConfirmUnassignedBedsWindow_Title",
                  "PatientAssignment_ConfirmUnassignedBedsWindow_Statement",
                  "PatientAssignment_ConfirmUnassignedBedsWindow_Question", result =>
                  {
                     if (result.HasValue && result.Value)
                     {
                        this.ConfirmNotCurrentIfNecessary(raiseNotCurrentRequest);
                     }
                     else
                     {
                        this.ActivatingWorkshift(false);
                     }
                  });
            }
            else
            {
               this.ConfirmNotCurrentIfNecessary(raiseNotCurrentRequest);
            }
         }
         else // If this is a support shift
         {
            // A non-regular shift skips the bed checks. In an automatic-start area it asks with
            // the auto-start wording when the shift is not current; otherwise it goes straight to
            // the offline check.
            if (this.SelectedWorkShift.AssignmentArea.UsesAutomaticShiftStart)
            {
               this.ConfirmNotCurrentAutoStartedIfNecessary(!this.SelectedWorkShift.IsCurrent);
            }
            else
            {
               this.CheckLoginStatusAndDoActivateWorkShift();
            }
         }
      }

      /// <summary>
      /// The flag and the command refresh change together under the lock, so CanExecute reads a
      /// value that matches the last refresh.
      /// </summary>
      private void ActivatingWorkshift(bool activating)
      {
         lock (this.activatingWorkshiftLock)
         {
            this.activatingWorkshift = activating;
            this.ActivateWorkShiftCommand.RaiseCanExecuteChanged();
         }
      }

      private void ConfirmNotCurrentIfNecessary(bool raiseNotCurrentRequest)
      {
         if (raiseNotCurrentRequest)
         {
            ShowConfirmationDialog(this.resourceManager, "PatientAssignment_ConfirmNotCurrentWindow_Title",
               "PatientAssignment_ConfirmNotCurrentWindow_Statement",
               "PatientAssignment_ConfirmNotCurrentWindow_Question", result2 =>
               {
                  // A dismissed dialog gives null, which counts as no and re-enables the command.
                  if (result2 != null && result2.Value)
                  {
                     this.CheckLoginStatusAndDoActivateWorkShift();
                  }
                  else
                  {
                     this.ActivatingWorkshift(false);
                  }
               });
         }
         else
         {
            this.CheckLoginStatusAndDoActivateWorkShift();
         }
      }

      private void ConfirmNotCurrentAutoStartedIfNecessary(bool raiseNotCurrentRequest)
      {
         if (raiseNotCurrentRequest)
         {
            ShowConfirmationDialog(this.resourceManager, "PatientAssignment_ConfirmNotCurrentWindow_Title",
               "PatientAssignment_ConfirmNotCurrentAutoWindow_Statement",
               "PatientAssignment_ConfirmNotCurrentWindow_Question", result2 =>
               {
                  if (result2 != null && result2.Value)
                  {
                     this.CheckLoginStatusAndDoActivateWorkShift();
                  }
                  else
                  {
                     this.ActivatingWorkshift(false);
                  }
               });
         }
         else
         {
            this.CheckLoginStatusAndDoActivateWorkShift();
         }
      }

      /// <summary>
      /// The offline count is taken only when device-less assignments are allowed, and is 0
      /// otherwise. A row counts when its shared device has no current user, or when it has no
      /// device and its user has no shared device address. Equal to the row count, including 0
      /// rows, shows the all-offline question; 2 of 4 shows the partial question; 0 of 4 activates
      /// directly.
      /// </summary>
      private void CheckLoginStatusAndDoActivateWorkShift()
      {
         var notConnectedCount = WorkShiftFix.AllowDeviceLessAssignments
            ? this.workShiftAssignmentCollection.Count(wsa => wsa.DeviceAddress is {Kind: DeviceAddressKindModel.Shared} && wsa.DeviceAddress.CurrentUser == null || wsa.DeviceAddress == null && wsa.User?.SharedDeviceAddress() == null)
            : 0;
         if (notConnectedCount == this.workShiftAssignmentCollection.Count)
         {
            ShowConfirmationDialog(Resources.LocalizationResource.PatientAssignment_UsersOfflineTitle,
               Resources.LocalizationResource.PatientAssignment_AllUsersOfflineStatement,
               Resources.LocalizationResource.PatientAssignment_UsersOfflineQuestion,
               result =>
               {
                  if (result.HasValue && result.Value)
                  {
                     this.DoActivateWorkShift();
                  }
                  else
                  {
                     this.ActivatingWorkshift(false);
                  }
               });
         }
         else if (notConnectedCount > 0)
         {
            ShowConfirmationDialog(Resources.LocalizationResource.PatientAssignment_UsersOfflineTitle,
               Resources.LocalizationResource.PatientAssignment_UsersOfflineStatement,
               Resources.LocalizationResource.PatientAssignment_UsersOfflineQuestion,
               result =>
               {
                  if (result.HasValue && result.Value)
                  {
                     this.DoActivateWorkShift();
                  }
                  else
                  {
                     this.ActivatingWorkshift(false);
                  }
               });
         }
         else
         {
            this.DoActivateWorkShift();
         }
      }

      /// <summary>
      /// Needs the AssignmentActivate claim. IsWorkshiftActivator is set before the request, so the
      /// selection change that follows activation skips its reload. The shift's user-assignment
      /// version is sent along with its id.
      /// </summary>
      private void DoActivateWorkShift()
      {
         // Logged in user does not have sufficient claims
         if (!ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(
            claim => claim.EqualsWithoutScope("urn:claim:unite/service", "AssignmentActivate")))
         {
            this.ShowActivateShiftAccessRightsErrorDialog();
            this.ActivatingWorkshift(false);
            return;
         }

         this.eventAggregator.GetEvent<IsBusyEvent>().Publish(true);

         this.IsWorkshiftActivator = true;

         UserAssignmentFacade.Instance.ActivateAssignments(this.SelectedWorkShift.Id,
                this.SelectedWorkShift.UserAssignmentsVersion)
             .ContinueWith(task =>
             {
                // Only exceptions that are not recognized as known get the generic error dialog.
                // Either way, the activator flag is cleared and the shift reloaded.
                if (task.IsFaulted)
                {
                   if (!UserAssignmentFacade.Instance.CheckForKnownExceptions(task.Exception.InnerException).IsKnown)
                   {
                      this.ShowActivateShiftErrorDialog();
                   }

                   // something went wrong during save so we need to reload
                   // the data (since we expect to have all assigments saved)
                   this.IsWorkshiftActivator = false;
                   this.OnSelectedWorkShiftChanged(this.SelectedWorkShift);
                }

                // Reached on success and on failure, so the command is re-enabled and the busy
                // indicator cleared on both.
                this.ActivatingWorkshift(false);
                this.eventAggregator.GetEvent<IsBusyEvent>().Publish(false);
             },
            TaskScheduler.FromCurrentSynchronizationContext());
      }

      /// <summary>
      /// Eventhandler for checking if organizations are updated, for current selected organization, to be able to set correct Unitname in PatientViewModel
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OrganizationsRefresh(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
      {
         if (this.selectedSite == null || this.selectedOrganization == null)
         {
            return;
         }

         if (e.Updated.Any(o => o.Id == this.selectedOrganization.Id))
         {
            this.unitGuiModel.UnitName = e.Updated.First(o => o.Id == this.selectedOrganization.Id).Name;
         }
      }

      /// <summary>
      /// Returns the handler subscribed in the constructor. Only locations the unit model already
      /// holds trigger a server fetch, and that fetch renames them.
      /// </summary>
      private Action<NotificationData> HandleLocationUpdated()
      {
         return data =>
         {
            var not = LocationNotification.Parse(data);
            var id = not.LocationId;

            if (this.unitGuiModel.HasLocation(id))
            {
               this.RefreshLocationFromServer(id);
            }
         };
      }

      /// <summary>
      /// Marks the selected shift as changed. The direct state write is then replaced by
      /// UpdateViewState, so an inactive shift still ends up NotActive.
      /// </summary>
      private void OnIntegrationsUpdated(NotificationData data)
      {
         if (this.SelectedWorkShift == null)
         {
            return;
         }

         this.SelectedWorkShift.IsChanged = true;
         this.ActivationState = WorkshiftActivationState.IsActiveChanged;
         this.UpdateViewState();
      }

      /// <summary>
      /// Finds the first row whose assigned or current user is the notified user, fetches that
      /// user, and projects the result onto the row's user object. Changes are measured before
      /// Project overwrites the old values. Only URL, image or initials changes are passed on to
      /// the unit model.
      /// </summary>
      private void OnUserUpdated(NotificationData data)
      {
         var not = UserNotification.Parse(data);
         var userId = not.UserId;

         var workShiftAssignmentToUpdate =
            this.workShiftAssignmentCollection.FirstOrDefault(
               item => item.User != null && item.User.Id == userId || 
                       item.CurrentUser != null && item.CurrentUser.Id == userId);

         if (workShiftAssignmentToUpdate != null)
         {
            UserFacade.Instance.GetUser(userId, this.selectedSite.ServerEndpoint).ContinueWith(task =>
               {
                  if (task.IsCompleted && !task.IsFaulted)
                  {
                     Dispatcher.BeginInvoke(() =>
                     {
                        var user = workShiftAssignmentToUpdate.User != null && workShiftAssignmentToUpdate.User.Id == userId ? workShiftAssignmentToUpdate.User : workShiftAssignmentToUpdate.CurrentUser;
                        var isUrlChanged = task.Result.Url != user.Url;
                        var isNewImage = task.Result.Image != null && task.Result.Image.Length > 0;
                        var existingImage = user.Image != null && user.Image.Length > 0;
                        // The image counts as modified when one side has bytes and the other does
                        // not, or when both have bytes that differ; old empty and new 10 bytes
                        // gives modified.
                        var isImageModified = (isNewImage != existingImage || isNewImage && !task.Result.Image.SequenceEqual(user.Image));
                        var isInitialsChanged = task.Result.Initials != user.Initials;

                        Ascom.Unite.Presentation.Facades.Converters.UserConverter.Project(task.Result, user);

                        // The device's user is updated as well when it is the same user, so both
                        // places show the fetched data.
                        if (user.Id == workShiftAssignmentToUpdate.DeviceAddress?.User.Id)
                        {
                           Ascom.Unite.Presentation.Facades.Converters.UserConverter.Project(task.Result, workShiftAssignmentToUpdate.DeviceAddress.User);
                        }

                        // Refreshing the view re-applies sorting after the projected names change.
                        this.workShiftAssignments.View.Refresh();

                        if (isUrlChanged || isImageModified || isInitialsChanged)
                        {
                           this.unitGuiModel.ProjectUserUpdates(task.Result.Id, task.Result.ImageUri, task.Result.Initials);
                        }
                     });
                  }
               });
         }
      }

      /// <summary>
      /// Handles a user logging in on a device, only when device-less assignments are allowed. The
      /// user's row gains the shared device address unless it already lists it, and the device's
      /// row gets the user as current user. Data missing from the rows is fetched from the server
      /// first.
      /// </summary>
      private async void OnUserDeviceConnected(NotificationData data)
      {
         if (!WorkShiftFix.AllowDeviceLessAssignments)
         {
            return;
         }

         if (!this.GetAffectedWorkShiftAssignments(data, out var not, out var userWorkShiftAssignmentToUpdate, out var deviceWorkShiftAssignmentToUpdate))
         {
            return;
         }

         var refresh = false;

         if (userWorkShiftAssignmentToUpdate != null && !userWorkShiftAssignmentToUpdate.User.SharedDeviceAddresses.NullAsEmpty().Any(da => da.Id == not.DeviceAddressId))
         {
            var user = userWorkShiftAssignmentToUpdate.User;

            // Reuses the device object from the device's row when there is one, and fetches it
            // from the server otherwise.
            var sharedDeviceAddress = deviceWorkShiftAssignmentToUpdate?.DeviceAddress ?? await SystemSetupFacade.Instance.GetDeviceAddress(not.DeviceAddressId, this.selectedSite);

            if (user.SharedDeviceAddresses == null)
            {
               user.SharedDeviceAddresses = new List<DeviceAddressModel>();
            }

            user.SharedDeviceAddresses.Add(sharedDeviceAddress);
            this.unitGuiModel.ProjectConnectedUser(user);
            refresh = true;
         }

         if (deviceWorkShiftAssignmentToUpdate != null && deviceWorkShiftAssignmentToUpdate.DeviceAddress.CurrentUser?.Id != not.UserId)
         {
            var user = userWorkShiftAssignmentToUpdate?.User ?? await UserFacade.Instance.GetUserIfExists(not.UserId, this.selectedSite.ServerEndpoint);

            var deviceAddress = deviceWorkShiftAssignmentToUpdate.DeviceAddress;
            deviceAddress.CurrentUser = user;
            this.unitGuiModel.ProjectConnectedDeviceAddress(deviceAddress);
            refresh = true;
         }

         if (refresh)
         {
            this.workShiftAssignments.View.Refresh();
         }
      }

      /// <summary>
      /// Parses the notification once and finds the first row for the user and the first row for
      /// the device. The copy in localNot exists because C# lambdas cannot capture out parameters.
      /// Returns false when neither row exists.
      /// </summary>
      private bool GetAffectedWorkShiftAssignments(NotificationData data, out UserDeviceConnectionNotification not, out WorkShiftAssignmentGuiModel userWorkShiftAssignmentToUpdate, out WorkShiftAssignmentGuiModel deviceWorkShiftAssignmentToUpdate)
      {
         var localNot = not = UserDeviceConnectionNotification.Parse(data);

         // Rows without an assigned user do not match the notified user.
         userWorkShiftAssignmentToUpdate =
            this.workShiftAssignmentCollection.FirstOrDefault(
               item => item.User?.Id == localNot.UserId);
         deviceWorkShiftAssignmentToUpdate =
            this.workShiftAssignmentCollection.FirstOrDefault(
               item => item.DeviceAddress?.Id == localNot.DeviceAddressId);

         return userWorkShiftAssignmentToUpdate != null || deviceWorkShiftAssignmentToUpdate != null;
      }

      /// <summary>
      /// The reverse of OnUserDeviceConnected: the device address is removed from the user's shared
      /// list, and the device's current user is cleared only if it is the notified user.
      /// </summary>
      private void OnUserDeviceDisconnected(NotificationData data)
      {
         if (!WorkShiftFix.AllowDeviceLessAssignments)
         {
            return;
         }

         if (!this.GetAffectedWorkShiftAssignments(data, out var not, out var userWorkShiftAssignmentToUpdate, out var deviceWorkShiftAssignmentToUpdate))
         {
            return;
         }

         var refresh = false;

         if (userWorkShiftAssignmentToUpdate != null && userWorkShiftAssignmentToUpdate.User.SharedDeviceAddresses.NullAsEmpty().Any(da => da.Id == not.DeviceAddressId))
         {
            var user = userWorkShiftAssignmentToUpdate.User;
            user.SharedDeviceAddresses.RemoveWhere(da => da.Id == not.DeviceAddressId);
            this.unitGuiModel.ProjectConnectedUser(user);
            refresh = true;
         }

         if (deviceWorkShiftAssignmentToUpdate != null && deviceWorkShiftAssignmentToUpdate.DeviceAddress.CurrentUser?.Id == not.UserId)
         {
            var deviceAddress = deviceWorkShiftAssignmentToUpdate.DeviceAddress;
            deviceAddress.CurrentUser = null;
            this.unitGuiModel.ProjectConnectedDeviceAddress(deviceAddress);
            refresh = true;
         }

         if (refresh)
         {
            this.workShiftAssignments.View.Refresh();
         }
      }

      /// <summary>
      /// On success, the location's name in the unit model is replaced on the dispatcher; a fault
      /// is ignored.
      /// </summary>
      private void RefreshLocationFromServer(int locationId)
      {
         SystemSetupFacade.Instance.GetLocation(locationId, this.selectedSite).ContinueWith(task =>
         {
            Dispatcher.BeginInvoke(() =>
            {
               if (!task.IsFaulted)
               {
                  this.unitGuiModel.UpdateLocationName(locationId, task.Result.Name);
               }
            });
         });
      }

      /// <summary>
      /// Shows the auto-activation message only for automatic-start areas. The server's answer on
      /// active shift jobs chooses Information (true) or Warning (false), and a faulted request
      /// keeps the previous feedback type. The change notifications are raised once the answer
      /// arrives.
      /// </summary>
      private void UpdateAutomaticShiftStart(AssignmentAreaModel assignmentArea)
      {
         var usesAutomaticShiftStart = assignmentArea != null && assignmentArea.UsesAutomaticShiftStart;
         this.ShowAutoActivateMessage = usesAutomaticShiftStart;

         if (usesAutomaticShiftStart)
         {
            UserAssignmentFacade.Instance.AssignmentAreaHasActiveShiftJobs(assignmentArea.Id)
               .ContinueWith(task =>
                  {
                     if (!task.IsFaulted)
                     {
                        AutoActivationFeedbackType = task.Result ? FeedbackType.Information : FeedbackType.Warning;
                     }

                     this.OnPropertyChanged(() => this.ShowAutoActivateMessage);
                     this.OnPropertyChanged(() => this.AutoActivationFeedbackType);
                     this.OnPropertyChanged(() => this.AutoActivationMessage);
                  },
                  TaskScheduler.FromCurrentSynchronizationContext());
         }
         else
         {
            this.OnPropertyChanged(() => this.ShowAutoActivateMessage);
            this.OnPropertyChanged(() => this.AutoActivationFeedbackType);
            this.OnPropertyChanged(() => this.AutoActivationMessage);
         }
      }

      /// <summary>
      /// Both job-added and job-deleted notifications arrive here. Only those for the currently
      /// loaded area refresh the auto-start message.
      /// </summary>
      private void OnShiftActivationStarted(NotificationData data)
      {
         var not = WorkshiftJobNotification.Parse(data);
         if (this.selectedAssignmentArea != null && this.selectedAssignmentArea.Id == not.AssignmentAreaId)
         {
            this.UpdateAutomaticShiftStart(this.selectedAssignmentArea);
         }
      }

      /// <summary>
      /// For the selected shift only, the failure text is formatted with the shift's name and
      /// start. Error then takes precedence in AutoActivationMessage until a later
      /// UpdateAutomaticShiftStart success replaces the feedback type.
      /// </summary>
      private void OnAutoActivationFailed(NotificationData data)
      {
         var not = WorkShiftNotification.Parse(data);
         if (this.SelectedWorkShift == null)
            return;

         if (not.WorkShiftId == this.SelectedWorkShift.Id)
         {
            this.autoActivationErrorMessage = string.Format(CultureInfo.CurrentUICulture,
                Resources.LocalizationResource.PatientAssignment_Feedback_AutoStartFailed,
                this.SelectedWorkShift.Name, this.SelectedWorkShift.Start);
            this.AutoActivationFeedbackType = FeedbackType.Error;
            this.OnPropertyChanged(() => this.AutoActivationFeedbackType);
            this.OnPropertyChanged(() => this.AutoActivationMessage);
         }
      }

      /// <summary>
      /// Takes the ids of bed and room event locations in the core model, which are the locations
      /// whose patient demographics are requested.
      /// </summary>
      private IEnumerable<int> GetPatientLocationsIds()
      {
         return this.currentCoreModel.Rooms
            .SelectMany(room => room.EventLocations)
            .Where(loc => loc.LocationKind == LocationKindModel.Bed || loc.LocationKind == LocationKindModel.Room)
            .Select(loc => loc.Location.Id)
            .ToList();
      }

      /// <summary>
      /// A cache refresh reloads demographics for every bed and room location shown, provided
      /// patient information is in use and there is at least one such location.
      /// </summary>
      private void OnPatientDemographicsRefreshed(NotificationData data)
      {
         if (!this.isPatientInformationInUse)
         {
            return;
         }

         var locationIds = this.GetPatientLocationsIds().ToList();

         if (this.unitGuiModel != null && locationIds.Any())
         {
            this.RefreshPatientDemographicsForLocations(locationIds);
         }
      }

      private void OnPatientDemographicsChanged(NotificationData data)
      {
         if (!this.isPatientInformationInUse)
         {
            return;
         }

         var not = PatientInformationNotification.Parse(data);
         var locationIds = this.GetPatientLocationsIds();
         // Narrows the notification's admitted location ids with WhereIn against this view's ids,
         // and requests demographics only when some remain.
         var filteredPatientDemographicsIds = not.AdmittedLocationIds.WhereIn(locationIds).ToList();
         if (this.unitGuiModel != null && filteredPatientDemographicsIds.Any())
         {
            this.RefreshPatientDemographicsForLocations(filteredPatientDemographicsIds);
         }
      }
      
      /// <summary>
      /// Handles only platform settings whose key starts with the loaded area's prefix. For area
      /// 42, a key "Area=42/AlertTypeDock" leaves "AlertTypeDock". The default id rebuilds the
      /// event types and applies the settings; the dock only re-applies the settings; the
      /// all-assignments key is ignored here.
      /// </summary>
      private void OnSettingsChanged(NotificationData data)
      {
         var not = SettingsNotification.Parse(data);

         // Only listen to Plattform settings
         if (not.ApplicationIdentifier == Constants.PlatformApplicationIdentifierGuid)
         {
            // Only listen to plattform settings for current selected Area
            if (this.selectedAssignmentArea != null)
            {
               var settingsKeyAreaInfo = "Area={0}/".Args(this.selectedAssignmentArea.Id);
               if (not.Key.StartsWith(settingsKeyAreaInfo))
               {
                  var key = not.Key.Substring(settingsKeyAreaInfo.Length);

                  // Eventtypes
                  var evts = currentCoreModel.GetDistinctEvents().Select(e => e.EventState).ToList();

                  switch (key)
                  {
                     case "DefaultOverrideEventId":
                        ShowInformationDialog(this.resourceManager, "PatientAssignment_DefaultEvent_Changed_Title", "PatientAssignment_DefaultEvent_Changed_Text", ModalDialogIconType.Exclamation);
                        // New settings are built from the current events, the notified default id
                        // and the previous two values, then the event type list is rebuilt before
                        // the settings are applied.
                        this.settings = new AssignSettingsModel(evts, not.IntValue, this.settings.UsesAllEventTypeAssignments, this.settings.AlertTypeListDock);
                        this.SetupEventTypes(this.currentCoreModel);
                        this.UpdateSettings();
                        break;
                     case "UsesAllEventTypeAssignments":
                        break;
                     case "AlertTypeDock":
                        var alertTypeListLocation = (Dock)Enum.Parse(typeof(Dock), not.StringValue, true);
                        this.settings = new AssignSettingsModel(evts, this.settings.DefaultOverrideEventId, this.settings.UsesAllEventTypeAssignments, alertTypeListLocation);
                        this.UpdateSettings();
                        break;
                     default:
                        return;
                  }
               }
            }
         }
      }

      private void OnSettingsDeleted(NotificationData data)
      {
      }

      /// <summary>
      /// Fetches demographics for the given locations. On success they are set on the beds through
      /// the dispatcher; on a fault a warning dialog is shown.
      /// </summary>
      private void RefreshPatientDemographicsForLocations(List<int> locationIds)
      {
         PatientInformationFacade.Instance.GetPatientDemographicsForAdmittedLocations(locationIds).ContinueWith(task =>
         {
            if (!task.IsFaulted)
            {
               Dispatcher.BeginInvoke(() =>
               {
                  this.unitGuiModel.SetPatientInformationForBeds(task.Result.ToList());
               });
            }
            else
            {
               ShowInformationDialog(this.resourceManager, "PatientAssignment_ADT_AccessError_Title",
                  "PatientAssignment_ADT_AccessError_Message",
                  ModalDialogIconType.Warning);
            }
         });
      }
   }
}
