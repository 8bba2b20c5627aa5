/*
 * Handles the commands and change notifications of the integrations screen. Each command pairs an
 * action with a Can check, and the actions call the alarm management, licensing and system setup
 * facades, which return tasks. Results reach the UI thread through continuations scheduled on the
 * current synchronization context or through Dispatcher.BeginInvoke. SelectedIntegration,
 * SelectedIntegrationOrganization and IsEditingLocationConditions gate many of the commands. The
 * integration being added is built up by the template and module selection handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Regions;
using Dispatcher = Ascom.Unite.Presentation.Facades.Dispatcher;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    /// <summary>
    /// Command handlers and change handlers the constructor wires up.
    /// </summary>
    public partial class IntegrationsViewModel
    {
        private const string UnhandledRebuildIntegrationFault = "UnhandledRebuildIntegrationFault";

        private readonly Dictionary<string, bool> IsBusyDict = new Dictionary<string, bool>();

        public bool NurseCallEventsCompletedLoading { get; set; }

        /// <summary>
        /// Nothing runs until the user answers. The answer, the model and a continuation that
        /// clears IsBusy go to ResetIntegrationAfterConfirmation.
        /// </summary>
        private void ResetIntegration(IntegrationUiModel model)
        {
            CommonDialogHelpers.ShowConfirmationDialog(
                resourceManager,
                "Integrations.Confirmation.ResetIntegration.Title",
                "Integrations.Confirmation.ResetIntegration.Statement",
                "Integrations.Confirmation.ResetIntegration.Question",
                result => ResetIntegrationAfterConfirmation(result, model, task => IsBusy = false));
        }

        private bool CanResetIntegration(IntegrationUiModel model)
        {
            // Resetting is blocked while location conditions are being edited.
            return model != null && !IsEditingLocationConditions;
        }

        /// <summary>
        /// Sets the selected integration up on the server for the units of the organization that it lacks.
        /// </summary>
        private void AddIntegrationOrganization(OrganizationGuiModel organization)
        {
            var units = GetUnits(organization, true);

            IsBusy = true;
            // SelectedIntegration must be set. Both continuations run on the UI context, and the
            // second clears IsBusy whether the build succeeded or failed or the first continuation
            // threw, because ContinueWith without options runs after any outcome. Faults during
            // the build go to HandleBuildIntegrationFault.
            AlarmManagementFacade.Instance.BuildIntegration(units.Select(item => item.Id), SelectedIntegration.Id, HandleBuildIntegrationFault)
                .ContinueWith(task => OnIntegrationSetUp(task, units), TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(task => IsBusy = false, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private bool CanAddIntegrationOrganization(OrganizationGuiModel organization)
        {
            // Adding and removing share one condition, CanTearDownIntegration.
            return CanTearDownIntegration(organization);
        }

        /// <summary>
        /// Tears the selected integration down for the organization's units once the user has confirmed.
        /// </summary>
        private void RemoveIntegrationOrganization(OrganizationGuiModel organization)
        {
            // FindIntegrationOrganization is handed on for the tear-down, together with a
            // continuation that clears IsBusy.
            CommonDialogHelpers.ShowConfirmationDialog(
                resourceManager,
                "Integrations.Confirmation.TearDownIntegration.Title",
                "Integrations.Confirmation.TearDownIntegration.Statement",
                "Integrations.Confirmation.TearDownIntegration.Question",
                result => TearDownIntegrationAfterConfirmation(result, organization, FindIntegrationOrganization, task => IsBusy = false));
        }

        private bool CanRemoveIntegrationOrganization(OrganizationGuiModel organization)
        {
            return CanTearDownIntegration(organization);
        }

        private bool CanEditLocationConditions()
        {
            // Editing also needs a valid location license and is refused while an edit is already
            // open.
            return SelectedIntegration != null && SelectedIntegrationOrganization != null && !IsEditingLocationConditions && ValidLocationLicense;
        }

        private void CancelLocationConditions()
        {
            IsBusy = true;
            // Cancelling discards local edits by reloading the organization's locations with
            // conditions from the server. If that load faults, task.Result throws inside the first
            // continuation, so IsEditingLocationConditions stays true, while the second
            // continuation still runs and clears IsBusy.
            AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(SelectedIntegration.Id, SelectedIntegrationOrganization.Id).ContinueWith(task =>
            {
                AddLocationsWithCondition(task.Result);
                IsEditingLocationConditions = false;
            }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(completed =>
            {
                IsBusy = false;
                // After the reload, the license info is fetched again and
                // LocationConditionListChanged is reset, so the list counts as unchanged.
                LicensingFacade.Instance.GetLocationsConditionLicenseInfo(SelectedIntegration.Id).ContinueWith(license => CurrentLicense = license.Result);
                LocationConditionListChanged = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private bool CanCancelLocationConditions()
        {
            return SelectedIntegration != null && SelectedIntegrationOrganization != null && IsEditingLocationConditions;
        }

        private async void RebuildIntegrationAsync(IntegrationUiModel model)
        {
            // Only integrations in an invalid state are rebuilt; a null or valid model returns at
            // once.
            if (model == null || !model.HasInvalidState)
            {
                return;
            }

            isReloadActive = true;
            // The busy handle stays open until the await ends. Unwrap makes the await wait for the
            // task that ReloadLocationConditionsAsync returns, not only for the continuation that
            // starts it, so the busy indicator also covers the reload. The reload adds the loaded
            // locations, and its apply callback does nothing.
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                await AlarmManagementFacade.Instance.RebuildIntegration(model.Id)
                    .ContinueWith(task => ReloadLocationConditionsAsync(model, task, loaded => AddLocationsWithCondition(loaded.Result), applied => Task.CompletedTask), TaskScheduler.FromCurrentSynchronizationContext())
                    .Unwrap();
            }
        }

        private bool CanRebuildIntegration(IntegrationUiModel model)
        {
            return model != null && model.HasInvalidState && !IsBusy && !IsEditingLocationConditions;
        }

        private void EnableEventKindForLocationConditions(EventKindGuiModel eventKind)
        {
            // Enabling and disabling share SetEnabledEventKindStateForEnabledLocationConditions
            // and differ only in the flag passed.
            SetEnabledEventKindStateForEnabledLocationConditions(eventKind, true);
        }

        private void DisableEventKindForLocationConditions(EventKindGuiModel eventKind)
        {
            SetEnabledEventKindStateForEnabledLocationConditions(eventKind, false);
        }

        /// <summary>
        /// Copies the CatchNET procedures of another unit (one of CatchNetCopyOrganizations) to the selected organization.
        /// </summary>
        private void CopyCatchNetToCurrentOrganization(OrganizationModel organization)
        {
            // Only a real department is copied from; null, id 0 and every other organization kind
            // return without a message.
            if (organization == null || organization.Id == 0 || organization.Kind != OrganizationKindModel.Department)
            {
                return;
            }

            IsBusy = true;
            // Copies from the chosen organization into SelectedIntegrationOrganization for
            // SelectedIntegration. The continuation clears IsBusy and refreshes the procedures on
            // the UI thread whatever the outcome, because the task's state is not checked.
            AlarmManagementFacade.Instance.CopyIntegrationCatchNetProceduresForOrganization(SelectedIntegration.Id, organization.Id, SelectedIntegrationOrganization.Id)
                .ContinueWith(task => Dispatcher.BeginInvoke(() =>
                {
                    IsBusy = false;
                    RefreshCatchNetProcedures();
                }));
        }

        private bool CanCopyCatchNetToCurrentOrganization(OrganizationModel organization)
        {
            // The organization argument is not looked at: the command is available once an
            // organization is selected and at least one copy source exists.
            return SelectedIntegrationOrganization != null && CatchNetCopyOrganizations.Any();
        }

        private bool CanApplyCatchNetChanges()
        {
            return SelectedIntegrationAssignmentArea != null && NeedsCatchNetActivation;
        }

        /// <summary>
        /// Any change to the integration being added may make it addable.
        /// </summary>
        private void SelectedIntegrationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            AddIntegrationCommand.RaiseCanExecuteChanged();
        }

        private void OnIntegrationChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Template and Module affect the required module software version; changes to
            // other properties are ignored.
            if (e.PropertyName == nameof(IntegrationModel.Template) || e.PropertyName == nameof(IntegrationModel.Module))
            {
                OnPropertyChanged(() => RequiredModuleSoftwareVersion);
            }
        }

        /// <summary>
        /// A chosen template is set on the integration being added, and the modules it can use are loaded.
        /// </summary>
        private void SelectedTemplatePropertyChanged(object sender, EventArgs e)
        {
            var template = templates.View.CurrentItem as IntegrationTemplateModel;

            // The previous template's modules are cleared before the null check, so deselecting a
            // template also empties the module list.
            moduleCollection.Clear();
            integration.Template = template;
            OnPropertyChanged(() => DisplayInstancesContentControl);
            DisplayTemplateInfo = template != null;

            if (template == null)
            {
                return;
            }

            // Null when no module mapping matches the template.
            RequiredIntegrationModuleMapping = IntegrationModuleMappings.FirstOrDefault(mapping => IsMappingOfTemplate(mapping, template));
            OnPropertyChanged(() => RequiredModuleSoftwareVersion);
            eventAggregator.GetEvent<IntegrationTemplateSelectedEvent>().Publish(template);

            // A non-baseline template's name becomes the integration's name, replacing any name
            // typed before.
            if (!template.Baseline)
            {
                integration.Name = template.Name;
            }

            // Templates that use Event Manager need no module, so only the others load the site's
            // unused modules for the template.
            if (!template.UsesEventManager)
            {
                AlarmManagementFacade.Instance.GetNonUsedModulesByIntegrationTemplate(template, selectedSite).ContinueWith(task =>
                {
                    // A failed load leaves the module list empty.
                    if (task.IsFaulted)
                    {
                        return;
                    }

                    if (task.Result.Any())
                    {
                        moduleCollection.AddRange(task.Result);
                    }
                    else
                    {
                        // With no free module, a placeholder entry is shown. Its Unknown kind
                        // makes SelectedModulePropertyChanged set no module, so the integration
                        // still counts as lacking one.
                        moduleCollection.Add(new ModuleModel { Name = resourceManager.GetStringSafe("Integrations_Template_Module_NotFound"), Kind = ModuleKind.Unknown });
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            // All of the site's modules, which adding checks for a system of the template's kind.
            SystemSetupFacade.Instance.GetModules(selectedSite).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    // The list is replaced only on success, so a failed load keeps its previous
                    // contents.
                    allModulesCollection.Clear();
                    allModulesCollection.AddRange(task.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void SelectedModulePropertyChanged(object sender, EventArgs e)
        {
            // Selecting the placeholder, or nothing, leaves the integration without a module.
            integration.Module = modules.View.CurrentItem is ModuleModel module && module.Kind != ModuleKind.Unknown ? module : null;
        }

        /// <summary>
        /// Leaving an accordion item with unsaved changes asks first; otherwise the plugin shown in the new item becomes the current one.
        /// </summary>
        private void OnIntegrationsViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(SelectedAccordionIndex))
            {
                return;
            }

            // At most one branch applies, checked in this order: open location-condition edits,
            // dirty EHR mappings, route nodes that cannot be edited, then the current plugin. Each
            // navigate request carries the index of the item that holds the unsaved work.
            if (IsEditingLocationConditions && SelectedAccordionIndex != LocationsAccordionIndex)
            {
                RaiseNavigateRequest(NavigateNotSavedStatement, NavigateNotSavedQuestion, true, true, null, LocationsAccordionIndex);
            }
            else if (MappingViewModel?.EhrCategories != null && MappingViewModel.EhrCategories.Any(c => c.EhrElements.Any(m => m.IsDirty)) && SelectedAccordionIndex != EHRDataMappingAccordionIndex)
            {
                RaiseNavigateRequest(resourceManager.GetStringSafe("EhrMapping.NotSaved.Statement"), resourceManager.GetStringSafe("EhrMapping.NotSaved.Question"), true, true, null, EHRDataMappingAccordionIndex);
            }
            else if (RulesViewModel?.RouteNodes != null && SelectedAccordionIndex != RulesAccordionIndex && RulesViewModel.RouteNodes.Any(n => !n.CanEdit))
            {
                RaiseNavigateRequest(resourceManager.GetStringSafe("RouteNode.NotSaved.Statement"), resourceManager.GetStringSafe("RouteNode.NotSaved.Question"), true, true, null, RulesAccordionIndex);
            }
            else if (CurrentPlugin != null && PreviousAccordionIndex != SelectedAccordionIndex)
            {
                // A dirty plugin stays current and the user is asked; a clean one is told it is
                // left and is then dropped.
                if (CurrentPlugin.IsDirty)
                {
                    RaiseNavigateRequest($"{CurrentPlugin.Label} {resourceManager.GetStringSafe("Plugin.NotSaved.Statement")}", resourceManager.GetStringSafe("Plugin.NotSaved.Question"), true, true, null, PreviousAccordionIndex);
                }
                else
                {
                    CurrentPlugin.OnNavigatedFrom(null);
                    CurrentPlugin = null;
                }
            }
            else if (regionManager.Regions.ContainsRegionWithName("IntegrationItemsRegion") && SelectedAccordionIndex >= 0 && SelectedAccordionIndex < regionManager.Regions["IntegrationItemsRegion"].Views.Count())
            {
                // Only an index inside the region's view list picks a plugin; a view whose
                // DataContext is not a plugin gives null.
                CurrentPlugin = (regionManager.Regions["IntegrationItemsRegion"].Views.ElementAt(SelectedAccordionIndex) as ContentControl)?.DataContext as IUniteAdminIntegrationItemPlugin;
                CurrentPlugin?.OnNavigatedTo(null);
            }
        }

        private void OnLocationsWithConditionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A change to the list may change whether the navigation commands can run.
            NavigateToTriggersCommand.RaiseCanExecuteChanged();
            NavigateToConditionsCommand.RaiseCanExecuteChanged();
        }

        private void OnEventKindsAvailable(Task<IEnumerable<EventKindModel>> task)
        {
            if (!task.IsFaulted)
            {
                // Faulted loads are ignored. Results are added on the UI thread because the task
                // may finish on another thread.
                Dispatcher.BeginInvoke(() => allEventKinds.AddRange(task.Result));
            }
        }

        private void OnModuleMappingsAvailable(Task<IEnumerable<IntegrationModuleMappingModel>> task)
        {
            if (!task.IsFaulted)
            {
                // Follows the same pattern for the mappings from integration kind to module kind.
                Dispatcher.BeginInvoke(() => integrationKindToModuleKindMappings.AddRange(task.Result));
            }
        }

        /// <summary>
        /// A changed license may change which integration kinds can be added and how many locations are left.
        /// </summary>
        private void UpdateLicensedCounters()
        {
            GetLicensedIntegrationKinds();
            if (SelectedIntegration != null)
            {
                // License info applies only to a selected integration, and a failed lookup keeps
                // the current license.
                LicensingFacade.Instance.GetLocationsConditionLicenseInfo(SelectedIntegration.Id).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        Dispatcher.BeginInvoke(() => CurrentLicense = task.Result);
                    }
                });
            }
        }

        /// <summary>
        /// Reloads the selected integration's view models after an integration was added.
        /// </summary>
        private async Task LoadIntegrationViewModelAsync()
        {
            if (SelectedIntegration != null)
            {
                // Without a selected integration, nothing is validated.
                await ValidateIntegration();
            }
        }
    }
}
