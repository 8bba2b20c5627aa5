/*
 * Adds modules to the selected site, loads infrastructure cards, and keeps a single selection
 * across modules, Active Directory entries, cards and card plugins. OnAddModule checks Host, sends
 * the new module through the facade, and on success posts the converted module into Modules on the
 * Dispatcher, synchronizes some module kinds and updates roles; a last continuation always clears
 * the busy state. GetInfrastructureCards empties the shared card collection and starts two
 * independent loads that each append their results on the captured UI context. Each selection
 * setter clears the other kinds of selection and raises change notifications for the derived
 * display properties.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel.Composition;
  using System.Linq;
  using System.ServiceModel;
  using System.Threading.Tasks;
  using System.Windows.Data;

  using Ascom.Unite.Presentation.Events;
  using Ascom.Unite.Presentation.Extensions;
  using Ascom.Unite.Presentation.Facades;
  using Ascom.Unite.Presentation.Facades.Extensions;
  using Ascom.Unite.Presentation.Facades.Models;
  using Ascom.Unite.Presentation.Facades.ViewModels;
  using Ascom.Unite.Presentation.Interfaces;
  using Ascom.Unite.Presentation.ServiceFaults;
  using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
  using Ascom.Unite.Presentation.SystemSetup.Helpers;
  using Ascom.Unite.Presentation.SystemSetup.Models;
  using Ascom.Unite.Presentation.SystemSetup.NewModels;
  using Ascom.Unite.Presentation.SystemSetup.Properties;
  using Ascom.Unite.Presentation.SystemSetup.Utils;
  using Ascom.Unite.Presentation.Utils;
  using Ascom.Unite.Presentation.ViewModels;
  using Ascom.Unite.Services.DataContracts.ServiceFaults;
  using Ascom.Unite.UtilityLibrary.Helpers;

  using AutoMapper;

  using Events;

  using Helpers;

  using Microsoft.Win32;

  using Prism.Commands;
  using Prism.Events;
  using Prism.Mvvm;
  using Prism.Regions;

  using Services;

  using Utils;

  using ViewModels;

  using CardiomaxCardConverter = Converters.CardiomaxCardConverter;
  using CardModel = Models.CardModel;
  using IpsCardConverter = Converters.IpsCardConverter;
  using ModuleConverter = Converters.ModuleConverter;
  using ModuleModel = Facades.Models.ModuleModel;

  public partial class InfrastructureViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
  {
    #region Methods

    /// <summary>
    /// Keeps the platform server module's URI host matched to the selected site's server endpoint
    /// host. Returns without action when Modules has no module of that kind.
    /// </summary>
    private void SetUnitePlatformServerUriIfNecessary()
    {
      var platformServer = Modules.FirstOrDefault(m => m.Kind == ModuleKind.UnitePlatformServer);
      if (platformServer == null)
      {
        return;
      }

      // The host comparison ignores case, so "Server01" and "server01" count as equal and no
      // update is sent.
      if (!platformServer.Uri.Host.Equals(selectedSite.ServerEndpoint.Host,
        StringComparison.InvariantCultureIgnoreCase))
      {
        // The URI is rebuilt from the server endpoint, then pushed through the facade with
        // AddUnitePlatformServerErrorHandler as the error callback.
        platformServer.Uri = GetModuleUriFromServerEndpoint();
        SystemSetupFacade.Instance.UpdateModule(platformServer, AddUnitePlatformServerErrorHandler);
      }
    }

    /// <summary>
    /// Chooses the dialog text by whether the facade recognises the exception. Known errors get the
    /// facade's statement appended after two line breaks; unknown errors only ask for a restart.
    /// Returns true in every case after the dialog is shown.
    /// </summary>
    private bool AddUnitePlatformServerErrorHandler(Exception exception)
    {
      var exceptionInformation = SystemSetupFacade.Instance.CheckForKnownExceptions(exception);

      var errorText =
        (exceptionInformation.IsKnown ? "The following " : "An unexpected ") +
        " error was reported while trying to add Unite Platform Server. " +
        (exceptionInformation.IsKnown
          ? $"Try to fix and then restart this program.{Environment.NewLine}{Environment.NewLine}{SystemSetupFacade.Instance.GetFacadeExceptionStatement(exceptionInformation)}"
          : "Please restart this program");

      CommonDialogHelpers.ShowInformationDialog(() => "Error", () => errorText.ToString(), ModalDialogIconType.Error);
      return true;
    }

    /// <summary>
    /// Runs only when result is true; false and null both do nothing. The busy state is keyed by
    /// this method's name and must be cleared on every exit path.
    /// </summary>
    private void OnAddModule(bool? result)
    {
      if (result ?? false)
      {
        BusyWaiter.SetBusyState(nameof(OnAddModule), true);

        if (!UriHelper.ValidateHttpsUri(Host))
        {
          // The busy state is cleared here because returning early means the task continuations
          // below, which normally clear it, never run.
          BusyWaiter.SetBusyState(nameof(OnAddModule), false);
          var notificationMessage = resourceManager.GetStringSafe("ModulesViewModel_AddModule_WrongFormatUri");

          ServiceFaultInfoHandler.AddFault("ModuleServiceFault",
            new ServiceFaultInfo(ServiceFaultKind.Error, notificationMessage));
          return;
        }

        // The URI comes from HttpsUriBuilder applied to the already validated Host, and the module
        // is tied to the currently selected site.
        var module = new ModuleModel
        {
          Uri = UriHelper.HttpsUriBuilder(Host),
          UserName = UserNameModule,
          Password = PasswordModule,
          Site = selectedSite,
        };

        // The error callback turns two specific fault types into localized messages under the
        // "ModuleServiceFault" key and returns true for them. Any other exception is passed to
        // HandleModuleServiceFault with the same key.
        SystemSetupFacade.Instance.AddModule(module,
          exception =>
          {
            if (exception is FaultException<OtherUserApiModuleExistOnSiteServiceFault>)
            {
              var notificationMessage =
                resourceManager.GetStringSafe(
                  "ModulesViewModel_AddModule_OtherUserManagementModuleExistOnSiteServiceFault_" +
                  "OtherUserManagementModuleExistOnSiteStatement");
              ServiceFaultInfoHandler.AddFault("ModuleServiceFault",
                new ServiceFaultInfo(ServiceFaultKind.Error, notificationMessage));
              return true;
            }

            if (exception is FaultException<ModuleExistsServiceFault>)
            {
              var notificationMessage =
                resourceManager.GetStringSafe("ModulesViewModel_AddModule_ModuleWithSameKeyExists");
              ServiceFaultInfoHandler.AddFault("ModuleServiceFault",
                new ServiceFaultInfo(ServiceFaultKind.Error, notificationMessage));
              return true;
            }

            return HandleModuleServiceFault("ModuleServiceFault", exception);
          })
          .ContinueWith(task =>
          {
            // No scheduler is given to this continuation, so all changes to Modules and the view
            // are posted to the Dispatcher. Nothing happens here when the add task faulted.
            if (!task.IsFaulted)
            {
              ServiceFaultInfoHandler.RemoveFault("ModuleServiceFault");
              // AddModuleSucceeded is raised before the posted Dispatcher action runs, so handlers
              // can run before the new module appears in Modules.
              AddModuleSucceeded?.Invoke(this, EventArgs.Empty);

              Dispatcher.BeginInvoke(new Action(() =>
              {
                // The converted module is added, then prefix checks are rerun over the whole
                // collection because one new module can change which others need a prefix.
                ModuleUiModel newModule = ModuleConverter.ConvertUi(task.Result);

                Modules.Add(newModule);
                CheckModulesAndIndicateWichAreMissingPrefix(Modules);

                // Scroll to our new module and raise new index change events.
                modulesViewSource.View.MoveCurrentTo(newModule);
                // Inserting an item shifts positions, so index change notifications are raised for
                // every item and not just the new one.
                modulesViewSource.RaiseIndexPropertyChangedForAllItems();
                OnPropertyChanged(() => ShowModuleInformation);
                OnPropertyChanged(() => ShowRefreshButton);
              }));

              // Synchronize the newly added module if it's one of the modules which are allowed users to be synchronized to, specified in sync. users requirements.
              if (task.Result != null)
              {
                // Only Api, DeviceManager and ActivityLogger modules are synchronized.
                // SynchronizeModule gets its own ConvertUi instance, separate from the one added
                // to Modules.
                if (task.Result.Kind == ModuleKind.Api ||
                  task.Result.Kind == ModuleKind.DeviceManager ||
                  task.Result.Kind == ModuleKind.ActivityLogger)
                {
                  SynchronizeModule(ModuleConverter.ConvertUi(task.Result));
                }
              }

              // Called on the continuation's thread right after the Dispatcher post is queued, so
              // it can run before the new module has been added to Modules.
              UpdateModuleRolesBySite();
            }
          })
          .ContinueWith(completed =>
          {
            // This continuation runs whether or not the one before it faulted, so the busy state
            // is always cleared, on the Dispatcher.
            Dispatcher.BeginInvoke(new Action(() => { BusyWaiter.SetBusyState(nameof(OnAddModule), false); }));
          });
      }
    }

    /// <summary>
    /// Calls RefreshAll on each plugin in InfrastructureItemsPlugins, one after another.
    /// </summary>
    private void RefreshInfrastructureCardPlugins()
    {
      foreach (var item in InfrastructureItemsPlugins)
      {
        item.RefreshAll();
      }
    }

    /// <summary>
    /// The collection is cleared first, then both loads start without waiting for each other. Card
    /// order therefore depends on which load finishes first.
    /// </summary>
    private void GetInfrastructureCards()
    {
      infrastructureCards.Clear();
      GetEventManagers();
      GetImagePresentationServers();
    }

    private void GetEventManagers()
    {
      // The busy flag is cleared as soon as the continuation starts, before the fault check, so a
      // failed load also ends the busy state. A faulted load adds no cards and shows nothing.
      BusyWaiter.SetBusyState(nameof(GetEventManagers), true);

      AlarmManagementFacade.Instance.GetEventManagers()
        .ContinueWith(task =>
        {
          BusyWaiter.SetBusyState(nameof(GetEventManagers), false);

          if (task.IsFaulted)
          {
            return;
          }

          // Keeps only event managers whose Version starts with "7" or "v7"; for example "7.2" and
          // "v7.0" are kept, while "8.0" and "6.5" are dropped.
          var cardiomaxCards =
            task.Result.Where(a => a.Version.StartsWith("7") || a.Version.StartsWith("v7"));

          infrastructureCards.AddRange(cardiomaxCards.Select(item => CardiomaxCardConverter.Convert(item)));
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void GetImagePresentationServers()
    {
      BusyWaiter.SetBusyState(nameof(GetImagePresentationServers), true);

      AlarmManagementFacade.Instance.GetImagePresentationServers()
        .ContinueWith(task =>
        {
          // Same pattern as GetEventManagers: busy cleared first, faults dropped silently.
          BusyWaiter.SetBusyState(nameof(GetImagePresentationServers), false);

          if (task.IsFaulted)
          {
            return;
          }

          // Every image presentation server returned becomes a card, with no version filter.
          infrastructureCards.AddRange(task.Result.Select(item => IpsCardConverter.ConvertToCard(item)));
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// URI editing needs an Active module whose kind is neither UniteApiClient nor Api; with no
    /// selection the result is false.
    /// </summary>
    private bool CanExecuteEditUri()
    {
      return SelectedModule != null && SelectedModule.State == ModuleStateKind.Active &&
        SelectedModule.Kind != ModuleKind.UniteApiClient && SelectedModule.Kind != ModuleKind.Api;
    }

    #endregion

    #region Events

    public event EventHandler<EventArgs> SelectedModuleChanged;

    /// <summary>
    /// Raised only after an add whose task did not fault.
    /// </summary>
    public event EventHandler<EventArgs> AddModuleSucceeded;

    #endregion

    #region Properties

    /// <summary>
    /// Exposes the collection that GetInfrastructureCards clears and fills. The setter assigns the
    /// field without raising a change notification.
    /// </summary>
    public ObservableCollection<CardModel> InfrastructureCards
    {
      get => infrastructureCards;
      set => infrastructureCards = value;
    }

    /// <summary>
    /// Faults from adding modules are registered and removed under the "ModuleServiceFault" key.
    /// </summary>
    public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

    #region Commands

    public DelegateCommand AddCommand { get; private set; }
    public DelegateCommand CancelAddCommand { get; private set; }
    public DelegateCommand SiteChangedCommand { get; private set; }
    public DelegateCommand FileCommand { get; private set; }
    public DelegateCommand RefreshCommand { get; private set; }
    public DelegateCommand RefreshSingleCommand { get; private set; }
    public DelegateCommand DeleteModuleConfirmation { get; private set; }
    public DelegateCommand SynchronizeCommand { get; private set; }
    public DelegateCommand FaultModuleCommand { get; private set; }
    public DelegateCommand AddModuleKeyCommand { get; private set; }
    public DelegateCommand<CategoryCompositePartNewModel> CategoryDeleteCompositePartCommand { get; private set; }
    public DelegateCommand<CategoryWithInUseIndicationNewModel> CategoryEditCommand { get; private set; }
    public DelegateCommand<CategoryWithInUseIndicationNewModel> CategorySaveCommand { get; private set; }
    public DelegateCommand<CategoryWithInUseIndicationNewModel> CategoryCancelEditCommand { get; private set; }
    public DelegateCommand<CategoryWithInUseIndicationNewModel> CategoryDeleteCommand { get; private set; }
    public DelegateCommand CategoryAddCompositeCommand { get; private set; }
    public DelegateCommand CategorySaveAllEditingCommand { get; private set; }
    public DelegateCommand ModuleEnableEditUriCommand { get; private set; }
    public DelegateCommand ModuleCancelEditUriCommand { get; private set; }
    public DelegateCommand ModuleUpdateUriCommand { get; private set; }
    public DelegateCommand ModuleEnableEditPrefixCommand { get; private set; }
    public DelegateCommand ModuleCancelEditPrefixCommand { get; private set; }
    public DelegateCommand ModuleUpdatePrefixCommand { get; private set; }
    public DelegateCommand ModuleEnableEditOperatingModeCommand { get; private set; }
    public DelegateCommand ModuleCancelEditOperatingModeCommand { get; private set; }
    public DelegateCommand ModuleUpdateOperatingModeCommand { get; private set; }
    public DelegateCommand ModuleEnableEditForwardingAddressCommand { get; private set; }
    public DelegateCommand ModuleCancelEditForwardingAddressCommand { get; private set; }
    public DelegateCommand ModuleUpdateForwardingAddressCommand { get; private set; }
    #endregion

    public int SelectedTabIndex
    {
      get => selectedTabIndex;
      // SetProperty raises a notification only when the value actually changes; most other setters
      // here notify on every assignment.
      set => SetProperty(ref selectedTabIndex, value);
    }

    public bool IsSummaryExpanded
    {
      get => isSummaryExpanded;
      set
      {
        isSummaryExpanded = value;
        OnPropertyChanged(() => IsSummaryExpanded);
      }
    }

    public string BusyMessage
    {
      get => busyMessage;
      set
      {
        busyMessage = value;
        OnPropertyChanged(() => BusyMessage);
      }
    }

    public bool IsActiveDirectory
    {
      get => isActiveDirectory;
      set
      {
        isActiveDirectory = value;
        OnPropertyChanged(() => IsActiveDirectory);
      }
    }

    public string Host
    {
      get => host;
      set
      {
        host = value;
        OnPropertyChanged(() => Host);
        // Changing Host makes AddCommand re-evaluate whether it can execute.
        AddCommand.RaiseCanExecuteChanged();
      }
    }

    public string PasswordModule
    {
      get => passwordModule;
      set
      {
        passwordModule = value;
        OnPropertyChanged(() => PasswordModule);
      }
    }

    public string FileName
    {
      get => fileName;
      set
      {
        fileName = value;
        OnPropertyChanged(() => FileName);
      }
    }

    public CardModel SelectedCard
    {
      get => selectedCard;

      set
      {
        // Picking a card clears the module selection if there is one, otherwise the Active
        // Directory selection. Passing null to MoveCurrentTo removes the current item from that
        // view. The notifications below are raised even when the value is null.
        selectedCard = value;
        OnPropertyChanged(() => SelectedCard);

        if (value != null)
        {
          if (SelectedModule != null)
          {
            SelectedModule = null;

            modulesViewSource.View.MoveCurrentTo(SelectedModule);
          }
          else if (SelectedActiveDirectory != null)
          {
            SelectedActiveDirectory = null;

            activeDirectoriesViewSource.View.MoveCurrentTo(SelectedActiveDirectory);
          }
        }

        OnPropertyChanged(() => ShowActiveDirectorySummary);
        OnPropertyChanged(() => SelectedModuleImage);
        OnPropertyChanged(() => ShowModuleSummary);
        OnPropertyChanged(() => ShowCardSummary);
        OnPropertyChanged(() => SelectedActiveDirectory);
        OnPropertyChanged(() => SelectedCard);
        OnPropertyChanged(() => ShowModuleInformation);
        OnPropertyChanged(() => SelectedCardName);
      }
    }

    public InfrastructureItemViewModel SelectedCardPlugin
    {
      get => selectedCardPlugin;
      set
      {
        // A non-null plugin clears both the module and the Active Directory selections and their
        // view positions. The plugin then navigates through the region manager, and
        // InfrastructureItemSelectedEvent is published. SelectedCard is left as it is.
        selectedCardPlugin = value;
        OnPropertyChanged(() => SelectedCardPlugin);
        if (value != null)
        {
          SelectedModule = null;
          modulesViewSource.View.MoveCurrentTo(SelectedModule);
          SelectedActiveDirectory = null;
          activeDirectoriesViewSource.View.MoveCurrentTo(SelectedActiveDirectory);

          SelectedCardPlugin.Navigate(regionManager);
          eventAggregator.GetEvent<InfrastructureItemSelectedEvent>().Publish(SelectedCardPlugin);
        }
      }
    }

    public ModuleUiModel SelectedModule
    {
      get => selectedModule;

      set
      {
        // The handler is moved from the old module to the new one, so OnModuleChanged only
        // receives changes from the module that is currently selected.
        if (selectedModule != null)
        {
          selectedModule.PropertyChanged -= OnModuleChanged;
        }

        selectedModule = value;

        if (selectedModule != null)
        {
          selectedModule.PropertyChanged += OnModuleChanged;

          // A non-null module clears the card, the plugin and any selected Active Directory.
          // Setting null clears nothing else.
          SelectedCard = null;
          SelectedCardPlugin = null;

          if (SelectedActiveDirectory != null)
          {
            SelectedActiveDirectory = null;

            activeDirectoriesViewSource.View.MoveCurrentTo(SelectedActiveDirectory);
          }
        }

        UpdateModuleNameIfChanged();
        // ModuleSelectedEvent is published for every assignment, null included, so subscribers
        // also learn when the selection is cleared.
        eventAggregator.GetEvent<ModuleSelectedEvent>().Publish(value);
        OnPropertyChanged(() => SelectedModule);
        OnPropertyChanged(() => SelectedModuleImage);
        OnPropertyChanged(() => ShowModuleInformation);
        OnPropertyChanged(() => Categories);
        OnPropertyChanged(() => ShowModuleSummary);
        OnSelectedModuleChanged();
        SynchronizeCommand.RaiseCanExecuteChanged();
        DeleteModuleConfirmation.RaiseCanExecuteChanged();
        FaultModuleCommand.RaiseCanExecuteChanged();
        RefreshSingleCommand.RaiseCanExecuteChanged();

        // The externally changed flags are reset on each selection change, so they only ever
        // describe the module that is currently selected.
        ActivityLoggerChangedExternally = false;
        FaultHandlerChangedExternally = false;
        MessageGroupModuleChangedExternally = false;
        DeviceManagerModuleChangedExternally = false;
        OnPropertyChanged(() => IsActivityLogger);
        OnPropertyChanged(() => IsFaultHandler);
        OnPropertyChanged(() => IsGroupModule);
        OnPropertyChanged(() => IsDeviceManagerModule);
        OnPropertyChanged(() => ShowFaultHandlerModuleRole);
        OnPropertyChanged(() => ShowMessageGroupModuleRole);
        OnPropertyChanged(() => ShowActivityLoggerModuleRole);
        OnPropertyChanged(() => SelectedCardName);

        ModuleEnableEditUriCommand.RaiseCanExecuteChanged();
        OnPropertyChanged(() => SelectedModuleCapability);
        OnPropertyChanged(() => SelectedModule.ShouldHavePrefixBecauseOtherModulesHavePrefix);
        OnPropertyChanged(() => ModuleOrActiveDirectorySelected);
        OnPropertyChanged(nameof(SelectedModuleIsPlatformServer));
        OnPropertyChanged(() => ShowDeviceManagerModuleRole);
      }
    }

    public ActiveDirectoryModel SelectedActiveDirectory
    {
      get => selectedActiveDirectory;
      set
      {
        // Only change the selection if we've actually selected a different active directory module model.
        // If we have already selected an object, but the new object has the same ID and it's not been not
        // edited, ignore the event.
        if ((selectedActiveDirectory == null && value == null) ||
          (selectedActiveDirectory != null && value != null && selectedActiveDirectory.Id == value.Id &&
          !value.IsDirty))
        {
          return;
        }

        if (selectedActiveDirectory != null)
        {
          selectedActiveDirectory.PropertyChanged -= OnAdChanged;
        }

        selectedActiveDirectory = value;

        // A non-null selection clears the module, the card and the plugin, and subscribes
        // OnAdChanged to the new entry.
        if (selectedActiveDirectory != null && value != null)
        {
          if (SelectedModule != null)
          {
            SelectedModule = null;

            modulesViewSource.View.MoveCurrentTo(SelectedModule);
          }

          SelectedCard = null;
          SelectedCardPlugin = null;
          selectedActiveDirectory.PropertyChanged += OnAdChanged;
        }

        OnPropertyChanged(() => ModuleOrActiveDirectorySelected);
        // ActiveDirectorySelectedEvent is published for every assignment that passes the guard,
        // null included.
        eventAggregator.GetEvent<ActiveDirectorySelectedEvent>().Publish(value);
        OnPropertyChanged(() => ShowActiveDirectorySummary);
        OnPropertyChanged(() => SelectedModuleImage);
        OnPropertyChanged(() => ShowModuleSummary);
        OnPropertyChanged(() => ShowCardSummary);
        OnPropertyChanged(() => SelectedActiveDirectory);
        OnPropertyChanged(() => SelectedCard);
        OnPropertyChanged(() => ShowModuleInformation);
        OnPropertyChanged(() => SelectedCardName);
      }
    }

    public string SelectedCardName
    {
      // Checks in a fixed order: module name, then Active Directory domain, then plugin name,
      // otherwise an empty string. The selected card is not consulted, so with only a card
      // selected this returns empty.
      get
      {
        if (selectedModule != null)
        {
          return selectedModule.Name;
        }

        if (selectedActiveDirectory != null)
        {
          return selectedActiveDirectory.Domain;
        }

        if (selectedCardPlugin != null)
        {
          return selectedCardPlugin.Name;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// True only in Active Directory mode, with an entry selected, automatic sync turned off, and
    /// the entry Connected. No setter in this file notifies a change for this value.
    /// </summary>
    public bool ShouldEnableManualActiveDirectorySync => isActiveDirectory &&
      SelectedActiveDirectory != null && !SelectedActiveDirectory.EnableAutomaticSync && SelectedActiveDirectory.State == ModuleStateKind.Connected;

    public bool ShowDataSyncConfiguration
    {
      get => showDataSyncConfiguration;
      set
      {
        // Assigning the current value is ignored, so bound views are not notified again.
        if (value.Equals(showDataSyncConfiguration))
        {
          return;
        }

        showDataSyncConfiguration = value;
        OnPropertyChanged(() => ShowDataSyncConfiguration);
      }
    }

    public int CurrentCount
    {
      get => currentCount;
      set
      {
        currentCount = value;
        OnPropertyChanged(() => CurrentCount);
      }
    }

    public int TotalCount
    {
      get => totalCount;
      set
      {
        totalCount = value;
        OnPropertyChanged(() => TotalCount);
      }
    }

    public string ActiveDirectoryGroupName
    {
      get => activeDirectoryGroupName;
      set
      {
        activeDirectoryGroupName = value;
        OnPropertyChanged(() => ActiveDirectoryGroupName);
      }
    }

    public string ActiveDirectoryCurrentAction
    {
      get => activeDirectoryCurrentAction;
      set
      {
        activeDirectoryCurrentAction = value;
        OnPropertyChanged(() => ActiveDirectoryCurrentAction);
      }
    }

    #endregion
  }
}
