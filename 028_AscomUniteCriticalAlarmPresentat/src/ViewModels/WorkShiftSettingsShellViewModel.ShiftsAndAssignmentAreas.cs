/*
 * Holds the shift-template and assignment-area part of the work-shift settings view model:
 * toggling between one and several shifts, choosing a shift strategy, the auto-start flags, and
 * adding or removing assignment areas for organizations. Most setters do not simply store their
 * value; they send changes through WorkShiftFacade and then reload the unit's assignment area with
 * GetAssignmentAreaForUnit on the UI synchronization context. Removing areas runs a chain of
 * checks: work shifts on a background task, an optional confirmation, then messaging groups and
 * connected applications, and only then DeleteAssignmentAreas. All of it relies on shared state
 * such as CurrentAssignmentAreaForUnit, SelectedOrganization and selectedSite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Resources;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.Queries.MessagingGroups;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.Commands.QueryResults.MessagingGroups;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using Ascom.Unite.UtilityLibrary.Mvvm;
using Prism.Commands;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        /// <summary>
        /// There is no equality check, so every assignment notifies. Each assignment also makes the
        /// four copy commands re-query their can-execute state, keeping them in step with the
        /// chosen source unit.
        /// </summary>
        public OrganizationModel CurrentUnitToCopy
        {
            get => currentUnitToCopy;

            set
            {
                currentUnitToCopy = value;
                OnPropertyChanged(() => CurrentUnitToCopy);
                CopyShiftTemplatesCommand.RaiseCanExecuteChanged();
                StaticAssign.CopyFromUnitCommand.RaiseCanExecuteChanged();
                CopyAssignmentRolesCommand.RaiseCanExecuteChanged();
                CopyGeneralRolesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The setter seldom stores the requested value directly. When it has to add, rename or
        /// delete template items, it leaves the field unchanged, persists the change and then
        /// reloads the assignment area for the selected unit.
        /// </summary>
        public bool HasMultipleShifts
        {
            get => hasMultipleShifts;

            set
            {
                if (hasMultipleShifts == value)
                {
                    return;
                }

                // Takes the first shift group's real template items and skips the creator
                // placeholder rows. With no shift groups this gives an empty list instead of null.
                var templateItems = ShiftGroups.FirstOrDefault()?.TemplateItems
                                               .Where(uiItem => !(uiItem is ShiftTemplateItemCreatorUiModel))
                                               .Select(uiItem => uiItem.WorkshiftTemplateItem)
                                               .ToList() ?? new List<WorkShiftTemplateItemModel>();

                // The early return guarantees the value differs from the field, so a false field
                // means multiple shifts are being switched on.
                if (!hasMultipleShifts)
                {
                    // With no items yet, two all-week items named "First shift" and "Second shift"
                    // are created and the area is reloaded.
                    if (!templateItems.Any())
                    {
                        var newTemplateItems = new List<WorkShiftTemplateItemModel>();
                        AddNewWorkShiftTemplateItemToList(newTemplateItems, "First shift");
                        AddNewWorkShiftTemplateItemToList(newTemplateItems, "Second shift");

                        WorkShiftFacade.Instance.AddWorkshiftTemplateItemsToAssignmentArea(CurrentAssignmentAreaForUnit.Id, newTemplateItems)
                                       .ContinueWith(task => this.GetAssignmentAreaForUnit(SelectedOrganization), TaskScheduler.FromCurrentSynchronizationContext());
                        return;
                    }

                    // With exactly one item, it is renamed "First shift" and a second item is
                    // added. The add must finish before the rename is saved, and Unwrap flattens
                    // the nested task so that the reload waits for the update as well.
                    if (templateItems.Count == 1)
                    {
                        templateItems.First().Name = "First shift";
                        var newTemplateItems = new List<WorkShiftTemplateItemModel>();
                        AddNewWorkShiftTemplateItemToList(newTemplateItems, "Second shift");

                        WorkShiftFacade.Instance.AddWorkshiftTemplateItemsToAssignmentArea(CurrentAssignmentAreaForUnit.Id, newTemplateItems)
                                       .ContinueWith(task => WorkShiftFacade.Instance.UpdateWorkShiftTemplateItems(templateItems))
                                       .Unwrap()
                                       .ContinueWith(task => this.GetAssignmentAreaForUnit(SelectedOrganization), TaskScheduler.FromCurrentSynchronizationContext());
                        return;
                    }

                    // Two or more items already exist, so only the flag changes. No
                    // property-changed notification is raised here.
                    hasMultipleShifts = true;
                    return;
                }

                // Switching off with several items needs confirmation, because every item except
                // the first is deleted together with its assignments.
                if (templateItems.Count > 1)
                {
                    CommonDialogHelpers.ShowConfirmationDialog(
                        "Use multiple shifts",
                        "Disabling multiple shifts will cause all shifts but one and the corresponding assignments to be removed for this unit",
                        "Do you want to proceed?",
                        result =>
                        {
                            if (result.HasValue && result.Value)
                            {
                                // The first item is kept and renamed "DEFAULT", and the rest are
                                // deleted. For example, with three items two are deleted and one
                                // is updated. The delete, the update and the reload run in that
                                // order.
                                var firstItem = templateItems.First();
                                firstItem.Name = "DEFAULT";
                                templateItems.RemoveAt(0);

                                WorkShiftFacade.Instance.DeleteWorkShiftTemplateItems(templateItems)
                                               .ContinueWith(task => WorkShiftFacade.Instance.UpdateWorkShiftTemplateItems(Seq.One(firstItem)))
                                               .Unwrap()
                                               .ContinueWith(task => GetAssignmentAreaForUnit(SelectedOrganization), TaskScheduler.FromCurrentSynchronizationContext());
                            }
                            else
                            {
                                // On decline the field is still true. Re-raising the notification
                                // through the dispatcher lets the bound control read the unchanged
                                // value back, rather than firing while the binding is still
                                // pushing the new one.
                                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(delegate
                                                         {
                                                             OnPropertyChanged(nameof(HasMultipleShifts));
                                                         });
                            }
                        });
                }
                else
                {
                    // With no items, a single all-week "DEFAULT" item is created and the area is
                    // reloaded. The field itself is not changed here.
                    if (!templateItems.Any())
                    {
                        var workshiftTemplateItem = new WorkShiftTemplateItemModel
                                                    {
                                                        Name = "DEFAULT",
                                                        Group = string.Empty,
                                                        AssignmentAreaId = CurrentAssignmentAreaForUnit.Id,
                                                        Monday = true,
                                                        Tuesday = true,
                                                        Wednesday = true,
                                                        Thursday = true,
                                                        Friday = true,
                                                        Saturday = true,
                                                        Sunday = true
                                                    };

                        WorkShiftFacade.Instance.AddWorkshiftTemplateItemsToAssignmentArea(CurrentAssignmentAreaForUnit.Id, Seq.One(workshiftTemplateItem))
                                       .ContinueWith(task => this.GetAssignmentAreaForUnit(SelectedOrganization), TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        // Exactly one item exists, so only the flag is cleared.
                        hasMultipleShifts = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only a positive answer discards the changes. Clearing CurrentUnitToCopy first also
        /// refreshes the copy commands before LeaveView runs. Cancelling or dismissing the dialog
        /// does nothing.
        /// </summary>
        private void ConfirmLeaveView(OrganizationUiModel selectedOrg)
        {
            CommonDialogHelpers.ShowConfirmationDialog(
                "Alert",
                "There are unsaved changes. Do you want to discard your changes?",
                string.Empty,
                result =>
                {
                    if (result.HasValue && result.Value)
                    {
                        CurrentUnitToCopy = null;
                        LeaveView(selectedOrg);
                    }
                });
        }

        /// <summary>
        /// Builds an item that is active on all seven days and has an empty group, bound to the
        /// current assignment area. CurrentAssignmentAreaForUnit must be non-null when this is
        /// called.
        /// </summary>
        private void AddNewWorkShiftTemplateItemToList(List<WorkShiftTemplateItemModel> templateItems, string name)
        {          
            templateItems.Add(new WorkShiftTemplateItemModel
                              {
                                  Name = name,
                                  Group = string.Empty,
                                  AssignmentAreaId = CurrentAssignmentAreaForUnit.Id,
                                  Monday = true,
                                  Tuesday = true,
                                  Wednesday = true,
                                  Thursday = true,
                                  Friday = true,
                                  Saturday = true,
                                  Sunday = true
                              });
        }

        /// <summary>
        /// The value is stored even when Validate fails. Only a valid value raises the notification
        /// and re-evaluates AddGroupTemplateCommand.
        /// </summary>
        public string CurrentGroupTemplateName
        {
            get => currentGroupTemplateName;

            set
            {
                currentGroupTemplateName = value;
                if (Validate())
                {
                    OnPropertyChanged(() => CurrentGroupTemplateName);
                    AddGroupTemplateCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public FeedbackType AddRuleFeedbackType
        {
            get => addRuleFeedbackType;

            set
            {
                addRuleFeedbackType = value;
                OnPropertyChanged(() => AddRuleFeedbackType);
            }
        }

        public string AddRuleFeedbackMessage
        {
            get => addRuleFeedbackMessage;

            set
            {
                addRuleFeedbackMessage = value;
                OnPropertyChanged(() => AddRuleFeedbackMessage);
            }
        }

        public string AddSaveEventLevelsMessage
        {
            get => addSaveEventLevelsMessage;

            set
            {
                addSaveEventLevelsMessage = value;
                OnPropertyChanged(() => AddSaveEventLevelsMessage);
            }
        }

        /// <summary>
        /// The setter never assigns the field. A different value queues TryChangeAreaShiftType on
        /// the dispatcher with the new and the current strategy, and that method decides whether
        /// the change happens. Setting the same value is ignored.
        /// </summary>
        public WorkShiftStrategy Strategy
        {
            get => strategy;

            set
            {
                if (strategy != value)
                {
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => TryChangeAreaShiftType(value, strategy));
                }
            }
        }

        public List<GenericListItem<WorkShiftStrategy>> SelectableStrategies { get; private set; }

        /// <summary>
        /// False when there is no area. Also false when the area starts shifts automatically and
        /// auto-start is activated; automatic start alone, or activation alone, still allows
        /// editing.
        /// </summary>
        public bool ShiftEditEnabled
        {
            get
            {
                return CurrentAssignmentAreaForUnit != null &&
                       !(CurrentAssignmentAreaForUnit.UsesAutomaticShiftStart && AutoStartActivated);
            }
        }

        /// <summary>
        /// Every assignment notifies, even with an unchanged value, and then calls
        /// RaiseAutoStartChanged for the properties that depend on it.
        /// </summary>
        public bool AutoStartActivated
        {
            get => autoStartActivated;
            set
            {
                autoStartActivated = value;
                OnPropertyChanged(() => AutoStartActivated);
                RaiseAutoStartChanged();
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads: StaticAssign or WebAssign, or else
        /// WebCustom when extendedAutoStartIsAllowed is set. A missing area gives false on both
        /// branches.
        /// </summary>
        public bool AutoStartIsAllowed =>
            (CurrentAssignmentAreaForUnit?.WorkShiftStrategy.OneOf(WorkShiftStrategy.StaticAssign, WorkShiftStrategy.WebAssign)
                ?? false)
            || extendedAutoStartIsAllowed && CurrentAssignmentAreaForUnit?.WorkShiftStrategy == WorkShiftStrategy.WebCustom;

        /// <summary>
        /// WebCustom counts as web assign here as well as WebAssign.
        /// </summary>
        public bool IsWebAssign =>
            CurrentAssignmentAreaForUnit != null && CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.WebAssign, WorkShiftStrategy.WebCustom);

        /// <summary>
        /// Requests one new area for each organization, named after it with " assignment area",
        /// with the Manual strategy and three escalation levels. The callback handles a failed
        /// request.
        /// </summary>
        public void AddAssignmentAreas(IEnumerable<OrganizationModel> organizations)
        {
            Ascom.Unite.Presentation.Facades.UserAssignmentFacade.Instance.AddAssignmentAreasWithTeamNone(
                organizations.Select(organization => new AssignmentAreaModel
                                                     {
                                                         Organization = organization,
                                                         Name = organization.Name + " assignment area",
                                                         WorkShiftStrategy = WorkShiftStrategy.Manual,
                                                         MaxEscalationLevels = 3
                                                     }),
                exception =>
                {
                    // A license fault shows the licensing message, formatted with the number of
                    // organizations in this request.
                    if (exception is FaultException<LicenseValidationServiceFault>)
                    {
                        CommonDialogHelpers.ShowInformationDialog(
                            () => resourceManager.GetString("Settings_LicenseError_Title"),
                            () => string.Format(resourceManager.GetString("Settings_LicenseError_Message"), organizations.Count()),
                            ModalDialogIconType.Error);
                    }
                    else
                    {
                        CommonDialogHelpers.ShowInformationDialog(
                            resourceManager,
                            "Settings_LicenseError_Title",
                            "Settings_UnspecifiedActivationError_Message",
                            ModalDialogIconType.Error);
                    }

                    // Whatever the failure, the organizations are removed from ActiveOrganizations
                    // by Id on the dispatcher, so none of them stays shown as active after the
                    // request failed. The handler then returns true.
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => ActiveOrganizations.RemoveWhere(org => organizations.Any(o => o.Id == org.Id)));
                    return true;
                });
        }

        /// <summary>
        /// The scheduler is captured here, on the calling thread, so that DeleteAssignmentAreas can
        /// later continue on this context. The loading itself runs on a long-running background
        /// task.
        /// </summary>
        public void RemoveAssignmentAreas(IEnumerable<OrganizationModel> organizations)
        {
            var assignmentAreaIds = new List<int>();
            var scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // Shared between the background task and this method. It becomes true once any area
            // has work shifts or its check fails, and it is only read after the task has
            // completed.
            bool askUser = false;
            var loadData = Task.Factory.StartNew(() =>
                                            {
                                                var assignmentAreas = Ascom.Unite.Presentation.Facades.UserAssignmentFacade.Instance
                                                                           .GetAssignmentAreasByOrganizations(organizations.Select(item => item.Id).ToList()).Result;

                                                assignmentAreaIds = assignmentAreas.Select(item => item.Id).ToList();
                                                foreach (var assignmentAreaId in assignmentAreaIds)
                                                {
                                                    // Areas are checked one at a time because of Wait,
                                                    // with DateTime.MinValue as the date argument. The
                                                    // loop stops at the first area that needs
                                                    // confirmation.
                                                    WorkShiftFacade.Instance.CheckAssignmentAreaHasWorkShifts(assignmentAreaId, DateTime.MinValue)
                                                                   .ContinueWith(
                                                                       t =>
                                                                       {
                                                                           // A failed check is treated like an area that has
                                                                           // work shifts, so the user is still asked.
                                                                           if (t.IsFaulted || t.Result)
                                                                           {
                                                                               askUser = true;
                                                                           }
                                                                       })
                                                                   .Wait();

                                                    if (askUser)
                                                    {
                                                        return;
                                                    }
                                                }
                                            }, TaskCreationOptions.LongRunning);

            // Blocks the calling thread until the areas are loaded and checked, so that askUser
            // and assignmentAreaIds are final below.
            Task.WaitAll(loadData);

            if (askUser)
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    resourceManager,
                    "Organizations.Confirmation.RemoveAlarm.Title",
                    "Organizations.Confirmation.RemoveAlarm.Statement",
                    "Organizations.Confirmation.RemoveAlarm.Question",
                    result =>
                    {
                        if (result.HasValue && result.Value)
                        {
                            AdditionalDeleteAssignmentAreaChecks(organizations, assignmentAreaIds, scheduler);
                        }
                        else
                        {
                            // On decline nothing is deleted. The unit's area and the site's
                            // organization list are reloaded so that the views show the unchanged
                            // data.
                            GetAssignmentAreaForUnit(SelectedOrganization);
                            GetOrganizationsWithAssignmentAreaBySite(selectedSite);
                        }
                    });
            }
            else
            {
                // With no work shifts found, deletion goes straight to the remaining checks
                // without asking.
                AdditionalDeleteAssignmentAreaChecks(organizations, assignmentAreaIds, scheduler);
            }
        }

        /// <summary>
        /// Runs two blocking queries. Deletion goes ahead only when no messaging group uses the
        /// areas and no assign-adapter application is connected to the organizations; otherwise an
        /// error dialog is shown and the data is reloaded.
        /// </summary>
        private void AdditionalDeleteAssignmentAreaChecks(IEnumerable<OrganizationModel> organizations, List<int> assignmentAreaIds, TaskScheduler scheduler)
        {
            var messagingGroups = Ascom.Unite.Presentation.Facades.CommandFacade.SendQuery<MessagingGroupsMiniQueryResult>(
                new MessagingGroupsMiniQuery(new MessagingGroupsFilter { AssignmentAreaIds = assignmentAreaIds })).Result;

            // A null or faulted query result counts as no messaging groups, so the check falls
            // through to the application query.
            if (messagingGroups != null && !messagingGroups.IsFaulted && messagingGroups.Items.Any())
            {
                // Only the first 20 team names are listed. For example, 27 groups show 20 names
                // followed by "and 7 more.", while 20 or fewer give a zero or negative remainder
                // and no suffix.
                var numberOfItemsToDisplay = 20;
                var remaining = messagingGroups.Items.Count() - numberOfItemsToDisplay;
                var builder = resourceManager.GetString("Organizations.Confirmation.RemoveAlarm.RolesInUse.Statement");

                builder += Environment.NewLine + Environment.NewLine +
                           "Affected teams:" + Environment.NewLine + Environment.NewLine +
                           string.Join(", ", messagingGroups.Items.Take(numberOfItemsToDisplay).Select(item => item.Name));

                if (remaining > 0)
                {
                    builder += $"{Environment.NewLine}{Environment.NewLine}" +
                               $"and {remaining} more.";
                }

                // Passing ToString as a method group hands the dialog delegates that produce the
                // title and the message text.
                CommonDialogHelpers.ShowInformationDialog(
                    resourceManager.GetString("Organizations.Confirmation.RemoveAlarm.Title").ToString,
                    builder.ToString,
                    ModalDialogIconType.Error);

                GetAssignmentAreaForUnit(SelectedOrganization);
                GetOrganizationsWithAssignmentAreaBySite(selectedSite);
            }
            else
            {
                var applicationItemsQueryResult =
                    Ascom.Unite.Presentation.Facades.CommandFacade.SendQuery<AssignAdapterApplicationsByOrganizationsQueryResult>(
                        new AssignAdapterApplicationsByOrganizationsQuery(organizations.Select(item => item.Id).ToArray()))
                           .Result;

                // The suffix makes the wording plural when more than one application is connected.
                // Each application's description is written on its own indented line.
                if (applicationItemsQueryResult.Applications.Any())
                {
                    var builder = new StringBuilder();
                    var suffix = applicationItemsQueryResult.Applications.Count() > 1 ? "s" : string.Empty;

                    builder.AppendLine("One or more events have been configured by the following application" + suffix + ":");
                    builder.AppendLine();
                    builder.AppendLine();

                    applicationItemsQueryResult.Applications.ForEach(item =>
                                                                     {
                                                                         builder.Append("   ");
                                                                         builder.AppendLine(item.Description);
                                                                     });

                    builder.AppendLine();
                    builder.AppendLine();
                    builder.Append("The application" + suffix + " must be disconnected from one or more unit(s) you wanted to clear. Changes will not be applied.");

                    // The title follows the count: "Application is connected" for one application,
                    // "Applications are connected" for more.
                    CommonDialogHelpers.ShowInformationDialog(
                        ("Application" + (applicationItemsQueryResult.Applications.Count() > 1 ? "s are" : " is") + " connected").ToString,
                        builder.ToString,
                        ModalDialogIconType.Error);

                    GetAssignmentAreaForUnit(SelectedOrganization);
                    GetOrganizationsWithAssignmentAreaBySite(selectedSite);
                }
                else
                {
                    // Both checks passed, so the collected area ids are deleted using the
                    // scheduler captured by the caller.
                    DeleteAssignmentAreas(assignmentAreaIds, scheduler);
                }
            }
        }
    }
}
