/*
 * Provides the blank entry row for creating an assignment role. Typing a name validates it against
 * the other roles and refreshes AddCommand. Running AddCommand passes DoAdd to
 * VerifyVoiceNumberIfNecessary. DoAdd then sends a new role model to the facade and, on success,
 * reloads the parent's roles, tells each event escalation about the new role and clears the row.
 * The saving flag keeps AddCommand disabled while the server call is in flight.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Facades = Ascom.Unite.Presentation.Facades;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles
{
    public class AssignmentRoleCreatorUiModel : AssignmentRoleUiModel
    {
        public AssignmentRoleCreatorUiModel(WorkShiftSettingsShellViewModel parent) : base(parent, null)
        {
            // DoAdd is handed to VerifyVoiceNumberIfNecessary as a callback. The add is allowed
            // only with a non-empty name, no recorded errors, an editable row and no save in
            // progress.
            AddCommand = new DelegateCommand(
                () => { VerifyVoiceNumberIfNecessary(DoAdd); },
                () => !Name.IsNullOrEmpty() && !HasErrors && !IsReadOnly && !saving);

        }

        public DelegateCommand AddCommand { get; }

        public override string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                // Validation runs before the change notification, so the view sees the error state
                // that matches the new name.
                Validate();
                OnPropertyChanged(() => Name);
                // CanExecute reads Name and HasErrors, and both may have changed here.
                AddCommand.RaiseCanExecuteChanged();
            }
        }

        public override bool Validate()
        {
            // Because of the short-circuit, the length check runs only when the uniqueness check
            // records nothing. A null Name makes the comparison false, so only one error appears
            // at a time.
            return !(ValidateCondition(HasUniqueName(), () => Name, "The role must have a unique name for the organization") ||
                     ValidateCondition(() => Name?.Trim().Length > 40, () => Name,
                                       LocalizationResource.Settings_Role_Name_Length));
        }

        public override bool IsReadOnly
        {
            get
            {
                return isReadonly;
            }
            set
            {
                // Notifying and re-querying AddCommand only on a real change avoids redundant UI
                // refreshes.
                if (value != isReadonly)
                {
                    isReadonly = value;
                    OnPropertyChanged(() => IsReadOnly);
                    AddCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The role gets the next sort order in the list matching its type, e.g. max SortNo 4 gives
        /// 5; an empty list counts as max 0.
        /// </summary>
        private void DoAdd()
        {
            // Picks the list whose SortNo values set the new SortOrder. Any type other than
            // OnCall, General or Unit falls through to the location list.
            var list = 
                AssignmentRoleType == Facades.Models.AssignmentRoleTypeEnumModel.OnCall ? parentViewModel.OnCallRoles :
                AssignmentRoleType == Facades.Models.AssignmentRoleTypeEnumModel.General ? parentViewModel.GeneralRoles :
                AssignmentRoleType == Facades.Models.AssignmentRoleTypeEnumModel.Unit ? parentViewModel.AssignmentRolesByUnit : 
                parentViewModel.AssignmentRolesByLocation;

            var assignmentRole = new Facades.Models.AssignmentRoleModel()
            {
                AssignmentAreaId = parentViewModel.CurrentAssignmentAreaForUnit.Id,
                AssignmentRoleType = AssignmentRoleType,
                EventLevels = new List<Facades.Models.EventLevelModel>(),
                SortOrder = list.Select(r => r.SortNo).DefaultIfEmpty().Max() + 1,
                Name = Name.Trim(),
                VoiceNumber = voiceNumber?.Trim(),
                Mandatory = Mandatory,
                MaxNoOfAssignees = MaxNoOfAssignees,
                AllowRoleChat = AllowRoleChat,
            };
            // Set before the call so a second click cannot start a duplicate add.
            saving = true;
            AddCommand.RaiseCanExecuteChanged();

            // The continuation is scheduled on the synchronization context that is current when
            // DoAdd runs. Its flag resets and UI updates therefore run on that context.
            UserAssignmentFacade.Instance.AddAssignmentRole(assignmentRole).ContinueWith(task =>
            {
                // Cleared on both success and failure, so the user can retry after an error.
                saving = false;
                AddCommand.RaiseCanExecuteChanged();

                if (!task.IsFaulted)
                {
                    parentViewModel.LoadAssignmentRoles();

                    parentViewModel.MoveThisRoleDownCommand.RaiseCanExecuteChanged();
                    parentViewModel.MoveThisRoleUpCommand.RaiseCanExecuteChanged();

                    // Each escalation gets a selection item built from the role the server
                    // returned.
                    parentViewModel.EventEscalations.ForEach(ee => ee.AddRoleSelectionItem(new RoleSelectionItem(task.Result)));
                    Clear();
                }
                else
                {
                    CommonDialogHelpers.ShowInformationDialog(() => "Add error",
                                                   () => "Server error occured when adding assignment role.",
                                                   Facades.ModalDialogIconType.Error);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Writes the backing fields directly rather than the setters, so the emptied name is not
        /// run through Validate.
        /// </summary>
        private void Clear()
        {
            name = null;
            mandatory = false;
            AddCommand.RaiseCanExecuteChanged();
            OnPropertyChanged(() => Name);
            OnPropertyChanged(() => Mandatory);
        }

        private Func<bool> HasUniqueName()
        {
            return () =>
            {
                // Returns true when another non-creator role has the same lower-cased name. For
                // example, typing "Night Nurse " matches an existing "night nurse" once trimmed.
                return parentViewModel.AssignmentRoles
                                  .Where(r => !(r is AssignmentRoleCreatorUiModel))
                                  .Any(r => object.Equals(r.Name?.ToLower(), Name?.ToLower().Trim() ?? Name));
            };
        }
    }
}
