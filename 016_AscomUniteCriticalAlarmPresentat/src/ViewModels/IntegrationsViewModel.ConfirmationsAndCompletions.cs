/*
 * Handles the results of confirmation dialogs and the completions of asynchronous integration
 * operations (reset, delete, set up, tear down, saving location conditions) for the integrations
 * screen, and builds the catch net models of an organization. Each confirmation handler acts only
 * when the dialog returned true, sets IsBusy and calls a facade. It then chains continuations on
 * the UI synchronization context, so the follow-up handlers can touch bound collections and
 * selection. Most follow-up handlers change the integration list, the selected integration's
 * organizations or its location conditions only after their task succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel
    {
        /// <summary>
        /// Validates the selected integration and refreshes its location conditions and catch nets.
        /// </summary>
        private async void ValidateIntegrationAndReloadData()
        {
            // The refresh starts only after validation has finished, so it sees the validated
            // state of the selected integration.
            await this.ValidateIntegration();
            this.RefreshLocationConditionsAndCatchNets();
        }

        /// <summary>
        /// Reloads the organizations that have no location condition.
        /// </summary>
        /// <returns><see cref="Task"/> that will be completed after the reload is finished.</returns>
        private async Task InvokeEhr()
        {
            // Same work as LoadEhrData; both only reload the organizations without location
            // conditions.
            await this.SetOrganizationsWithEmptyLocationConditions();
        }

        /// <summary>
        /// Reloads the organizations that have no location condition.
        /// </summary>
        /// <returns>Returns <see cref="Task"/>.</returns>
        private async Task LoadEhrData()
        {
            await this.SetOrganizationsWithEmptyLocationConditions();
        }

        /// <summary>
        /// Compares two integration kinds by their display text; the empty kind comes first.
        /// </summary>
        private static int CompareIntegrationKinds(IntegrationKindConverter converter, IntegrationKindModel x, IntegrationKindModel y)
        {
            // Identical kinds, including two default values, compare equal before the converter is
            // ever called.
            if (x == y)
            {
                return 0;
            }

            // The default kind sorts before every other kind: comparing the default value with Ehr
            // gives -1, and the reverse gives 1.
            if (x == default(IntegrationKindModel))
            {
                return -1;
            }

            if (y == default(IntegrationKindModel))
            {
                return 1;
            }

            // The converter is called with no target type, parameter or culture, and its result is
            // cast to string for the comparison.
            var first = (string)converter.Convert(x, null, null, null);
            var second = (string)converter.Convert(y, null, null, null);

            // The comparison is ordinal and case-sensitive, so a display text starting with "Z"
            // sorts before one starting with "a", because uppercase letters have lower code
            // values.
            return string.CompareOrdinal(first, second);
        }

        /// <summary>
        /// Shows the result of saving the location conditions.
        /// </summary>
        /// <param name="task">The save task.</param>
        private void OnLocationConditionsSaved(Task task)
        {
            // Both flags are cleared whatever the outcome, before the dialog is shown.
            this.IsBusy = false;
            this.IsEditingLocationConditions = false;

            // Only IsFaulted chooses the error texts, so a canceled task gets the saved title,
            // text and icon. The strings are resource keys handed to the dialog helper together
            // with resourceManager.
            var title = task.IsFaulted
                            ? "Integrations.Confirmation.SaveLocationConditions.Error.Title"
                            : "Integrations.Confirmation.SaveLocationConditions.Saved.Title";
            var info = task.IsFaulted
                           ? "Integrations.Confirmation.SaveLocationConditions.Error.Info"
                           : "Integrations.Confirmation.SaveLocationConditions.Saved.Info";
            var icon = task.IsFaulted ? ModalDialogIconType.Error : ModalDialogIconType.Information;

            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, title, info, icon);
        }

        /// <summary>
        /// Reloads the location conditions of the selected organization after an integration task.
        /// </summary>
        private async Task ReloadLocationConditionsAsync(IntegrationUiModel model,
                                                         Task task,
                                                         Action<Task<IEnumerable<LocationWithConditionModel>>> onLocationsLoaded,
                                                         Func<Task, Task> onLocationsApplied)
        {
            // Only successful completion clears the invalid flag; a faulted or canceled task
            // leaves it as it was.
            if (task.Status == TaskStatus.RanToCompletion)
            {
                model.HasInvalidState = false;
            }

            // With an organization selected, its locations are loaded for the selected
            // integration. onLocationsLoaded runs on the UI context, and onLocationsApplied is
            // chained after it.
            if (this.SelectedIntegrationOrganization != null)
            {
                await AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(this.SelectedIntegration.Id, this.SelectedIntegrationOrganization.Id)
                                           .ContinueWith(onLocationsLoaded, TaskScheduler.FromCurrentSynchronizationContext())
                                           .ContinueWith(onLocationsApplied);
            }
            else
            {
                // Without a selected organization, the list of organizations without location
                // conditions is reloaded instead.
                await this.SetOrganizationsWithEmptyLocationConditions();
            }

            // The reload flag is cleared only after whichever branch ran has been awaited.
            this.isReloadActive = false;
        }

        private static bool IsMappingOfTemplate(IntegrationModuleMappingModel map, IntegrationTemplateModel template)
        {
            // A mapping belongs to a template when both have the same integration kind.
            return map.IntegrationKind == template.IntegrationKind;
        }

        /// <summary>
        /// Resets the integration once the user has confirmed.
        /// </summary>
        private void ResetIntegrationAfterConfirmation(bool? result, IntegrationUiModel model, Func<Task, bool> onResetCompleted)
        {
            // A dismissed dialog (null) and a false result both leave the integration unchanged.
            if (result.HasValue && result.Value)
            {
                this.IsBusy = true;

                // The first continuation replaces the list entry on the UI thread.
                // onResetCompleted then runs on the same context, and its bool result is not used
                // here.
                AlarmManagementFacade.Instance.ResetIntegration(model, null)
                                     .ContinueWith(task => this.OnIntegrationReset(task, model), TaskScheduler.FromCurrentSynchronizationContext())
                                     .ContinueWith(onResetCompleted, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void OnIntegrationReset(Task<IntegrationModel> task, IntegrationUiModel model)
        {
            // A failed or canceled reset leaves the list and the selection untouched.
            if (task.Status != TaskStatus.RanToCompletion)
            {
                return;
            }

            this.ClearLocationsWithCondition();

            // The handler is detached so that clearing the selection and the remove and insert
            // below do not fire IntegrationsViewCurrentChanged. It is attached again before the
            // final MoveCurrentTo, so only the new integration's selection is handled.
            this.integrations.View.CurrentChanged -= this.IntegrationsViewCurrentChanged;
            // Clearing the current item first keeps the view from pointing at the entry about to
            // be removed.
            this.integrations.View.MoveCurrentTo(null);

            // The index is read before removal so the converted integration goes back into the
            // same position; the list hands its items the index lookup first.
            this.integrations.RaiseIndexPropertyChangedForAllItems();
            // Example: if the reset integration sat at index 3, the converted one is inserted at
            // index 3, so the list order is kept.
            var index = model.MyIndex;
            this.integrationCollection.Remove(model);

            // The server returns the reset integration, which is converted to a fresh UI model and
            // given its device name before it is inserted.
            var integration = IntegrationConverter.Convert(task.Result);
            this.SetIntegrationDeviceName(integration);
            this.integrationCollection.Insert(index, integration);

            // The backing field is cleared directly, not through the SelectedIntegration property,
            // so the selection made below starts from no selected integration.
            this.selectedIntegration = null;

            this.integrations.View.CurrentChanged += this.IntegrationsViewCurrentChanged;
            this.integrations.View.MoveCurrentTo(integration);
        }

        /// <summary>
        /// Deletes the integration once the user has confirmed; the mappings of an EHR integration are cleared first.
        /// </summary>
        private void DeleteIntegrationAfterConfirmation(bool? result, IntegrationUiModel model)
        {
            if (result.HasValue && result.Value)
            {
                // The kind is read from SelectedIntegration, not from the model argument.
                if (this.SelectedIntegration.Template.IntegrationKind == IntegrationKindModel.Ehr)
                {
                    // The local mappings are cleared without another dialog, because the user has
                    // already confirmed the deletion.
                    this.MappingViewModel.ClearMappingsWithoutConfirmation();
                    this.IsBusy = true;

                    // For an EHR integration, deletion waits for the server to clear its mappings.
                    // The return keeps it from being deleted before that call completes.
                    EhrManagementFacade.Instance.ClearMappings(this.SelectedIntegration.Id, null)
                                       .ContinueWith(task => this.OnEhrMappingsCleared(task, model), TaskScheduler.FromCurrentSynchronizationContext());
                    return;
                }

                // Integrations of any other kind are deleted at once.
                this.DeleteIntegration(model);
            }
        }

        private void OnEhrMappingsCleared(Task task, IntegrationUiModel model)
        {
            // On failure the integration is kept and IsBusy is cleared. The error dialog appears
            // only when CheckForKnownExceptions does not report the inner exception as known.
            if (task.IsFaulted)
            {
                if (!AlarmManagementFacade.Instance.CheckForKnownExceptions(task.Exception.InnerException).IsKnown)
                {
                    CommonDialogHelpers.ShowInformationDialog(this.resourceManager,
                                                              "EhrMapping.Clear.Error.Title",
                                                              "EhrMapping.Clear.Error.Statement",
                                                              ModalDialogIconType.Error);
                }

                this.IsBusy = false;
                return;
            }

            // Deletion follows only a completion that did not fault.
            this.DeleteIntegration(model);
        }

        /// <summary>
        /// Adds the units to the selected integration after it was set up for them.
        /// </summary>
        private void OnIntegrationSetUp(Task task, IList<OrganizationGuiModel> units)
        {
            // A failed or canceled setup leaves selections and collections unchanged.
            if (task.Status != TaskStatus.RanToCompletion)
            {
                return;
            }

            // After a successful setup the integration counts as valid, and the license validation
            // fault is removed from the fault handler.
            this.SetValidIntegrationState();
            this.ServiceFaultInfoHandler.RemoveFault(BuildIntegrationLicenseValidationFault);

            // ToList gives a List so ForEach can mark every unit as selected in the UI.
            units.ToList().ForEach(item => item.IsSelected = true);

            // The converted units are appended to the integration's own organization list, which
            // SetSelectedDepartments then reads.
            this.SelectedIntegration.Organizations.AddRange(units.Select(item => OrganizationGuiConverter.Convert(item)));

            this.SetSelectedDepartments();
            this.AddOrganizationsToIntegrationOrganizationCollection(units);
        }

        /// <summary>
        /// Tears the selected integration down for the organization once the user has confirmed.
        /// </summary>
        private void TearDownIntegrationAfterConfirmation(bool? result,
                                                          OrganizationGuiModel organization,
                                                          Func<OrganizationGuiModel, OrganizationModel> convertOrganization,
                                                          Func<Task, bool> onTearDownCompleted)
        {
            if (result.HasValue && result.Value)
            {
                this.IsBusy = true;

                // The same unit list supplies the ids sent to the server and the models updated in
                // OnIntegrationTornDown.
                var units = GetUnits(organization, false);

                // HandleInvalidIntegrationStateFault is handed to the facade as the fault callback
                // for this call. The later continuations run on the UI context, and
                // onTearDownCompleted's result is not used.
                AlarmManagementFacade.Instance.TearDownIntegration(units.Select(item => item.Id),
                                                                   this.SelectedIntegration.Id,
                                                                   this.HandleInvalidIntegrationStateFault)
                                     .ContinueWith(task => this.OnIntegrationTornDown(task, units, convertOrganization), TaskScheduler.FromCurrentSynchronizationContext())
                                     .ContinueWith(onTearDownCompleted, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void OnIntegrationTornDown(Task task,
                                           IList<OrganizationGuiModel> units,
                                           Func<OrganizationGuiModel, OrganizationModel> convertOrganization)
        {
            // A failed or canceled teardown keeps the units selected and assigned.
            if (task.Status != TaskStatus.RanToCompletion)
            {
                return;
            }

            this.SetValidIntegrationState();

            units.ToList().ForEach(item => item.IsSelected = false);

            // Each unit is converted by the supplied delegate, and List Remove drops only an entry
            // equal to the converted model under OrganizationModel's equality.
            foreach (var organizationModel in units.Select(convertOrganization))
            {
                this.SelectedIntegration.Organizations.Remove(organizationModel);
            }

            this.SetSelectedDepartments();
            this.RemoveOrganizationsFromIntegrationOrganizationCollection(units);
        }

        private static bool IsSameOrganization(OrganizationModel item, OrganizationGuiModel unit)
        {
            // Organizations are matched by Id alone.
            return item.Id == unit.Id;
        }

        private static bool IsChildLocation(LocationWithConditionModel location, LocationWithConditionModel root)
        {
            // Only direct children match; grandchildren have another parent id.
            return location.ParentId == root.Id;
        }

        private static bool IsOnLevel(LocationWithConditionModel location, int minLevel)
        {
            // The level must match exactly, not be at least minLevel.
            return location.Level == minLevel;
        }

        /// <summary>
        /// Creates the catch net models of the events that are relevant for the organization.
        /// </summary>
        /// <param name="events">The events.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="enabledEventKinds">The event kinds enabled for the organization.</param>
        /// <returns>The catch net models.</returns>
        private List<CatchNetGuiModel> CreateCatchNetGuiModels(IEnumerable<EventModel> events, int orgId, List<EventKindModel> enabledEventKinds)
        {
            // Each event is paired with its first catch net procedure for orgId, or null when it
            // has none.
            var catchNetGuiModels = events.Select(@event => new
                                                            {
                                                                @event,
                                                                catchNetProcedure = @event.CatchNetProcedures.FirstOrDefault(cnp => cnp.Organization.Id == orgId)
                                                            })
                                          .Where(item => item.catchNetProcedure != null && item.catchNetProcedure.DeviceAddresses.Any()
                                                         || enabledEventKinds.Any(kind => item.@event.Kind.Id == kind.Id))
                                          .Select(item => new CatchNetGuiModel(item.catchNetProcedure ?? new CatchNetProcedureModel
                                                                                                         {
                                                                                                             Id = -1,
                                                                                                             Event = new EventLiteModel
                                                                                                                     {
                                                                                                                         Id = item.@event.Id,
                                                                                                                         Kind = item.@event.Kind,
                                                                                                                         Name = item.@event.Name
                                                                                                                     },
                                                                                                             Organization = OrganizationGuiConverter.Convert(this.SelectedIntegrationOrganization),
                                                                                                             UsesAllOnShift = true
                                                                                                         },
                                                                               this))
                                          .ToList();

            catchNetGuiModels.ForEach(catchNetGuiModel =>
                                      {
                                          // IsWebAssign is true only when an assignment area is
                                          // selected and its work shift strategy is one of the two
                                          // web assignment strategies; with no area it is false.
                                          catchNetGuiModel.IsEnabledForAssign = enabledEventKinds.Any(kind => catchNetGuiModel.Event.Kind.Id == kind.Id);
                                          catchNetGuiModel.IsWebAssign = this.SelectedIntegrationAssignmentArea?.WorkShiftStrategy.OneOf(WorkShiftStrategy.WebAssignment,
                                                                                                                                           WorkShiftStrategy.WebAssignmentOnShift)
                                                                         ?? false;
                                      });

            return catchNetGuiModels;
        }
    }
}
