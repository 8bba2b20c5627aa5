/*
 * Builds and updates the catch-net procedure list of the selected integration from the rows of
 * AssignLocationConditionToCatchNetCommand. Each row is matched to an event kind and a procedure
 * of the integration template. The same code also fills missing catch-net numbers for location
 * rows, builds the selectable organization list with its Telligence department mappings, and flags
 * pending changes. RefreshCatchNetProcedures walks the rows and hands each one to
 * SetEnabledParametersForExistingProcedure once CatchNetProceduresModelCollection has entries,
 * then adds placeholder entries for new event kinds. Department changes write
 * IntegrationDepartmentMappings and are compared with OriginalListOfDepMaps, and
 * OnSelectedIntegrationPropertyChanged rolls the result up to the integration and the save
 * command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Extensions;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.UserControls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.UserControls.Telligence;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Consts;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Enums.Keys;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;
using Prism.Regions;
using EventModel = Ascom.Unite.Presentation.Facades.Models.EventModel;
using EventKindModel = Ascom.Unite.Presentation.Facades.Models.EventKindModel;
using Constants = Ascom.Unite.CriticalAlarm.Presentation.Configuration.Consts.Constants;
using ServiceFaultHelper = Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.ServiceFaultHelper;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Refreshes the Catch Net Procedures data.
        /// </summary>
        private void RefreshCatchNetProcedures()
        {
            try
            {
                // Copies the rows into a list so they can be enumerated more than once and passed
                // on to AddNewEventTypesToCatchNetProcedures.
                var ucData = AssignLocationConditionToCatchNetCommand.CatchNetGuiModels.ToList();

                foreach (var item in ucData)
                {
                    // Single throws when the template has no event kind, or several, with the
                    // row's kind id; the exception lands in the catch block below.
                    var @event = SelectedIntegration.Template.EventKinds.Single(kind => kind.Id == item.Event.Kind.Id);

                    // Event kinds without procedures get no catch-net procedure entry.
                    if (@event.Procedures.None())
                    {
                        continue;
                    }

                    // Single throws when the row's SelectedProcedureId is not one of this kind's
                    // procedures.
                    var procedure = @event.Procedures.Single(model => model.Id == item.SelectedProcedureId);

                    // While the view model's shared collection is null or empty, the entry goes
                    // into the row's own CatchNetProceduresModelCollection instead of the shared
                    // one.
                    if (CatchNetProceduresModelCollection.IsNullOrEmpty())
                    {
                        item.CatchNetProceduresModelCollection.Add(new CatchNetGuiModel.CatchNetProceduresModel(@event, procedure));
                        continue;
                    }

                    // Once the shared collection has entries, the row is merged into it rather
                    // than added to the row.
                    SetEnabledParametersForExistingProcedure(item, @event, procedure);
                }

                // New event kinds are only added when CatchNetData already holds data.
                if (!CatchNetData.IsNullOrEmpty())
                {
                    AddNewEventTypesToCatchNetProcedures(ucData);
                }
            }
            catch (Exception exception)
            {
                // The helper records the message under InformationKey and returns false, so the
                // exception is recorded and then rethrown.
                if (!ServiceFaultHelper.HandleUnknownException(ExceptionKeys.InformationKey, exception, ServiceFaultInfoHandler, resourceManager))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Merges one row into the shared collection. The checks run in order: first the
        /// ClientAddress toggle for kind Id 2, then an early return, then adding the row's
        /// catch-net number to an entry with the same kind and procedure, then retyping a
        /// placeholder entry, and finally adding a new entry.
        /// </summary>
        private void SetEnabledParametersForExistingProcedure(CatchNetGuiModel item, EventKindModel @event, ProcedureModel procedure)
        {
            if (@event.Id == 2)
            {
                // Finds the entries of the row's kind whose selected procedure equals the row's
                // procedure; entries without a selected procedure are skipped.
                var procedures = CatchNetProceduresModelCollection
                    .Where(model => model.EventType.Id == item.Event.Kind.Id)
                    .Where(model => model.ProcedureSelectedValue != null)
                    .Where(model => model.ProcedureSelectedValue.Id == item.SelectedProcedureId)
                    .ToList();
                
                foreach (var catchNetProceduresModel in CatchNetProceduresModelCollection)
                {
                    // The entries just found are left unchanged. Every other entry, of any kind,
                    // gets ClientAddress enabled only when none was found; for example, one match
                    // disables ClientAddress on all the others.
                    if (procedures.Where(model => model == catchNetProceduresModel).Any())
                    {
                        continue;
                    }

                    // Entries without a ClientAddress parameter are skipped through ?., while
                    // SingleOrDefault throws if an entry holds two of them.
                    catchNetProceduresModel.ProcedureParameters.SingleOrDefault(parameter => parameter.Parameter.Kind == ProcedureParameterKindModel.ClientAddress)?.SetIsEnabled(procedures.IsNullOrEmpty());
                }
            }

            // The two Any checks are separate, so the row's catch-net number may sit in an entry
            // of another kind and still make the method return without changes.
            if (CatchNetProceduresModelCollection.Any(model => model.EventType.Id == item.Event.Kind.Id)
                && CatchNetProceduresModelCollection.Any(model => model.CatchNetNumbers.Any(catchNet => catchNet == item.CatchNetNumber)))
            {
                return;
            }

            if (CatchNetProceduresModelCollection.Any(model => model.EventType.Id == item.Event.Kind.Id
                                                            && model.ProcedureSelectedValue != null
                                                            && model.ProcedureSelectedValue.Id == procedure.Id))
            {
                // Single throws if two entries share both the kind and the procedure.
                CatchNetProceduresModelCollection
                    .Single(model => model.EventType.Id == item.Event.Kind.Id
                                     && model.ProcedureSelectedValue != null
                                     && model.ProcedureSelectedValue.Id == procedure.Id).CatchNetNumbers.Add(item.CatchNetNumber);
            }
            else if (CatchNetProceduresModelCollection.Any(model => model.EventType.Id == item.Event.Kind.Id
                                                                 && model.ProcedureSelectedValue == null)
                     && procedure.Id == Constants.DefaultProcedureId)
            {
                // A placeholder entry of this kind, one without a procedure, only takes over the
                // event type when the row uses Constants.DefaultProcedureId.
                CatchNetProceduresModelCollection
                    .Single(model => model.EventType.Id == item.Event.Kind.Id
                                     && model.ProcedureSelectedValue == null).SetEventType(@event);
            }
            else if (!CatchNetProceduresModelCollection.Any(model =>
                         model.EventType.Id == item.Event.Kind.Id
                         && model.ProcedureSelectedValue != null
                         && model.ProcedureSelectedValue.Id == procedure.Id))
            {
                // The new entry starts without the row's catch-net number, unlike the branch at
                // the top.
                CatchNetProceduresModelCollection.Add(new CatchNetGuiModel.CatchNetProceduresModel(@event, procedure));
            }
        }

        /// <summary>
        /// Adds new Event Types to Catch Net Procedures.
        /// </summary>
        /// <param name="ucData">The UC data.</param>
        private void AddNewEventTypesToCatchNetProcedures(IReadOnlyCollection<CatchNetGuiModel> ucData)
        {
            // Event kinds already in CatchNetData, leaving out the catch-net kind; the query is
            // lazy and is re-evaluated for each row tested below.
            var eventTypesCatchNetData = CatchNetData.Where(model => model.Event.Kind.Id != EventKindModel.EventKindCatchNetId).Select(model => model.Event.Kind);

            // Rows that are not of the catch-net kind and whose kind, compared with ==, is absent
            // from CatchNetData.
            var revisionNewCatchNetData = ucData.Where(model => model.Event.Kind.Id != EventKindModel.EventKindCatchNetId)
                                                .Where(item => eventTypesCatchNetData.None(model => model == item.Event.Kind));

            // An empty collection is seeded with a catch-net kind entry built from the first
            // catch-net kind row. First throws if ucData has no such row.
            if (CatchNetProceduresModelCollection.None())
            {
                // The seeded procedure carries three parameters: ClientAddress, plus the two
                // attach flags preset to true.
                CatchNetProceduresModelCollection.Add(new CatchNetGuiModel.CatchNetProceduresModel(new EventModel(new EventKindModel(EventKindModel.EventKindCatchNetId),
                    SelectedIntegration.Id,
                    ucData.Where(model => model.Event.Kind.Id == EventKindModel.EventKindCatchNetId).Select(model => model.Event.CatchNetNumbers).First(),
                    ucData.Where(model => model.Event.Kind.Id == EventKindModel.EventKindCatchNetId).Select(model => model.Event.NumberOfBeepsAtEvent).First(),
                    ucData.Where(model => model.Event.Kind.Id == EventKindModel.EventKindCatchNetId).Select(model => model.Event.Question).First(),
                    new ProcedureModel(false, MapKind.Telligence)
                        .IsEnabled),
                    new ProcedureModel(false, MapKind.Telligence)
                        .IsEnabled
                        .SetParameters(new List<ProcedureParameterModel>()
                        {
                            new(new ProcedureParameterKindModel(ProcedureParameterKindModel.ClientAddress)),
                            new(new ProcedureParameterKindModel(ProcedureParameterKindModel.AttachTtsInNotificationToClient)) { ValueAsBool = true },
                            new(new ProcedureParameterKindModel(ProcedureParameterKindModel.AttachSingleCatchNetInNotificationToClient)) { ValueAsBool = true }
                        })));
            }

            // The where clause runs lazily as the loop proceeds, so the entry added for one row
            // already blocks a second entry for another row of the same kind.
            foreach (var parameterModel in from ucCatchNet in revisionNewCatchNetData
                                           where CatchNetProceduresModelCollection.None(model => model.EventType.Id == ucCatchNet.Event.Kind.Id)
                                           select new CatchNetGuiModel.CatchNetProceduresModel(SelectedIntegration.Template.EventKinds.Single(kind => kind.Id == ucCatchNet.Event.Kind.Id), null)
                                           {
                                               // Collection-initializer syntax adds the row's
                                               // number to the entry's existing CatchNetNumbers
                                               // list; it does not replace it.
                                               CatchNetNumbers = { ucCatchNet.CatchNetNumber }
                                           })
            {
                CatchNetProceduresModelCollection.Add(parameterModel);
            }
        }

        /// <summary>
        /// Gives catch-net numbers to location and location-condition rows whose event has none.
        /// Exceptions are recorded and rethrown as in RefreshCatchNetProcedures.
        /// </summary>
        private void RefreshLocationConditionsAndCatchNets()
        {
            try
            {
                var ucData = AssignLocationConditionToCatchNetCommand.CatchNetGuiModels.ToList();

                // The flag is set when any row lacks numbers, whatever its kind, and it is not
                // cleared here.
                if (ucData.Any(model => model.Event.CatchNetNumbers.IsNullOrEmpty()))
                {
                    initialisingRelations = true;
                }

                // Rows of other kinds without numbers are left untouched by both loops.
                foreach (var item in ucData.Where(model => model.Event.CatchNetNumbers.IsNullOrEmpty() && model.Event.Kind.Id == EventKindModel.EventKindLocationId))
                {
                    AssignCatchNetCommandsToTriggerLocation(item);
                }

                foreach (var item in ucData.Where(model => model.Event.CatchNetNumbers.IsNullOrEmpty() && model.Event.Kind.Id == EventKindModel.EventKindLocationConditionId))
                {
                    AssignCatchNetCommandsToTriggerLocationCondition(item);
                }
            }
            catch (Exception exception)
            {
                if (!ServiceFaultHelper.HandleUnknownException(ExceptionKeys.InformationKey, exception, ServiceFaultInfoHandler, resourceManager))
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Replaces the row's numbers with one number per location condition of the template's
        /// location-condition kind. Single throws if the template lacks that kind, and duplicate
        /// condition numbers are added as they stand.
        /// </summary>
        private void AssignCatchNetCommandsToTriggerLocationCondition(CatchNetGuiModel item)
        {
            var selectedEvent = SelectedIntegration.Template.EventKinds.Single(kind => kind.Id == EventKindModel.EventKindLocationConditionId);

            item.CatchNetNumbers.Clear();

            foreach (var condition in selectedEvent.LocationConditions)
            {
                item.CatchNetNumbers.Add(condition.CatchNetNumber);
            }
        }

        /// <summary>
        /// Appends the fixed number "1" without clearing first, so each call adds one more copy.
        /// </summary>
        private void AssignCatchNetCommandsToTriggerLocation(CatchNetGuiModel item)
        {
            string locationCatchNetCommands = "1";

            item.CatchNetNumbers.Add(locationCatchNetCommands);
        }

        /// <summary>
        /// Creates the integration organization list.
        /// </summary>
        private void CreateIntegrationOrganizationList()
        {
            // A null or empty shared organization list leaves SelectableOrganizations unchanged.
            if (!(MultiTenancyObervableCollectionExtensions.Organizations?.Any() ?? false))
            {
                return;
            }

            for (int i = 0; i < MultiTenancyObervableCollectionExtensions.Organizations.Count; i++)
            {
                // Organizations are matched by name, so one already listed under the same name is
                // skipped even if its Id differs.
                if (!SelectableOrganizations.Any(x => x.Name == MultiTenancyObervableCollectionExtensions.Organizations[i].Name))
                {
                    var org = new OrganizationGuiModel(new OrganizationModel { Id = MultiTenancyObervableCollectionExtensions.Organizations[i].Id, Name = MultiTenancyObervableCollectionExtensions.Organizations[i].Name });

                    // if we already have a valid map for the current organization, select it
                    if (IntegrationDepartmentMappings.Any(x => x.AscomId == org.Id.ToString(CultureInfo.InvariantCulture) && x.Kind == MapKind.Telligence))
                    {
                        // The inner FirstOrDefault always finds a mapping because of the Any check
                        // above. If DeptListOfValues has no entry with that non-empty key, the
                        // selection is set to null.
                        var selected = DeptListOfValues.FirstOrDefault(x => !string.IsNullOrEmpty(x.Key) && x.Key == IntegrationDepartmentMappings.FirstOrDefault(x => x.AscomId == org.Id.ToString(CultureInfo.InvariantCulture) && x.Kind == MapKind.Telligence).GuiId)?.ToGuiModel();
                        org.SelectedTelligenceDepartment = selected;
                    }

                    SelectableOrganizations.Add(org);
                }
            }
        }

        /// <summary>
        /// Only HasPendingChanges notifications matter; the integration flag is then recomputed
        /// from the organizations.
        /// </summary>
        private void OnSelectedIntegrationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IntegrationUiModel.HasPendingChanges))
            {
                return;
            }

            // The integration's flag is overwritten with the organizations' state: true if any
            // organization is pending, otherwise false.
            if (SelectableOrganizations.Any(x => x.HasPendingChanges is true))
            {
                SelectedIntegration.HasPendingChanges = true;
                SaveConfigurationCommand.RaiseCanExecuteChanged();
            }
            else
            {
                SelectedIntegration.HasPendingChanges = false;
                SaveConfigurationCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Handles the changed event of the selected departments control.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void HandleSelectedDepartmentsChanged(object sender, EventArgs args)
        {
            // Declared outside the try block so the finally block can see it; it stays null when
            // the sender is not a DepartmentControl bound to an OrganizationGuiModel, and the
            // check is then skipped.
            OrganizationGuiModel org = null;

            try
            {
                if (!(sender is DepartmentControl departmentControl) || !(departmentControl.DataContext is OrganizationGuiModel guiModel))
                {
                    return;
                }

                org = guiModel;

                // The integration's organization list is rebuilt from every selectable
                // organization on each department change.
                SelectedIntegration.Organizations = SelectableOrganizations.Select(x => x.Id).ToList();

                var item = IntegrationDepartmentMappings.FirstOrDefault(x => x.AscomId == org.Id.ToString(CultureInfo.InvariantCulture) && x.Kind == MapKind.Telligence);

                // Each organization has at most one Telligence mapping, keyed by its Id in
                // invariant culture: a new one is added, otherwise its GuiId is replaced.
                if (item is null)
                {
                    IntegrationDepartmentMappings.Add(new TelligenceDeptMappingModel
                    {
                        AscomId = org.Id.ToString(CultureInfo.InvariantCulture),
                        GuiId = org.SelectedTelligenceDepartment.Id,
                        Kind = MapKind.Telligence,
                        IntegrationId = SelectedIntegration.Id
                    });
                }
                else
                {
                    item.GuiId = org.SelectedTelligenceDepartment.Id;
                }
            }
            finally
            {
                if (org is not null)
                {
                    // Runs in finally, so the pending flag is re-evaluated even when the mapping
                    // update throws.
                    CheckIfDepMapsChanged(org);
                }
            }
        }

        /// <summary>
        /// Pending is cleared only when the original mappings contain this exact organization and
        /// department pair. For example, if organization 5 was mapped to department A, choosing B
        /// marks it pending and choosing A again clears it.
        /// </summary>
        private void CheckIfDepMapsChanged(OrganizationGuiModel org)
        {
            bool originalMapExists = OriginalListOfDepMaps.Any(x => x.GuiId == org.SelectedTelligenceDepartment.Id && x.AscomId == org.Id.ToString(CultureInfo.InvariantCulture));

            if (originalMapExists)
            {
                org.HasPendingChanges = false;
                return;
            }

            org.HasPendingChanges = true;
        }

        private void CheckIntegrationTemplateRevision()
        {
            // Both ids are captured before the call so the continuation can tell whether the
            // selection changed while the templates were being fetched.
            var selectedIntegrationTemplateId = SelectedIntegration.Template.Id;
            var selectedIntegrationId = SelectedIntegration.Id;

            // The CancellationToken is never cancelled. The continuation runs on the current
            // synchronization context, so the button flag is set on that context.
            IntegrationFacade.Instance.GetIntegrationTemplates(new CancellationToken(), SiteConverter.Convert(SelectedIntegration.Site)).ContinueWith(task =>
            {
                // task.Result throws when the fetch faulted, which ends the continuation with that
                // exception.
                var availableIntegrationTemplates = task.Result;

                var integrationTemplate = availableIntegrationTemplates?.FirstOrDefault(t => t.Id == selectedIntegrationTemplateId);

                if (integrationTemplate == null)
                {
                    return;
                }

                if (SelectedIntegration?.Id != selectedIntegrationId)
                {
                    return;
                }

                // The update button is shown whenever the stored revision differs from the
                // template's current revision.
                DisplayCustomConnectUpdateButton = selectedIntegration.TemplateRevision != integrationTemplate.TemplateRevision;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
