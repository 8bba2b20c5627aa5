/*
 * Part of the integrations view model that counts license use across location conditions, switches
 * event kinds on enabled conditions, asks the user to confirm leaving unsaved edits, builds
 * navigation links from the selected module's host, turns module service faults into fault
 * messages, loads the site's modules and sets which screens show for the selected integration
 * kind. The license count and the event-kind switching both read locationsWithConditionCollection,
 * and the switching checks LicensesLeft after each change. The two confirmation methods show a
 * dialog and do their work in its callback, so nothing happens until the user answers.
 * DetectIntegration writes the visibility flags that the accordion and event configuration
 * bindings read, then raises change notifications for two related properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
  public partial class IntegrationsViewModel : Prism.Mvvm.BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
  {
    private int GetCurrentLicenseAllocationCount()
    {
      // A location counts once, by distinct Id, when its condition exists, is enabled and has at
      // least one enabled event kind; for example three such entries where two share an Id give a
      // count of 2.
      return locationsWithConditionCollection.Where(item => item.Condition != null).Where(item => item.Condition.IsEnabled && item.Condition.EventKinds.Any(e => e.IsEnabled)).Select(item => item.Id).Distinct().Count();
    }

    /// <summary>
    /// Turns the given event kind on or off in every enabled location condition that holds it and
    /// whose state differs from the one requested. Matching is by EventKind.Id, so each condition's
    /// own entry is changed, not the passed model.
    /// </summary>
    private void SetEnabledEventKindStateForEnabledLocationConditions(EventKindGuiModel eventKind, bool enable)
    {
      foreach (var enabledModel in locationsWithConditionCollection
        .Where(item => item.Condition != null)
        .Where(item => item.Condition.IsEnabled)
        .Select(item => item.Condition.EventKinds.FirstOrDefault(enabledModel => enabledModel.EventKind.Id == eventKind.Id))
        .Where(item => item != null).Where(item => item.IsEnabled != enable))
      {
        enabledModel.IsEnabled = enable;
        // LicensesLeft is read after each single change, so once enabling pushes it below zero
        // that condition is switched back off and the loop goes on with the rest.
        if (LicensesLeft < 0)
        {
          enabledModel.IsEnabled = false;
        }
        // When enabling uses up the last license exactly, the passed kind is shown as fully
        // selected rather than indeterminate.
        if (enable && LicensesLeft == 0)
        {
          eventKind.IsIndeterminate = false;
          eventKind.IsSelected = true;
        }
      }
    }

    private void SetNbrOfLocationsWithoutCondition()
    {
      // Counts conditions that are enabled, have at least one enabled event kind and have a null
      // or empty EventValue.
      NbrOfConditionsWithoutEventValue =
        locationsWithConditionCollection.Count(item => item.Condition != null
          && item.Condition.IsEnabled && item.Condition.EventKinds.Count(e => e.IsEnabled) > 0
          && string.IsNullOrEmpty(item.Condition.EventValue));

      // The count is still stored when no organization is selected; only the flag on the
      // organization is skipped.
      if (SelectedIntegrationOrganization == null)
      {
        return;
      }

      SelectedIntegrationOrganization.HasEmptyLocationConditions = this.NbrOfConditionsWithoutEventValue > 0;
    }

    /// <summary>
    /// Shows the navigate confirmation and, on yes while editing, cancels the pending edit of the
    /// screen chosen by index before passing the answer to continuationCallback.
    /// </summary>
    private void RaiseNavigateRequest(string statement, string question, bool editing, bool locationConditions,
      Action<bool> continuationCallback, int index)
    {
      CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Integrations.Confirmation.Navigate.Title",
        () => statement.ToString(),
        () => question.ToString(),
        confirmresult =>
        {
          // A dialog closed without an answer gives null, which counts as no.
          var result = confirmresult.HasValue && confirmresult.Value;

          if (!result)
          {
            if (locationConditions)
            {
              // The backing field is set and the change raised directly, so the accordion returns
              // to index when location conditions were being left.
              this.selectedAccordionIndex = index;
              this.OnPropertyChanged(() => this.SelectedAccordionIndex);
            }
          }
          else
          {
            if (editing)
            {
              // Index 4 cancels the location conditions edit through its command, only when the
              // command allows it.
              if (index == 4)
              {
                if (this.CancelLocationConditionsCommand.CanExecute())
                {
                  this.CancelLocationConditionsCommand.Execute();
                }
              }
              else if (index == 13 && this.MappingViewModel != null)
              {
                // The first category with a dirty element, and that element, are taken as the edit
                // to cancel.
                var catCancelModel = this.MappingViewModel.EhrCategories.FirstOrDefault(c => c.EhrElements.Any(e => e.IsDirty));
                var elementCancelModel = catCancelModel.EhrElements.FirstOrDefault(m => m.IsDirty);

                if (catCancelModel.CancelCommand.CanExecute(elementCancelModel))
                {
                  // BypassCancelConfirmation is set to 2 when a callback follows and 1 otherwise,
                  // before the cancel command runs.
                  catCancelModel.BypassCancelConfirmation = continuationCallback != null ? 2 : 1;
                  catCancelModel.CancelCommand.Execute(elementCancelModel);
                }
              }
              else if (index == 10 && this.RulesViewModel?.RouteNodes != null)
              {
                // The first route node that cannot be edited is taken as the rule to cancel.
                var cancelRule = this.RulesViewModel.RouteNodes.First(n => !n.CanEdit);

                cancelRule?.CancelCommand.Execute(cancelRule);
              }
              else if (index == 9)
              {
                // The events screen is cancelled only when it has unsaved changes.
                if (this.EventsViewModel.IsDirty)
                {
                  this.EventsViewModel.Cancel();
                }
              }
              else if (index == 8 || index == 7)
              {
                // Indexes 7 and 8 share the event configuration screen and cancel its selected
                // event.
                if (this.EventConfigViewModel.CancelEventCommand.CanExecute(this.EventConfigViewModel.SelectedEvent))
                {
                  this.EventConfigViewModel.CancelEventCommand.Execute(this.EventConfigViewModel.SelectedEvent);
                }
              }
              else if (this.CurrentPlugin != null)
              {
                // Any other index leaves the current plugin by calling its OnNavigatedFrom with no
                // navigation context.
                this.CurrentPlugin.OnNavigatedFrom(null);
              }
            }
          }

          // The callback runs on both answers, after any cancel above, so the caller can go on or
          // stay.
          continuationCallback?.Invoke(result);
        });
    }

    /// <summary>
    /// Confirms switching to another integration while an edit is open.
    /// </summary>
    private void RaiseSelectIntegrationRequest(string statement, string question, int index)
    {
      CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Integrations.Confirmation.Navigate.Title",
        () => statement.ToString(),
        () => question.ToString(),
        result =>
        {
          // On yes, location condition editing ends and the plugin is left before
          // SetSelectedIntegration applies the new choice.
          if (result.HasValue && result.Value)
          {
            IsEditingLocationConditions = false;
            CurrentPlugin?.OnNavigatedFrom(null);
            SetSelectedIntegration();
          }
          else
          {
            // On no, the list's current item is moved back to the selected integration and the
            // accordion to index, undoing the user's pick in the view.
            integrations.View.MoveCurrentTo(this.SelectedIntegration);
            this.SelectedAccordionIndex = index;
          }
        });
    }

    private void SetNavigateUris()
    {
      // Without a module Uri, the triggers, filters and event handler links are cleared.
      if (SelectedIntegration == null || SelectedIntegration.Module == null || SelectedIntegration.Module.Uri == null)
      {
        TriggersNavigateUri = null;
        FiltersNavigateUri = null;
        EventHandlerNavigateUri = null;
        return;
      }

      // Only the host part of the module Uri is put into each address format.
      var address = SelectedIntegration.Module.Uri.Host;

      TriggersNavigateUri = new Uri(string.Format(CultureInfo.InvariantCulture, TriggersAddress, address));
      ConditionsNavigateUri = new Uri(string.Format(CultureInfo.InvariantCulture, ConditionsAddress, address));

      // Only Philips and GeMedical get a filters link here; for other kinds FiltersNavigateUri
      // keeps its earlier value.
      switch (SelectedIntegration.Template.IntegrationKind)
      {
        case IntegrationKindModel.Philips:
          FiltersNavigateUri = new Uri(string.Format(CultureInfo.InvariantCulture, FiltersAddressPhilips, address));
          break;
        case IntegrationKindModel.GeMedical:
          FiltersNavigateUri = new Uri(string.Format(CultureInfo.InvariantCulture, FiltersAddressGeMedical, address));
          break;
        default:
          break;
      }

      // The event handler pages were for kinds that this version doesn't have; its link keeps
      // whatever was set before.
    }

    /// <summary>
    /// Turns the two module fault contracts into a writing-error entry under key and returns true;
    /// any other exception returns false and is left to the caller.
    /// </summary>
    private bool HandleModuleServiceFault(string key, Exception exception)
    {
      if (exception is FaultException<ModuleCommunicationServiceFault> communicationException)
      {
        // The numeric status code is parsed from its invariant string into ModuleStateKind,
        // ignoring case; a number with no named member still parses to that numeric value.
        var status = (ModuleStateKind)Enum.Parse(typeof(ModuleStateKind), communicationException.Detail.StatusCode.ToString(CultureInfo.InvariantCulture), true);
        var faultInfo = new ServiceFaultInfo(ServiceFaultKind.WritingError, string.Format(CultureInfo.CurrentUICulture, this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleCommunicationServiceFault"), communicationException.Detail.Uri, status));
        ServiceFaultInfoHandler.AddFault(key, faultInfo);
        return true;
      }

      if (exception is FaultException<ModuleOperationServiceFault> operationException)
      {
        string faultString;

        // Four operation statuses have their own message; every other status uses the generic one,
        // and the status number is passed to the format in each case.
        switch (operationException.Detail.OperationStatus)
        {
          case 101:
            faultString = this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_OtherConnected");
            break;
          case 103:
            faultString = this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_InternalError");
            break;
          case 108:
            faultString = this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_CapacityLimitReached");
            break;
          case 122:
            faultString = this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_InvalidInterface");
            break;
          default:
            faultString = this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_Generic");
            break;
        }

        var faultInfo = new ServiceFaultInfo(ServiceFaultKind.WritingError, string.Format(CultureInfo.CurrentUICulture, faultString, operationException.Detail.OperationStatus));
        ServiceFaultInfoHandler.AddFault(key, faultInfo);
        return true;
      }

      return false;
    }

    private void LoadListOfModules()
    {
      // The modules load asynchronously and the continuation runs on the captured synchronization
      // context, so listOfModules is changed on the calling thread; a faulted load leaves the
      // previous list as it was.
      SystemSetupFacade.Instance.GetModules(this.selectedSite).ContinueWith(task =>
      {
        if (!task.IsFaulted)
        {
          this.listOfModules.Clear();
          this.listOfModules.AddRange(task.Result.Select(item => item));
        }
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void DetectIntegration()
    {
      // With no selected integration, only the default accordion is hidden and the other flags
      // keep their values.
      if (this.selectedIntegration != null)
      {
        // Locations without conditions are shown by default and only hidden for RTLS below.
        this.hideLocationsWithoutConditions = false;

        IntegrationKindModel kind = this.selectedIntegration.Kind;

        // Event mapping stays off unless the kind below turns it on.
        ShowEventMapping = false;

        switch (kind)
        {
          // These kinds use department mappings: the department list is reset and loaded for the
          // kind's owner name, and only the first event configuration screen is shown.
          case IntegrationKindModel.Telligence:
          case IntegrationKindModel.TeleCareIntegrated:
          case IntegrationKindModel.EzCare:
            this.ShowDefaultAccordion = false;
            ShowEventMapping = true;
            ResetTheTelligenceDepartmentList(true);
            this.checkForDeptMappings = true;
            LoadListAndSetDeptList(IntegrationKindDataContractConverter.ConvertToOwnerName(kind));
            ShowEventConfigV3 = false;
            ShowHydraII = false;
            ShowEventConfigV2 = false;
            ShowEventConfigV1 = true;
            IsRtlsAccordionItem = false;
            break;
          case IntegrationKindModel.RTLS:
            this.checkForDeptMappings = false;
            this.ShowDefaultAccordion = true;
            this.hideLocationsWithoutConditions = true;
            ShowEventConfigV3 = false;
            ShowHydraII = false;
            ShowEventConfigV2 = false;
            ShowEventConfigV1 = true;
            IsRtlsAccordionItem = true;
            break;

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
          case IntegrationKindModel.CustomConnect:
          case IntegrationKindModel.EHR:
          case IntegrationKindModel.Tyco:
          case IntegrationKindModel.TycoIntegrated:
          case IntegrationKindModel.UMS:
          case IntegrationKindModel.XprezzNet:
          case IntegrationKindModel.InfinityGateway:
          case IntegrationKindModel.AssignAdapterIntegration:
          case IntegrationKindModel.CustomEventAPIIntegration:
            this.checkForDeptMappings = false;
            this.ShowDefaultAccordion = true;
            // The V3 event screen is used when the template requires plugins and its event manager
            // version is below 2; otherwise V1 shows, as V2 is false here.
            ShowEventConfigV3 = selectedIntegration.Template.RequiredPlugins.Any() && selectedIntegration.Template.EventManagerVersion < 2;
            // The HydraII and V2 screens belong to kinds this version doesn't have.
            ShowHydraII = false;
            ShowEventConfigV2 = false;
            ShowEventConfigV1 = !ShowEventConfigV2 && !ShowEventConfigV3;
            IsRtlsAccordionItem = false;
            break;

          case IntegrationKindModel.None:
            this.checkForDeptMappings = false;
            this.ShowDefaultAccordion = true;
            ShowEventConfigV3 = false;
            ShowHydraII = false;
            ShowEventConfigV2 = false;
            ShowEventConfigV1 = false;
            IsRtlsAccordionItem = false;
            break;
          default:
            // An unlisted enum value throws NotSupportedException, so a new kind needs its own
            // case here.
            throw new NotSupportedException("No support for the supplied enum value.");
        }

        // Catch net and event types are hidden when the template requires plugins and no connect
        // admin plugins are present.
        HideCatchNetAndEventTypes = SelectedIntegration.Template.RequiredPlugins.Any() && !HasConnectAdminPlugins;

        // Event manager version 2 or higher overrides every case above by hiding all event
        // configuration screens and event mapping.
        if (selectedIntegration.Template.EventManagerVersion >= 2)
        {
          ShowEventConfigV3 = ShowEventConfigV2 = ShowEventConfigV1 = false;
          ShowEventMapping = false;
        }
      }
      else
      {
        this.ShowDefaultAccordion = false;
      }

      // Both notifications are raised on either branch so bindings read these properties again
      // after the flags change.
      this.OnPropertyChanged(() => this.ShowOrganizationMappingContainer);
      this.OnPropertyChanged(() => this.ShowDefaultAccordionTriggers);
    }
  }
}
