/*
 * Drives the response-team editor for one messaging group. It shows a list of the group's
 * disciplines, a single edit form, and a list of disciplines from response-team groups that can be
 * copied into the form. Edits happen on the EditDisciplineViewModel held in Discipline.
 * ModifyDisciplineCommand writes that form back into the parent's MessagingGroupModel, adding or
 * updating the discipline and its primary and two backup role entries, then hands the model to the
 * parent. Edit and copy fill a fresh form from a selected entry, and cancel swaps in an empty one.
 * A single ResponseTeamHelper is shared by every form and list item, and the copy list is reloaded
 * by query at startup and on pub/sub notifications about other groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.Commands.DataContracts.MessagingGroups;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Resources;
using Ascom.Unite.Services.Commands.Queries.MessagingGroups;
using Ascom.Unite.Services.Commands.QueryResults.MessagingGroups;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    public class ResponseTeamConfigurationViewModel : BindableBase
    {
        private EditDisciplineViewModel discipline;
        private MessagingGroupViewModel parent;
        private ListDisciplineViewModel selectedDiscipline;
        private CopyDisciplineViewModel selectedCopyDiscipline;
        /// <summary>
        /// Shared by every edit form and list item created here, so refreshing its organizations
        /// updates them all at once.
        /// </summary>
        private readonly ResponseTeamHelper helper;

        public ResponseTeamConfigurationViewModel(MessagingGroupViewModel parent, IEnumerable<AssignmentAreaLiteContract> assignmentAreas)
        {
            Disciplines = new ObservableCollection<ListDisciplineViewModel>();
            CopyDisciplines = new ObservableCollection<CopyDisciplineViewModel>();
            this.parent = parent;
            helper = new ResponseTeamHelper(parent.ActivatedOrganizations);

            // Keeps the shared helper in step whenever the parent reloads its organizations. The
            // constructor argument only seeds it once, and is skipped when null.
            parent.AssignOrganizationsRefreshed += (sender, refreshedAssignmentAreas) =>
            {
                helper.RefreshOrganizations(refreshedAssignmentAreas);
            };

            if (assignmentAreas != null)
            {
                helper.RefreshOrganizations(assignmentAreas);
            }

            // With the notifications we have no record on which sequential group(s) are currently opened, so best is to just always refresh whenever certain 
            // properties change. If the extra copy buttons are enabled in the future, it would be better to add more filters.
            PublishSubscribeFacade.Instance.Subscribe(
                "MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A",
                OnMessagingGroupUpdated,
                false);
            // The returned task is not awaited, so the copy list fills in when the query
            // completes, possibly after construction has finished.
            RefreshCopyDisciplineList();
            // Starts with an empty form, built before any of the commands below exist.
            Discipline = new EditDisciplineViewModel(helper, parent.MessagingGroupModel?.MessagingGroupDisciplines);
            // Sorted by name for display. When the parent has no model, the null-conditional chain
            // yields null and an empty list is added instead.
            Disciplines.AddRange(parent.MessagingGroupModel?.MessagingGroupDisciplines.OrderBy(md => md.Name).Select(md => new ListDisciplineViewModel(md, helper)) ?? new List<ListDisciplineViewModel>());
            // Seeds the helper with every assignment role already used at any level by any
            // discipline of this group.
            helper.AddToCache(parent.MessagingGroupModel?.MessagingGroupDisciplines.SelectMany(
                mgd => mgd.MessagingGroupDisciplineRoles.Select(mgda => mgda.AssignmentRole)));

            // Discards unsaved edits by replacing the form with a new empty one. It is enabled
            // only while the form reports IsDirty, which the Discipline setter re-checks on each
            // property change of the form.
            CancelDisciplineCommand = new DelegateCommand(() =>
            {
                Discipline = new EditDisciplineViewModel(helper, parent.MessagingGroupModel?.MessagingGroupDisciplines);
                CancelDisciplineCommand?.RaiseCanExecuteChanged();
                ModifyDisciplineCommand?.RaiseCanExecuteChanged();
            }, () => Discipline.IsDirty);

            ModifyDisciplineCommand = new DelegateCommand(() =>
            {
                // Validation runs first so HasErrors reflects the current values. Any change in
                // errors raises ErrorsChanged, which re-evaluates the commands through Refresh.
                Discipline.Validate();

                if (Discipline.HasErrors)
                {
                    return;
                }

                MessagingGroupDisciplineModel facadeModel = null;

                // A nonzero Id comes from a form filled by EditDisciplineCommand. Single throws
                // unless exactly one discipline in the model has that Id.
                if (Discipline.Id != 0)
                {
                    // Edit existing
                    facadeModel = parent.MessagingGroupModel.MessagingGroupDisciplines.Single(d => d.Id == Discipline.Id);
                }
                else
                {
                    // Add another one
                    facadeModel = new MessagingGroupDisciplineModel();
                    // Added to the model first and then filled in place by the lines below.
                    parent.MessagingGroupModel.MessagingGroupDisciplines.Add(facadeModel);
                }

                facadeModel.Name = Discipline.Name;

                // Each picker owns one level, so these three calls add, update or remove the
                // primary, first backup and second backup entries independently of each other.
                UpdateFacadeModelWithRoleAssignment(facadeModel, discipline.PrimaryRolePicker);
                UpdateFacadeModelWithRoleAssignment(facadeModel, discipline.Backup1RolePicker);
                UpdateFacadeModelWithRoleAssignment(facadeModel, discipline.Backup2RolePicker);

                parent.TryUpdateMessagingGroupModel("ResponseTeam");
            }, () => !Discipline.HasErrors);

            EditDisciplineCommand = new DelegateCommand(() =>
            {
                // Each level is looked up separately. A missing level or a null role list leaves
                // that level's role id and area id null.
                var primaryRole = SelectedDiscipline.FacadeModel.MessagingGroupDisciplineRoles?.FirstOrDefault(da => da.Level == RPRMessagingGroupDisciplineAssignmentRoleLevel.Primary)?.AssignmentRole;
                var backup1Role = SelectedDiscipline.FacadeModel.MessagingGroupDisciplineRoles?.FirstOrDefault(da => da.Level == RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup1)?.AssignmentRole;
                var backup2Role = SelectedDiscipline.FacadeModel.MessagingGroupDisciplineRoles?.FirstOrDefault(da => da.Level == RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup2)?.AssignmentRole;

                // Setting null first raises a change notification for no form before the new one
                // is announced, so bindings see two separate updates.
                Discipline = null;
                Discipline = new EditDisciplineViewModel(helper, parent.MessagingGroupModel?.MessagingGroupDisciplines, SelectedDiscipline.FacadeModel.Id, SelectedDiscipline.FacadeModel.Name,
                    primaryRole?.Id, primaryRole?.AssignmentAreaId,
                    backup1Role?.Id, backup1Role?.AssignmentAreaId,
                    backup2Role?.Id, backup2Role?.AssignmentAreaId);
            }, () => SelectedDiscipline != null);

            DeleteDisciplineCommand = new DelegateCommand(() =>
            {
                // Removes the entry by reference from the parent's model only; the local
                // Disciplines collection is not touched here.
                parent.MessagingGroupModel.MessagingGroupDisciplines.Remove(SelectedDiscipline.FacadeModel);

                parent.TryUpdateMessagingGroupModel("Discipline");
            }, () => SelectedDiscipline != null);

            CopyDisciplineCommand = new DelegateCommand(() =>
            {
                var primaryRole = SelectedCopyDiscipline.DisciplineModel.MessagingGroupDisciplineRoles?.FirstOrDefault(da => da.Level == RPRMessagingGroupDisciplineAssignmentRoleLevel.Primary)?.AssignmentRole;
                var backup1Role = SelectedCopyDiscipline.DisciplineModel.MessagingGroupDisciplineRoles?.FirstOrDefault(da => da.Level == RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup1)?.AssignmentRole;
                var backup2Role = SelectedCopyDiscipline.DisciplineModel.MessagingGroupDisciplineRoles?.FirstOrDefault(da => da.Level == RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup2)?.AssignmentRole;

                // Only the source's name and role selections are carried over; its id is not
                // passed, so the form is not tied to the source discipline.
                Discipline = new EditDisciplineViewModel(helper, parent.MessagingGroupModel?.MessagingGroupDisciplines, 
                    null, SelectedCopyDiscipline.DisciplineName,
                    primaryRole?.Id, primaryRole?.AssignmentAreaId,
                    backup1Role?.Id, backup1Role?.AssignmentAreaId,
                    backup2Role?.Id, backup2Role?.AssignmentAreaId);

                // Clearing the selection disables this command again through the
                // SelectedCopyDiscipline setter.
                SelectedCopyDiscipline = null;
            }, () => SelectedCopyDiscipline != null);
        }

        /// <summary>
        /// Handler for the pub/sub topic subscribed in the constructor; it decides whether the copy
        /// list may be out of date.
        /// </summary>
        private void OnMessagingGroupUpdated(NotificationData obj)
        {
            var notification = MessagingGroupNotification.Parse(obj);
            // Notifications that fail to parse are ignored, and so are updates to this view
            // model's own group.
            if (notification == null || notification.MessagingGroupId == parent.MessagingGroupModel?.Id)
            {
                return;
            }

            // For example, an update to group 7 with no affected role ids reloads the list only if
            // some CopyDisciplines entry has MessagingGroupId 7.
            if ((notification.DisciplineAssignmentRoleIdsAffected?.Any() ?? false)
                || CopyDisciplines.Any(d => d.MessagingGroupId == notification.MessagingGroupId))
            {
                RefreshCopyDisciplineList();
            }
        }

        public DelegateCommand ModifyDisciplineCommand { get; }
        public DelegateCommand CancelDisciplineCommand { get; }
        public DelegateCommand DeleteDisciplineCommand { get; }

        /// <summary>
        /// Each assignment subscribes to the new form's ErrorsChanged and PropertyChanged, so the
        /// enabled state of the commands follows whichever form is current.
        /// </summary>
        public EditDisciplineViewModel Discipline
        {
            get => discipline;
            set {
                discipline = value;

                OnPropertyChanged(() => Discipline);

                if (discipline != null)
                {
                    discipline.ErrorsChanged += (s, e) => Refresh();
                    discipline.PropertyChanged += (s, arg) => CancelDisciplineCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public ObservableCollection<ListDisciplineViewModel> Disciplines { get; }
        public DelegateCommand EditDisciplineCommand { get; }
        /// <summary>
        /// Edit and Delete both require a selection, so both are re-evaluated whenever it changes.
        /// </summary>
        public ListDisciplineViewModel SelectedDiscipline
        {
            get => selectedDiscipline;
            set
            {
                selectedDiscipline = value;

                OnPropertyChanged(() => SelectedDiscipline);
                DeleteDisciplineCommand.RaiseCanExecuteChanged();
                EditDisciplineCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand CopyDisciplineCommand { get; }
        public ObservableCollection<CopyDisciplineViewModel> CopyDisciplines { get; }

        public CopyDisciplineViewModel SelectedCopyDiscipline
        {
            get => selectedCopyDiscipline;
            set
            {
                selectedCopyDiscipline = value;
                CopyDisciplineCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(() => SelectedCopyDiscipline);
            }
        }

        /// <summary>
        /// Re-evaluates the four commands that depend on the edit form or the list selection.
        /// CopyDisciplineCommand is handled by its own setter.
        /// </summary>
        private void Refresh()
        {
            ModifyDisciplineCommand?.RaiseCanExecuteChanged();
            CancelDisciplineCommand?.RaiseCanExecuteChanged();
            DeleteDisciplineCommand?.RaiseCanExecuteChanged();
            EditDisciplineCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Brings one level's entry in the discipline's role list in line with a picker. For
        /// example, a Backup1 picker with a role creates or overwrites the Backup1 entry, while one
        /// with no role removes an existing Backup1 entry. Other levels stay untouched.
        /// </summary>
        private void UpdateFacadeModelWithRoleAssignment(MessagingGroupDisciplineModel facadeModel, ResponseTeamRolePickerViewModel rolePicker)
        {
            var addedRole = facadeModel.MessagingGroupDisciplineRoles.FirstOrDefault(x => x.Level == rolePicker.Level);

            if (rolePicker.SelectedRole != null)
            {
                if (addedRole == null)
                {
                    addedRole = new MessagingGroupDisciplineRoleModel();
                    facadeModel.MessagingGroupDisciplineRoles.Add(addedRole);
                }

                // A new AssignmentRoleModel carrying only the role id replaces the entry's
                // previous role object rather than editing it.
                addedRole.AssignmentRole = new AssignmentRoleModel { Id = rolePicker.SelectedRole.AssignmentRoleId };
                addedRole.MessagingGroupDisciplineId = facadeModel.Id;
                addedRole.Level = rolePicker.Level;
            }
            else if (addedRole != null)
            {
                facadeModel.MessagingGroupDisciplineRoles.Remove(addedRole);
            }
        }

        /// <summary>
        /// Reloads every response-team group, excluding multicast and sequential groups, and lists
        /// each of their disciplines as a copy source.
        /// </summary>
        private async Task RefreshCopyDisciplineList()
        {
            var messagingGroups = (await CommandFacade.SendQuery<MessagingGroupsMiniQueryResult>(new MessagingGroupsMiniQuery
            {
                OnlyResponseTeams = true,
                IncludeMulticast = false,
                IncludeSequential = false
            })).Items;

            // One entry per discipline, built from its group and its id. The current group is not
            // filtered out.
            var query = messagingGroups.SelectMany(mg => mg.MessagingGroupDisciplines.Select(
                d => new CopyDisciplineViewModel(mg, d.Id))).ToList();

            // The list is replaced as a whole and the selection cleared, which also disables
            // CopyDisciplineCommand until a new entry is picked.
            CopyDisciplines.Clear();
            CopyDisciplines.AddRange(query);
            SelectedCopyDiscipline = null;
        }
    }
}
