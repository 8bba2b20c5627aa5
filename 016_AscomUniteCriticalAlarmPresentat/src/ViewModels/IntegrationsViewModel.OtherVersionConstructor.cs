/*
 * Wires up the commands, delegates and event handlers behind the integrations configuration
 * screen. These cover saving and cancelling location conditions, rebuilding an integration in an
 * invalid state, copying CatchNET procedures, reacting to template and module selection, and
 * guarding accordion navigation against unsaved edits. Most actions call an async facade and chain
 * ContinueWith steps, often on TaskScheduler.FromCurrentSynchronizationContext so bound
 * collections and properties change on the UI thread. The handlers share SelectedIntegration,
 * SelectedIntegrationOrganization, IsBusy and IsEditingLocationConditions. The constructor also
 * starts loading event kinds and module mappings without awaiting them.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Presentation.ServiceFaults;
using Prism.Commands;
using Prism.Events;
using Prism.Mef.Modularity;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Dispatcher = Ascom.Unite.Presentation.Facades.Dispatcher;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, INotifyServiceFaultInfo, IConfirmNavigationRequest, INavigationAware
    {
        /// <summary>
        /// MEF's AllowDefault lets construction go ahead with a null templatesHandlerProvider when
        /// no matching export exists, instead of failing composition.
        /// </summary>
        public IntegrationsViewModel([Import(AllowDefault = true)] IIntegrationTemplatesHandlerProviderN templatesHandlerProvider, IServiceLocator serviceLocator, IEventAggregator eventAggregator, IRegionManager regionManager, IModuleManager moduleManager)
        {
            #region Location Conditions

            // Saving sends the ids of every unit under Organization to be built into the selected
            // integration, then reloads the location conditions from the server whether the build
            // succeeded or not.
            SaveLocationConditionsCommand = new DelegateCommand(async () =>
            {
                var allUnits = GetUnits(Organization);
                // The fault callback tries three handlers in turn; because of the short-circuiting
                // ||, a later handler runs only when every earlier one returned false.
                await AlarmManagementFacade.Instance.BuildIntegration(allUnits.Select(item => item.Id), SelectedIntegration.Id, (exception) =>
                {
                    return HandleModuleServiceFault("SaveConditionsServiceFault", exception)
                    || ServiceFaultHelper.HandleEventManagerFault("SaveConditionsServiceFault", exception, ServiceFaultInfoHandler, resourceManager)
                    || HandleInvalidIntegrationStateFault(exception);
                }).ContinueWith(task =>
                {
                    // A cancelled task is not faulted, so the stored save fault is cleared on both
                    // success and cancellation.
                    if (!task.IsFaulted)
                    {
                        ServiceFaultInfoHandler.RemoveFault("SaveConditionsServiceFault");
                    }

                    // RanToCompletion excludes both faulted and cancelled tasks, so the
                    // integration is marked valid only after a fully successful build.
                    if(task.Status == TaskStatus.RanToCompletion)
                    {
                        SetValidIntegrationState();
                    }

                    // This reload is started but not awaited by the outer continuation. Its first
                    // step refills the list on the UI thread, and the second clears the busy and
                    // editing flags and shows a dialog. The dialog is chosen from the outer build
                    // task: a faulted build gives the Error title and body with a Warning icon,
                    // otherwise the Saved texts with a Success icon.
                    AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(SelectedIntegration.Id, SelectedIntegrationOrganization.Id).ContinueWith(innerTask =>
                        {
                            AddLocationsWithCondition(innerTask.Result);
                            RefreshCatchNetProcedures();
                        }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(completed =>
                        {
                            IsBusy = false;
                            IsEditingLocationConditions = false;
                            var messageHeader = (!task.IsFaulted) ? "Integrations.Confirmation.SaveLocationConditions.Saved.Title" : "Integrations.Confirmation.SaveLocationConditions.Error.Title";
                            var messageBody = (!task.IsFaulted) ? "Integrations.Confirmation.SaveLocationConditions.Saved.Info" : "Integrations.Confirmation.SaveLocationConditions.Error.Info";
                            var messageIcon = (!task.IsFaulted) ? ModalDialogIconType.Success : ModalDialogIconType.Warning;
                            CommonDialogHelpers.ShowInformationDialog(resourceManager, messageHeader, messageBody, messageIcon);
                        }, TaskScheduler.FromCurrentSynchronizationContext());

                    // Runs in the outer continuation, which has no scheduler, right after the
                    // reload is started rather than after it finishes.
                    LocationConditionListChanged = false;
                });
            }, () =>
            {
                // Saving also requires a valid location license, which cancelling does not.
                return SelectedIntegration != null && SelectedIntegrationOrganization != null && IsEditingLocationConditions && ValidLocationLicense;
            });

            // Cancelling discards local edits by reloading the stored location conditions for the
            // selected integration and organization, then refreshes the license info.
            CancelLocationConditionsCommand = new DelegateCommand(() =>
            {
                IsBusy = true;
                // Each ContinueWith here has no continuation options, so the step that clears
                // IsBusy runs even when the reload faults. In that case reading task.Result throws
                // before IsEditingLocationConditions is reset.
                AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(SelectedIntegration.Id, SelectedIntegrationOrganization.Id).ContinueWith(task =>
                {
                    AddLocationsWithCondition(task.Result);
                    IsEditingLocationConditions = false;
                }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(completed => IsBusy = false, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(task =>
                {
                    // This license continuation passes no scheduler, so CurrentLicense is assigned
                    // off the UI thread once the license info arrives.
                    LicensingFacade.Instance.GetLocationsConditionLicenseInfo(SelectedIntegration.Id).ContinueWith(l =>
                    {
                        CurrentLicense = l.Result;
                    });
                    LocationConditionListChanged = false;
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }, () =>
            {
                return SelectedIntegration != null && SelectedIntegrationOrganization != null && IsEditingLocationConditions;
            });

            #endregion Location Conditions

            #region Plugin Functionality

            // Requests a rebuild of the manually toggled Integration
            // Used when error symbol is visible on an Integration
            // Disables UI during request and fetches LocationWithCondition fresh from integration builder
            RebuildIntegrationCommand = new DelegateCommand<IntegrationUiModel>(async model =>
            {
                // Null models and models without an invalid state are ignored, matching the
                // can-execute check below.
                if (model != null &&
                    model.HasInvalidState)
                {
                    isReloadActive = true;

                    // Lock screen on long running task and release later
                    using var busyHandle = BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator);

                    _ = await AlarmManagementFacade.Instance.RebuildIntegration(model.Id)
                        .ContinueWith(async task =>
                        {
                            // The reload uses the currently selected integration and organization,
                            // not model.Id, so it refreshes whatever the view is showing.
                            await AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(SelectedIntegration.Id, SelectedIntegrationOrganization.Id)
                            .ContinueWith(innerTask =>
                            {
                                AddLocationsWithCondition(innerTask.Result);
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }, (model) =>
            {
                // disable if integration has no InvalidState or if busy
                return (model != null) && model.HasInvalidState && !IsBusy && !IsEditingLocationConditions;
            });

            // Set all event kinds isEnabled for user in UI when location condition enabled/disabled
            SetEnabledForAllEventKindsWhenLocationConditionEnabled = (model) =>
            {
                // Both delegates forward to the same method and differ only in the flag: true when
                // a location condition is enabled, false when it is disabled.
                SetEnabledEventKindStateForEnabledLocationConditions(model, true);
            };

            SetEnabledForAllEventKindsWhenLocationConditionDisabledd = (model) =>
            {
                SetEnabledEventKindStateForEnabledLocationConditions(model, false);
            };

            // Indicates whether or not an integration with routes and event kinds is selected
            IsUsingEventManagerEvaluator = () =>
            {
                // True for any selected integration with a module except PhysioIO templates; the
                // mobile check below accepts only Mobile templates.
                return SelectedIntegration != null && SelectedIntegration.Module != null && SelectedIntegration.Template.IntegrationKind != IntegrationKindModel.PhysioIO;
            };

            IsMobileModuleIntegrationEvaluator = () =>
            {
                return SelectedIntegration != null && SelectedIntegration.Module != null && SelectedIntegration.Template.IntegrationKind == IntegrationKindModel.Mobile;
            };

            #endregion Plugin Functionality

            #region CatchNET

            CopyCatchNetProceduresToApplicationOrganizationCommand = new DelegateCommand<OrganizationModel>(org =>
            {
                // Null organizations, organizations with Id 0 and any kind other than Department
                // return without calling the facade.
                if (org == null || org.Id == 0 || org.Kind != OrganizationKindModel.Department)
                    return;

                IsBusy = true;
                AlarmManagementFacade.Instance.CopyIntegrationCatchNetProceduresForOrganization(
                    SelectedIntegration.Id, org.Id, SelectedIntegrationOrganization.Id).ContinueWith(
                        task =>
                        {
                            // The continuation has no scheduler, so resetting IsBusy is marshalled
                            // through the Dispatcher; it runs whether the copy succeeded or
                            // faulted.
                            Dispatcher.BeginInvoke((Action)(() =>
                            {
                                IsBusy = false;
                            }));
                        });
            }, org =>
            {
                // The can-execute check ignores the org argument and depends only on a selected
                // organization and a non-empty copy target list; per-organization checks happen in
                // the execute guard above.
                return SelectedIntegrationOrganization != null
                       && CatchNetCopyOrganizations.Any();
            });

            CanActivateCatchNetProcedures = () =>
            {
                return SelectedIntegrationAssignmentArea != null && NeedsCatchNetActivation;
            };

            #endregion CatchNET

            #region Add New Integration

            // Any property change on the sender re-queries AddIntegrationCommand, so the Add
            // button follows edits to the new integration.
            AddIntegrationPropertyChangedHandler = (sender, args) =>
            {
                ((DelegateCommandBase)AddIntegrationCommand).RaiseCanExecuteChanged();
            };

            // Selecting a template resets the module list and template info, assigns the template
            // to the new integration, and then asynchronously reloads the modules that fit it.
            templates.View.CurrentChanged += (sender, args) =>
            {
                var newSelectedTemplate = templates.View.CurrentItem as IntegrationTemplateModel;

                // Clearing first keeps modules from the previously selected template out of the
                // list while the new query runs.
                moduleCollection.Clear();
                integration.Template = newSelectedTemplate;
                OnPropertyChanged(() => DisplayInstancesContentControl);
                DisplayTemplateInfo = false;

                if (newSelectedTemplate != null)
                {
                    // FirstOrDefault leaves RequiredIntegrationModuleMapping null when no loaded
                    // mapping matches the template's kind, for example before the mappings request
                    // has finished.
                    RequiredIntegrationModuleMapping = IntegrationModuleMappings.FirstOrDefault(ed => ed.IntegrationKind == newSelectedTemplate.IntegrationKind);

                    OnPropertyChanged(() => RequiredModuleSoftwareVersion);
                    eventAggregator.GetEvent<IntegrationTemplateSelectedEvent>().Publish(newSelectedTemplate);

                    // DataConnect templates get a default Port of "6661"; other kinds keep
                    // whatever Port already held.
                    if (newSelectedTemplate.IntegrationKind == IntegrationKindModel.DataConnect)
                        Port = "6661";

                    // Only templates that do not use the event manager need a free module. If none
                    // is unused, a placeholder of kind Unknown is added, and the module selection
                    // handler below never assigns that placeholder to the integration. A faulted
                    // query leaves the list empty.
                    if (!integration.Template.UsesEventManager)
                        AlarmManagementFacade.Instance
                            .GetNonUsedModulesByIntegrationTemplate(newSelectedTemplate, selectedSite)
                            .ContinueWith(task =>
                                {
                                    if (!task.IsFaulted)
                                    {
                                        if (task.Result.Any())
                                        {
                                            moduleCollection.AddRange(task.Result);
                                        }
                                        else
                                        {
                                            moduleCollection.Add(new ModuleModel { Name = resourceManager.GetString("Integrations_Template_Module_NotFound"), Kind = ModuleKind.Unknown });
                                        }
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());

                    // The full module list for the site is reloaded for every non-null template,
                    // whether or not it uses the event manager.
                    SystemSetupFacade.Instance.GetModules(selectedSite)
                        .ContinueWith(task =>
                            {
                                allModulesCollection.Clear();
                                allModulesCollection.AddRange(task.Result);
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                }

                if (newSelectedTemplate != null && Integration != null)
                {
                    DisplayTemplateInfo = true;
                }

                // Baseline templates keep the integration's current name; any other template
                // overwrites it with the template name.
                if (newSelectedTemplate != null && Integration != null && !newSelectedTemplate.Baseline)
                {
                    Integration.Name = newSelectedTemplate.Name;
                }
            };

            modules.View.CurrentChanged += (sender, args) =>
            {
                // Selecting the Unknown placeholder, or clearing the selection, sets
                // integration.Module to null.
                if (modules.View.CurrentItem is ModuleModel selection && selection.Kind != ModuleKind.Unknown)
                    integration.Module = selection;
                else
                    integration.Module = null;
            };

            #endregion Add New Integration

            // Only changes to SelectedAccordionIndex are handled. The checks below run in order,
            // and only the first one that matches raises a navigation request back to the panel
            // holding unsaved changes.
            PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case (nameof(SelectedAccordionIndex)):
                        // While location conditions are being edited, leaving index 4 asks for
                        // confirmation and targets index 4 as the panel to return to.
                        if (IsEditingLocationConditions && SelectedAccordionIndex != 4)
                        {
                            RaiseNavigateRequest(NavigateNotSavedStatement, "Are you sure you want to leave this view?", IsEditingLocationConditions, true, null, 4);
                        }
                        else
                        {
                            // The EHR mapping check is skipped while the "LoadingEhrIntegration"
                            // busy key is active, and it fires only if some element in some
                            // category is dirty.
                            if (!BusyWaiter.CheckIfBusy("LoadingEhrIntegration") && MappingViewModel != null && MappingViewModel.EhrCategories.Any(c => c.EhrElements.Any(m => m.IsDirty)) && SelectedAccordionIndex != EHRDataMappingAccordionIndex)
                            {
                                RaiseNavigateRequest(
                                    resourceManager.GetStringSafe("EhrMapping.NotSaved.Statement"),
                                    resourceManager.GetStringSafe("EhrMapping.NotSaved.Question"),
                                    true, true, null,
                                    EHRDataMappingAccordionIndex);
                            }
                            else if (RulesViewModel?.RouteNodes != null && SelectedAccordionIndex != RulesAccordionIndex && RulesViewModel.RouteNodes.Any(n => !n.CanEdit))
                            {
                                RaiseNavigateRequest(
                                    resourceManager.GetStringSafe("RouteNode.NotSaved.Statement"),
                                    resourceManager.GetStringSafe("RouteNode.NotSaved.Question"),
                                    true, true, null, RulesAccordionIndex);
                            }
                            else if (EventConfigViewModel != null && EventConfigViewModel.IsDirty && (ShowEventConfigV2 || ShowEventConfigV3) && SelectedAccordionIndex != 8 && SelectedAccordionIndex != 7)
                            {
                                RaiseNavigateRequest(
                                    resourceManager.GetStringSafe("Integrations.EventConfiguration.NotSaved.Statement"),
                                    resourceManager.GetStringSafe("Integrations.EventConfiguration.NotSaved.Question"),
                                    true, true, null, ShowEventConfigV3 ? 7 : 8);
                            }
                            else if (EventsViewModel != null && EventsViewModel.IsDirty && SelectedAccordionIndex != 9)
                            {
                                RaiseNavigateRequest(
                                    resourceManager.GetStringSafe("Integrations.EventConfiguration.NotSaved.Statement"),
                                    resourceManager.GetStringSafe("Integrations.EventConfiguration.NotSaved.Question"),
                                    true, true, null, 9);
                            }
                            else if (CurrentPlugin != null && PreviousAccordionIndex != SelectedAccordionIndex)
                            {
                                // For plugins, raise navigate request only if dirty
                                if (CurrentPlugin.IsDirty)
                                {
                                    RaiseNavigateRequest(
                                        $"{CurrentPlugin.Label} {resourceManager.GetStringSafe("Plugin.NotSaved.Statement")}",
                                        resourceManager.GetStringSafe("Plugin.NotSaved.Question"),
                                        true, true, null, PreviousAccordionIndex);
                                }
                                else
                                {
                                    ((INavigationAware)CurrentPlugin).OnNavigatedFrom(null);
                                }
                            }
                            else
                            {
                                // The plugin is resolved by taking the region view at
                                // SelectedAccordionIndex and reading its DataContext. When that
                                // DataContext is not a plugin, CurrentPlugin becomes null and the
                                // null-conditional skips OnNavigatedTo.
                                CurrentPlugin = (regionManager.Regions["IntegrationItemsRegion"].Views.ElementAt(SelectedAccordionIndex) as ContentControl).DataContext as IUniteAdminIntegrationItemPlugin;
                                ((INavigationAware)CurrentPlugin)?.OnNavigatedTo(null);
                            }
                        }
                        break;
                }
            };

            // Only Name changes re-evaluate AddIntegrationCommand; other integration properties
            // are ignored here.
            IntegrationHandlePropertyChanged = (sender, args) =>
            {
                if (args.PropertyName == nameof(Integration.Name))
                {
                    ((DelegateCommandBase)AddIntegrationCommand).RaiseCanExecuteChanged();
                }
            };

            // Any change to the licensed integration kinds re-evaluates whether location
            // conditions can be edited.
            licensedIntegrationKindGuiModels.CollectionChanged += (sender, args) =>
            {
                ((DelegateCommandBase)EditLocationConditionsCommand).RaiseCanExecuteChanged();
            };

#pragma warning disable 4014
            // Both loads are started without awaiting them, which is why warning 4014 is
            // suppressed. Their continuations fill the shared lists on the UI thread, and a
            // faulted load throws when its Result is read, leaving that list empty.
            AlarmManagementFacade.Instance.GetAllEventKinds().ContinueWith(task => allEventKinds.AddRange(task.Result), TaskScheduler.FromCurrentSynchronizationContext());
            AlarmManagementFacade.Instance.GetIntegrationModuleMappings().ContinueWith(task => integrationKindToModuleKindMappings.AddRange(task.Result), TaskScheduler.FromCurrentSynchronizationContext());
#pragma warning restore 4014

            // Each change to the event manager types reloads the licensed integration kinds, which
            // in turn re-evaluates EditLocationConditionsCommand through the collection handler
            // above.
            ResourceManagerNotificationHelper.EventManagerTypesChanged += data => { GetLicensedIntegrationKinds(); };
        }
    }
}
