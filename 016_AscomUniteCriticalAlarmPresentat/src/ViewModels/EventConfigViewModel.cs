/*
 * Drives the screen that lists and edits the events of the selected integration. It keeps a sorted
 * view of event GUI models, the selected event and a dirty flag, and exposes commands to create,
 * save, cancel and delete events. Integration selection arrives through the event aggregator and
 * recomputes the navigation URI and the editing flags. Create adds a local placeholder, and save
 * either adds that placeholder through a confirmed rebuild call or updates an existing event. Each
 * remote call goes through an AlarmManagementFacade task whose continuations run on the UI
 * synchronization context, publishing busy true before the call and false after it, and faults are
 * stored per key in ServiceFaultInfoHandler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Dispatcher = Ascom.Unite.Presentation.Facades.Dispatcher;
using Microsoft.Practices.ServiceLocation;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.Presentation.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
  /// <summary>
  /// MEF creates one shared instance, so the subscriptions and collections set up in the
  /// constructor belong to that single instance.
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class EventConfigViewModel : BindableBase, INotifyServiceFaultInfo
  {
    /// <summary>
    /// Supplies every dialog text and fault message used below, read from the LocalizationResource
    /// resources of this assembly.
    /// </summary>
    private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
    /// <summary>
    /// Composite format string; SetNavigateUris puts the host of the selected module's URI into
    /// {0}.
    /// </summary>
    private const string EventsAddress = "http://{0}/config/xgate_applet.php?appletid=task";
    private readonly IEventAggregator eventAggregator;
    private Uri eventsNavigateUri;
    private IntegrationUiModel selectedIntegration;
    /// <summary>
    /// Written by DetectIntegration from the kind of the selected integration.
    /// </summary>
    private bool isIntegrationThatAllowsEventEditing = false;
    private bool allowsEventCategoryEditing = false;
    private EventGuiModel selectedEvent;
    private bool enableAddOrEditEvent = false;
    /// <summary>
    /// Distinct kinds of the selected integration's assignable events, rebuilt through
    /// GetEventKinds after each successful add or delete.
    /// </summary>
    private readonly ObservableCollection<EventKindGuiModel> eventKinds = new ObservableCollection<EventKindGuiModel>();
    private bool isAddingEvent = false;
    private bool isOnSettings = true;
    private bool isDirty;
    private EventTriggersViewModel eventTriggersViewModel = new EventTriggersViewModel();
    /// <summary>
    /// Filled once, asynchronously, by the GetEventKinds call in the constructor.
    /// </summary>
    private readonly ObservableCollection<EventKindModel> allEventKinds = new ObservableCollection<EventKindModel>();
    /// <summary>
    /// Its Source is an ObservableCollection&lt;EventGuiModel&gt;, and the rest of the class casts
    /// back to that type whenever it adds, removes or searches events.
    /// </summary>
    private readonly CollectionViewSource events = new CollectionViewSource();
    private FeedbackType isDirtyFeedbackType;
    /// <summary>
    /// Key under which delete faults are stored and later cleared in the handler.
    /// </summary>
    private const string DeleteSvcFaultKey = "DeleteServiceFault";

    /// <summary>
    /// The constructor subscribes to integration events, builds the sorted event view and the
    /// commands, and starts loading all event kinds.
    /// </summary>
    [ImportingConstructor]
    public EventConfigViewModel(IntegrationsViewModel parentViewModel)
    {
      this.eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
      // The selected integration reaches this view model only through this event;
      // SelectedIntegrationChanged passes it to the property setter.
      this.eventAggregator.GetEvent<SelectedIntegrationEvent>().Subscribe(new Action<IntegrationUiModel>(this.SelectedIntegrationChanged));
      this.eventAggregator.GetEvent<IntegrationEventsLoadedEvent>().Subscribe(new Action(this.IntegrationEventsChanged));
      events.Source = new ObservableCollection<EventGuiModel>();
      // Sorting by Id descending puts the unsaved placeholder first: ids 5, 12 and int.MaxValue
      // show as int.MaxValue, 12, 5.
      events.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Descending));
      ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
      // Creating is blocked while the selected event is still being edited, so only one event can
      // be in edit at a time.
      CreateEventCommand = new DelegateCommand(CreateNewEvent, () => SelectedEvent == null || !SelectedEvent.IsEditing);
      EditInGatewayCommand = new DelegateCommand(EditInGateway, CanEditInGateway);
      SaveEventCommand = new DelegateCommand<EventGuiModel>(model =>
      {
        // IsAddingEvent, set by CreateNewEvent, decides whether Save sends a new event or updates
        // an existing one.
        if (IsAddingEvent)
          AddingEvent(model);
        else
          UpdateEvent(model);
      }, CanSave);
      CancelEventCommand = new DelegateCommand<EventGuiModel>(model =>
      {
        // A placeholder that was never added is removed locally, while an existing event is
        // reloaded from the server to drop the edits.
        if (IsAddingEvent)
          RemoveEvent(model);
        else
          CancelEvent(model);

        // Both keys are cleared on either path, so no stale add or update fault stays visible
        // after a cancel.
        ServiceFaultInfoHandler.RemoveFault("AddEventServiceFault");
        ServiceFaultInfoHandler.RemoveFault("UpdateEventServiceFault");
      }, (model) => IsDirty);
      // Delete is offered only for a named selected event that is not being edited. It asks for
      // confirmation, then calls the facade and updates the local lists after the call succeeds.
      DeleteEventCommand = new DelegateCommand<EventGuiModel>(model =>
      {
        CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Integrations.Confirmation.DeleteEvent.Title", "Integrations.Confirmation.DeleteEvent.Statement", "Integrations.Confirmation.DeleteEvent.Question",
      result =>
      {
        // A null result or No stops the delete before any remote call or busy notification.
        if (!result.HasValue || !result.Value)
          return;

        eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

        // The callback shows a dialog for each fault type it knows, and its bool result is passed
        // back to the facade.
        AlarmManagementFacade.Instance.DeleteEvent(model.Id, exception =>
          {
            if (exception is FaultException<UserAssignmentsExistForEventServiceFault> userAssignmentsExistForEventServiceFaultException)
            {
              // The number of user assignments from the fault detail becomes the format argument
              // of the warning text.
              object messageArgs = userAssignmentsExistForEventServiceFaultException.Detail.NumberOfUserAssignments;
              var message = string.Format(resourceManager.GetStringSafe("Integration.Event.Delete.Has.User.Assignments.Statement"), messageArgs);
              // message.ToString is passed as a method group, so the dialog receives a delegate
              // that returns the already formatted text.
              CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integration.Event.Delete.Has.User.Assignments.Title", message.ToString, ModalDialogIconType.Warning);
              return true;
            }

            if (exception is FaultException<IsMappedServiceFault>)
            {
              CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Mapping.Delete.Or.Modify.Mapped.Event.Error.Title", "Integrations.Mapping.Delete.Mapped.Event.Error.Statement", ModalDialogIconType.Warning);
              return true;
            }

            // For any other fault a generic warning naming the event is shown, and
            // ServiceFaultHelper decides both the stored fault and the returned result.
            CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Event.Configuration.Delete.Event.Error.Title", () => string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Integrations.Event.Configuration.Delete.Event.Error.Info"), model.Name), ModalDialogIconType.Warning);
            return ServiceFaultHelper.HandleEventManagerFault(DeleteSvcFaultKey, exception, ServiceFaultInfoHandler, resourceManager);
          }).ContinueWith(task =>
          {
            // Busy is cleared whatever the outcome, before any of the checks below.
            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);

            // A canceled task is not faulted, so it also clears the stored fault, but it then
            // stops at the next check.
            if (!task.IsFaulted)
              ServiceFaultInfoHandler.RemoveFault(DeleteSvcFaultKey);

            // Only a call that ran to completion changes the local lists.
            if (task.Status != TaskStatus.RanToCompletion)
              return;

            CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Event.Configuration.Delete.Event.Title", () => string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Integrations.Event.Configuration.Delete.Event.Info"), model.Name), ModalDialogIconType.Information);

            // First expects the deleted event to still be in the source collection.
            var eventGuiModel = ((ObservableCollection<EventGuiModel>)events.Source).First(x => x.Id.Equals(model.Id));
            ((ObservableCollection<EventGuiModel>)events.Source).Remove(eventGuiModel);

            // Removing the event from the integration and rebuilding EventKinds drops any kind
            // that no assignable event uses any more.
            var eventFromIntegration = SelectedIntegration.Events.FirstOrDefault(item => item.Id == model.Id);
            SelectedIntegration.Events.Remove(eventFromIntegration);
            EventKinds.Clear();
            EventKinds.AddRange(GetEventKinds(SelectedIntegration));
          }, TaskScheduler.FromCurrentSynchronizationContext());
      }, ConfirmationViewModel.DefaultButton.No);
      }, model => SelectedEvent?.Name != null && !SelectedEvent.IsEditing);
      // Runs once per instance, and the continuation adds the result on the UI context.
      AlarmManagementFacade.Instance.GetEventKinds().ContinueWith(task => AllEventKinds.AddRange(task.Result), TaskScheduler.FromCurrentSynchronizationContext());
      // Enabled only when an integration with a module is selected.
      NavigateToEventsCommand = new DelegateCommand(() =>
      {
      }, () => SelectedIntegration != null
               && SelectedIntegration.Module != null);
      // Whenever the view's current item changes, the selected event's static element values are
      // replaced by a copy sorted by element name.
      events.View.CurrentChanged += (sender, args) =>
      {
        if (SelectedEvent != null)
        {
          SelectedEvent.StaticEventElementValues = new ObservableCollection<StaticEventElementValueModel>(SelectedEvent.StaticEventElementValues.OrderBy(i => i.EventElement.Name));
        }
      };
    }

    /// <summary>
    /// Subscriptions are forwarded to ServiceFaultInfoHandler, so listeners see that handler's
    /// fault changes directly.
    /// </summary>
    public event EventHandler<NotifyServiceFaultEventArgs> FaultsChanged
    {
      add { ServiceFaultInfoHandler.FaultsChanged += value; }
      remove { ServiceFaultInfoHandler.FaultsChanged -= value; }
    }
    public DelegateCommand EditInGatewayCommand { get; private set; }
    public DelegateCommand<EventGuiModel> SaveEventCommand { get; private set; }
    public DelegateCommand<EventGuiModel> CancelEventCommand { get; private set; }
    public DelegateCommand NavigateToEventsCommand { get; private set; }
    public DelegateCommand<EventGuiModel> DeleteEventCommand { get; private set; }
    public DelegateCommand CreateEventCommand { get; private set; }
    public DelegateCommand LoadEditEventsAttribute { get; private set; }
    public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }
    /// <summary>
    /// True while a created event has not been added yet, recognised by the int.MaxValue Id that
    /// CreateNewEvent gives it.
    /// </summary>
    public bool EventsCreatedButNotAdded => ((ObservableCollection<EventGuiModel>)events.Source).Any(item => item.Id == int.MaxValue);

    public CollectionViewSource Events => events;

    public IntegrationUiModel SelectedIntegration
    {
      get { return selectedIntegration; }
      // The setter notifies, re-evaluates the two commands that depend on the integration, then
      // recomputes the navigation URI and the editing flags.
      set
      {
        selectedIntegration = value;

        OnPropertyChanged(() => SelectedIntegration);
        CreateEventCommand.RaiseCanExecuteChanged();
        NavigateToEventsCommand.RaiseCanExecuteChanged();

        SetNavigateUris();

        DetectIntegration();
      }
    }
    public ObservableCollection<EventKindGuiModel> EventKinds => eventKinds;
    public ObservableCollection<EventKindModel> AllEventKinds => allEventKinds;
    public Uri EventsNavigateUri
    {
      get { return eventsNavigateUri; }
      set
      {
        eventsNavigateUri = value;
        OnPropertyChanged(() => EventsNavigateUri);
      }
    }
    public EventGuiModel SelectedEvent
    {
      get { return selectedEvent; }
      set
      {
        // Null and the current event are ignored, so the selection can never be cleared through
        // this setter. A new event moves the PropertyChanged handler from the old event so that
        // edits to the old one no longer set IsDirty.
        if (value != null && selectedEvent != value)
        {
          if (selectedEvent != null)
          {
            selectedEvent.PropertyChanged -= SelectedEventPropertyChanged;
          }

          selectedEvent = value;
          selectedEvent.PropertyChanged += SelectedEventPropertyChanged;

          OnPropertyChanged(() => SelectedEvent);
          // Publishes this view model so that subscribers can read the new selection.
          eventAggregator.GetEvent<EventSelectionChangedEvent>().Publish(this);
        }
        // Runs even when the value was ignored, so it follows the event that is actually held.
        EnableAddOrEditEvent = selectedEvent != null;

        DeleteEventCommand.RaiseCanExecuteChanged();
      }
    }
    public bool EnableAddOrEditEvent
    {
      get { return enableAddOrEditEvent; }
      set
      {
        enableAddOrEditEvent = value;
        OnPropertyChanged(() => EnableAddOrEditEvent);
      }
    }
    public EventTriggersViewModel EventTriggersViewModel
    {
      get { return eventTriggersViewModel; }
      set
      {
        eventTriggersViewModel = value;
        OnPropertyChanged(() => EventTriggersViewModel);
      }
    }
    public bool IsAddingEvent
    {
      get { return isAddingEvent; }
      set
      {
        isAddingEvent = value;
        OnPropertyChanged(() => IsAddingEvent);
      }
    }
    public bool IsOnSettings
    {
      get { return isOnSettings; }
      set
      {
        isOnSettings = value;
        OnPropertyChanged(() => IsOnSettings);
      }
    }
    public bool IsDirty
    {
      get { return isDirty; }
      set
      {
        // Save, cancel, create and delete all depend on IsDirty or on editing state, so all four
        // commands re-evaluate here, and a dirty state shows as a warning.
        isDirty = value;
        OnPropertyChanged(() => IsDirty);

        DeleteEventCommand.RaiseCanExecuteChanged();
        CreateEventCommand.RaiseCanExecuteChanged();
        SaveEventCommand.RaiseCanExecuteChanged();
        CancelEventCommand.RaiseCanExecuteChanged();

        IsDirtyFeedbackType = IsDirty ? FeedbackType.Warning : FeedbackType.None;
      }
    }
    public FeedbackType IsDirtyFeedbackType
    {
      get { return isDirtyFeedbackType; }
      set
      {
        isDirtyFeedbackType = value;
        OnPropertyChanged(() => IsDirtyFeedbackType);
      }
    }

    /// <summary>
    /// Handler for SelectedIntegrationEvent, subscribed in the constructor.
    /// </summary>
    public void SelectedIntegrationChanged(IntegrationUiModel integrationKind)
    {
      SelectedIntegration = integrationKind;
    }
    public void IntegrationEventsChanged()
    {
      // Hooks StaticEventPropertyChanged to every static element value of every event in the view,
      // and each call adds one more subscription.
      foreach (EventGuiModel evenItem in events.View.SourceCollection)
      {
        foreach (StaticEventElementValueModel staticEventElement in evenItem.StaticEventElementValues)
        {
          staticEventElement.PropertyChanged += StaticEventPropertyChanged;
        }
      }
    }

    private bool CanSave(EventGuiModel eventGui)
    {
      return IsDirty;
    }
    /// <summary>
    /// The flags are set first so that Save and Cancel become available and IsAddingEvent sends
    /// Save down the add path.
    /// </summary>
    private void CreateNewEvent()
    {
      IsOnSettings = true;
      IsAddingEvent = true;
      IsDirty = true;
      EnableAddOrEditEvent = true;

      var staticEventElementValueModelCollection = new ObservableCollection<StaticEventElementValueModel>();
      // Copies the template's static element values through the converter and sorts them by
      // element name.
      staticEventElementValueModelCollection.AddRange(SelectedIntegration.Template.StaticEventElementValues
                                                                        .Select(x => StaticEventElementModelConverter.Converter(x))
                                                                        .OrderBy(x => x.EventElement.Name));

      // The placeholder gets AssignableLevels 3, visibility in patient assignment, IsEditing true
      // and the int.MaxValue Id, which the descending sort shows first.
      var newEvent = new EventGuiModel
      {
        Integration = SelectedIntegration,
        AssignableLevels = 3,
        VisibleInPatientAssignment = true,
        Id = int.MaxValue,
        IsEditing = true,
        StaticEventElementValues = staticEventElementValueModelCollection
      };

      ((ObservableCollection<EventGuiModel>)events.Source).Add(newEvent);
      // Set last, after the event is in the source collection, so the setter attaches its handler
      // and publishes the selection for an event the view already contains.
      SelectedEvent = newEvent;
    }
    /// <summary>
    /// Only the host part of the module URI is used, so its scheme, port and path are not kept in
    /// the result.
    /// </summary>
    private void SetNavigateUris()
    {
      // A missing integration, module or module URI clears the URI instead of formatting it.
      if (SelectedIntegration == null || SelectedIntegration.Module == null || SelectedIntegration.Module.Uri == null)
      {
        EventsNavigateUri = null;
        return;
      }

      var host = SelectedIntegration.Module.Uri.Host;

      EventsNavigateUri = new Uri(string.Format(CultureInfo.InvariantCulture, EventsAddress, host));
    }
    /// <summary>
    /// A null integration leaves both flags unchanged.
    /// </summary>
    private void DetectIntegration()
    {
      if (SelectedIntegration != null)
      {
        switch (SelectedIntegration.Kind)
        {
          // Only this kind turns on both event editing and category editing.
          case IntegrationKindModel.EHR:
            this.isIntegrationThatAllowsEventEditing = true;
            this.allowsEventCategoryEditing = true;
            break;

          case IntegrationKindModel.None:
          case IntegrationKindModel.Philips:
          case IntegrationKindModel.RaulandBorg:
          case IntegrationKindModel.GeMedical:
          case IntegrationKindModel.Mindray:
          case IntegrationKindModel.Spacelabs:
          case IntegrationKindModel.TeleCare:
          case IntegrationKindModel.NihonKohden:
          case IntegrationKindModel.TelligenceTelergy:
          case IntegrationKindModel.HillRom:
          case IntegrationKindModel.TeleCareConnect:
          case IntegrationKindModel.Telligence:
          case IntegrationKindModel.RTLS:
          case IntegrationKindModel.TeleCareIntegrated:
          case IntegrationKindModel.CustomConnect:
          case IntegrationKindModel.Tyco:
          case IntegrationKindModel.TycoIntegrated:
          case IntegrationKindModel.UMS:
          case IntegrationKindModel.XprezzNet:
          case IntegrationKindModel.InfinityGateway:
          case IntegrationKindModel.AssignAdapterIntegration:
          case IntegrationKindModel.CustomEventAPIIntegration:
          case IntegrationKindModel.EzCare:
            // These kinds turn event editing off and leave the category flag unchanged.
            this.isIntegrationThatAllowsEventEditing = false;
            break;

          default:
            // Any kind not listed throws out of the SelectedIntegration setter that called this
            // method.
            throw new NotSupportedException("No support for the supplied enum value.");
        }
      }
    }
    #region Edit in Gateway
    private bool CanEditInGateway()
    {
      //should be enabled allways
      return true;
    }

    /// <summary>
    /// Hands the address built from the selected integration's card model to Process.Start.
    /// </summary>
    private void EditInGateway()
    {
      Process.Start("http://" + SelectedIntegration.CardiomaxCardModel.Address + "/launchActionConfig.html");
    }
    #endregion Edit in Gateway

    /// <summary>
    /// Last handler in the add-event fault chain; it clears the invalid-state flag and reports the
    /// fault as handled.
    /// </summary>
    private bool HandleInvalidIntegrationStateFault(Exception exception)
    {
      if (exception is FaultException<InvalidIntegrationStateServiceFault>)
      {
        SetValidIntegrationState();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Does nothing without a selected integration, and writes the flag only when it is set.
    /// </summary>
    private void SetValidIntegrationState()
    {
      if (this.SelectedIntegration == null)
      {
        return;
      }

      if (this.SelectedIntegration.HasInvalidState)
      {
        this.SelectedIntegration.HasInvalidState = false;
      }
    }
    /// <summary>
    /// Keeps events with AssignableLevels above 0 and takes the first event per kind Id. Events A
    /// (kind 1, levels 3), B (kind 1, levels 2) and C (kind 2, levels 0) yield only kind 1. A null
    /// integration yields an empty sequence.
    /// </summary>
    private IEnumerable<EventKindGuiModel> GetEventKinds(IntegrationModel integrationModel)
    {
      if (integrationModel == null)
      {
        return Enumerable.Empty<EventKindGuiModel>();
      }

      return integrationModel.Events.Where(item => item.AssignableLevels > 0)
                            .GroupBy(item => item.Kind.Id).Select(group => group.First())
                            .Select(item => item.Kind)
                            .Select(item => EventKindGuiConverter.Convert(item));
    }
    /// <summary>
    /// Stores a module fault under the given key and returns true, or returns false so that the
    /// next handler in the chain runs.
    /// </summary>
    private bool HandleModuleServiceFault(string key, Exception exception)
    {
      if (exception is FaultException<ModuleCommunicationServiceFault>)
      {
        this.ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Error, resourceManager.GetStringSafe("IntegrationsViewModel_ModuleCommunicationServiceFault")));
        return true;
      }

      var fault = exception as FaultException<ModuleOperationServiceFault>;
      if (fault != null)
      {
        string serviceFaultMessage;
        // Status codes 101, 103 and 108 each pick their own message, any other code picks the
        // generic one, and the status is passed as the format argument.
        switch (fault.Detail.OperationStatus)
        {
          case 101:
            serviceFaultMessage = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_OtherConnected");
            break;

          case 103:
            serviceFaultMessage = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_InternalError");
            break;

          case 108:
            serviceFaultMessage = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_CapacityLimitReached");
            break;

          default:
            serviceFaultMessage = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_Generic");
            break;
        }

        this.ServiceFaultInfoHandler.AddFault(key,
            new ServiceFaultInfo(ServiceFaultKind.Error, string.Format(CultureInfo.CurrentUICulture, serviceFaultMessage, fault.Detail.OperationStatus)));
        return true;
      }

      return false;
    }

    /// <summary>
    /// Only the listed properties mark the form dirty and the event as editing. IsEditing is not in
    /// the list, so setting it here does not come back into this handler.
    /// </summary>
    private void SelectedEventPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "Name":
        case "Kind":
        case "Description":
        case "LogCategory":
        case "VisibleInPatientAssignment":
        case "AssignableLevels":
        case "Dispatchable":
        case "OperatorMode":
        case "AllowMapping":
        case "RunMessagingEscalation":
        case "ExternalClear":
        case "ShowInMapping":
        case "ShowInView":
          IsDirty = true;
          SelectedEvent.IsEditing = true;
          break;
      }
    }
    /// <summary>
    /// Drops the unsaved placeholder, resets the add state and moves the view to its first item,
    /// which after the descending sort has the highest Id.
    /// </summary>
    private void RemoveEvent(EventGuiModel model)
    {
      ((ObservableCollection<EventGuiModel>)events.Source).Remove(model);

      EnableAddOrEditEvent = false;
      IsAddingEvent = false;
      IsDirty = false;

      events.View.MoveCurrentToFirst();
    }
    private void UpdateEvent(EventGuiModel model)
    {
      // Collects the names of the other events whose type is exactly EventGuiModel, and only these
      // are used for the duplicate-name check.
      var eventNames = ((ObservableCollection<EventGuiModel>)events.Source)
          .Where(item => item.GetType() == typeof(EventGuiModel))
          .Where(item => item.Id != model.Id)
          .Select(item => item.Name);

      model.ValidateName(eventNames);

      // With validation errors the update stops before any busy notification or remote call.
      if (model.HasErrors)
      {
        return;
      }

      eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

      // The fault callback first handles a missing event by warning and queuing RemoveEvent
      // through the Dispatcher, then lets ServiceFaultHelper store the fault under the update key.
      AlarmManagementFacade.Instance.UpdateEvent(EventGuiConverter.Convert(model), exception =>
        {
          if (exception is FaultException<ItemNotFoundServiceFault> itemNotFoundException)
          {
            var message = string.Format(resourceManager.GetStringSafe("Integration.Event.Update.Not.Found.Not.Saved.Statement"), itemNotFoundException.Detail.Name);
            CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integration.Event.Update.Not.Found.Not.Saved.Title", message.ToString, ModalDialogIconType.Warning);
            Dispatcher.BeginInvoke(() => RemoveEvent(model));
          }
          return ServiceFaultHelper.HandleEventManagerFault("UpdateEventServiceFault", exception, ServiceFaultInfoHandler, resourceManager);
        }).ContinueWith(task =>
        {
          // Failures are checked in order: user assignments, where the first stored message is
          // shown; then mapping; then any fault except not-found, which gets the generic save
          // error because the callback has already warned about it.
          if(task.IsFaulted)
          {
            if (ServiceFaultHelper.HandlerUserAssignmentsFault("UserAssignmentsServiceFault", task.Exception?.InnerException, ServiceFaultInfoHandler, resourceManager))
            {
              var serviceFaults = ServiceFaultInfoHandler.GetFaults("UserAssignmentsServiceFault").ToList();
              CommonDialogHelpers.ShowErrorDialog(resourceManager, "Integration.Event.Change.Has.User.Assignments.Title", serviceFaults.First().LocalizedMessage);
              return;
            }
            if (task.Exception?.InnerException is FaultException<IsMappedServiceFault>)
            {
              CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Mapping.Delete.Or.Modify.Mapped.Event.Error.Title", "Integrations.Mapping.Modify.Mapped.Event.Error.Statement", ModalDialogIconType.Warning);
              return;
            }
            if (!(task.Exception?.InnerException is FaultException<ItemNotFoundServiceFault>))
            {
              CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Event.Configuration.Save.Error.Title", "Integrations.Event.Configuration.Save.Error.Info", ModalDialogIconType.Warning);
            }
            return;
          }

          // On success stale faults are cleared and the server's result is copied into the listed
          // event with the same Id.
          ServiceFaultInfoHandler.RemoveFault("UpdateEventServiceFault");
          ServiceFaultInfoHandler.RemoveFault("UserAssignmentsServiceFault");

          var eventItem = ((ObservableCollection<EventGuiModel>)events.Source).FirstOrDefault(x => x.Id.Equals(task.Result.Id));

          if (eventItem != null)
            EventGuiConverter.Populate(eventItem, task.Result);

          // Hooks the static element values of the selected event so that later value edits set
          // IsDirty again.
          foreach (StaticEventElementValueModel staticEventElementValueModel in SelectedEvent.StaticEventElementValues)
          {
            staticEventElementValueModel.PropertyChanged += StaticEventPropertyChanged;
          }

          CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Event.Configuration.Saved.Title", "Integrations.Event.Configuration.Saved.Info", ModalDialogIconType.Information);
        }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(completed =>
        {
          // Runs after either branch of the previous continuation. Edit state and IsDirty are
          // reset only when no fault is stored, so a save that stored a fault keeps the form open
          // for another try.
          eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);

          if (!ServiceFaultInfoHandler.HasFaults)
          {
            model.IsEditing = false;
            model.IsEditingThatAllowsEventEditing = false;
            model.AllowsEventCategoryEditing = false;

            IsDirty = false;
          }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }
    /// <summary>
    /// Uses the model's full Validate rather than only the name check used for updates.
    /// </summary>
    private void AddingEvent(EventGuiModel model)
    {
      var eventNames = ((ObservableCollection<EventGuiModel>)events.Source)
          .Where(item => item.GetType() == typeof(EventGuiModel))
          .Where(item => item.Id != model.Id)
          .Select(item => item.Name);

      model.Validate(eventNames);

      if (model.HasErrors)
      {
        return;
      }

      CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Integrations.Confirmation.AddEvent.Title", "Integrations.Confirmation.AddEvent.Statement", "Integrations.Confirmation.AddEvent.Question",
      result =>
      {
        // Answering No, or closing the dialog, discards the placeholder completely rather than
        // leaving it in edit.
        if (!result.HasValue || !result.Value)
        {
          this.RemoveEvent(model);
          return;
        }

        eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

        // The fault handlers are joined with ||, so the first one that returns true stops the
        // chain.
        AlarmManagementFacade.Instance.RebuildIntegrationByAddEvent(EventGuiConverter.Convert(model), exception =>
            HandleModuleServiceFault("AddEventServiceFault", exception)
            || ServiceFaultHelper.HandleEventManagerFault("AddEventServiceFault", exception, ServiceFaultInfoHandler, resourceManager)
            || HandleInvalidIntegrationStateFault(exception)).ContinueWith(task =>
            {
              eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);

              if (!task.IsFaulted)
                ServiceFaultInfoHandler.RemoveFault("AddEventServiceFault");

              // On failure the placeholder stays and IsAddingEvent stays true, so the user can
              // save again or cancel.
              if (task.Status != TaskStatus.RanToCompletion)
              {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Event.Configuration.Add.Event.Error.Title", () => string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Integrations.Event.Configuration.Add.Event.Error.Info"), model.Name), ModalDialogIconType.Warning);
                return;
              }

              // The placeholder is replaced by the converted server result, which has the real Id,
              // and that result is selected, hooked and made the current item.
              SetValidIntegrationState();

              ((ObservableCollection<EventGuiModel>)events.Source).Remove(model);
              EventGuiModel eventGuiModel = EventGuiConverter.Convert(task.Result);
              ((ObservableCollection<EventGuiModel>)events.Source).Add(eventGuiModel);
              SelectedEvent = eventGuiModel;

              foreach (StaticEventElementValueModel staticEventElementValueModel in SelectedEvent.StaticEventElementValues)
              {
                staticEventElementValueModel.PropertyChanged += StaticEventPropertyChanged;
              }
              events.View.MoveCurrentTo(eventGuiModel);

              // The integration's own event list and the derived kinds are updated so that they
              // match the new event.
              SelectedIntegration.Events.Add(task.Result);

              EventKinds.Clear();
              EventKinds.AddRange(GetEventKinds(SelectedIntegration));

              IsAddingEvent = false;
              IsDirty = false;
              // IsEditing is not among the properties that SelectedEventPropertyChanged reacts to,
              // so this does not set IsDirty again.
              SelectedEvent.IsEditing = false;

              CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Event.Configuration.Add.Event.Title", () => string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Integrations.Event.Configuration.Add.Event.Info"), model.Name), ModalDialogIconType.Information);
            }, TaskScheduler.FromCurrentSynchronizationContext());
      }, ConfirmationViewModel.DefaultButton.No);
    }
    /// <summary>
    /// Only StaticValue changes count as an edit; other element properties are ignored.
    /// </summary>
    private void StaticEventPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      if (args.PropertyName == nameof(StaticEventElementValueModel.StaticValue))
      {
        IsDirty = true;
      }
    }
    /// <summary>
    /// Reloads the event from the server and projects it onto the existing model, reverting the
    /// edits in place.
    /// </summary>
    private void CancelEvent(EventGuiModel model)
    {
      this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);
      IsAddingEvent = false;

      AlarmManagementFacade.Instance.GetEvent(model.Id).ContinueWith(task =>
          EventGuiConverter.Project(EventGuiConverter.Convert(task.Result), model), TaskScheduler.FromCurrentSynchronizationContext())
      .ContinueWith(completed =>
      {
        // This continuation has no condition, so busy, edit state, faults and IsDirty are reset
        // even when the reload failed.
        this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
        model.IsEditing = false;
        model.IsEditingThatAllowsEventEditing = false;
        model.AllowsEventCategoryEditing = false;

        // Assigns the field directly, so no handler is attached again and no selection event is
        // published.
        selectedEvent = model;

        if (SelectedEvent != null)
        {
          // Re-sorts the static element values by element name, hooks each one for dirty tracking
          // and refreshes the trigger assignments for this event.
          SelectedEvent.StaticEventElementValues = new ObservableCollection<StaticEventElementValueModel>(SelectedEvent.StaticEventElementValues.OrderBy(i => i.EventElement.Name));
          SelectedEvent.IsEditing = false;
          foreach (StaticEventElementValueModel staticEventElementValueModel in SelectedEvent.StaticEventElementValues)
          {
            staticEventElementValueModel.PropertyChanged += StaticEventPropertyChanged;
          }

          this.eventTriggersViewModel?.RefreshEventAssignments(model.Id);
        }
        this.ServiceFaultInfoHandler.RemoveFault("UpdateEventServiceFault");
        this.ServiceFaultInfoHandler.RemoveFault("UserAssignmentsServiceFault");
        IsDirty = false;
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }
  }
}
