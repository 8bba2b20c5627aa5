/*
 * Holds the editable state of one discipline: its name and three role pickers for the primary,
 * first backup and second backup levels. Any change to the name or to a picker's selection
 * re-raises IsDirty and re-runs every validation rule. A null discipline id is stored as Id 0,
 * which is add mode; any other id is edit mode. The sibling discipline models are kept only for
 * the duplicate-name rule.
 */
using Ascom.Unite.Presentation.Facades.Models;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    public class EditDisciplineViewModel : ValidationObject
    {
        private ResponseTeamRolePickerViewModel backup1RolePicker;
        private ResponseTeamRolePickerViewModel backup2RolePicker;
        private int id;
        private string name;
        private ResponseTeamRolePickerViewModel primaryRolePicker;
        private ResponseTeamHelper helper;
        private IEnumerable<MessagingGroupDisciplineModel> disciplineModels;

        public EditDisciplineViewModel(ResponseTeamHelper helper, 
            IEnumerable<MessagingGroupDisciplineModel> disciplineModels,
            int? disciplineId=null, 
            string disciplineName=null, 
            int? primaryAssignmentRoleId=null,
            int? primaryAssignmentAreaId=null,
            int? backup1AssignmentRoleId=null,
            int? backup1AssignmentAreaId=null,
            int? backup2AssignmentRoleId=null,
            int? backup2AssignmentAreaId=null)
        {
            // A missing id becomes 0, and IsAddMode and IsEditMode are both derived from this
            // value.
            id = disciplineId ?? 0;
            name = disciplineName;

            primaryRolePicker = new ResponseTeamRolePickerViewModel(RPRMessagingGroupDisciplineAssignmentRoleLevel.Primary,
                primaryAssignmentRoleId, primaryAssignmentAreaId, helper);
            backup1RolePicker = new ResponseTeamRolePickerViewModel(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup1,
                backup1AssignmentRoleId, backup1AssignmentAreaId, helper);
            backup2RolePicker = new ResponseTeamRolePickerViewModel(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup2,
                backup2AssignmentRoleId, backup2AssignmentAreaId, helper);
            // All three pickers share one handler, so a change at any level refreshes dirty state
            // and errors.
            primaryRolePicker.SelectedRoleChanged += SelectedRoleChanged;
            backup1RolePicker.SelectedRoleChanged += SelectedRoleChanged;
            Backup2RolePicker.SelectedRoleChanged += SelectedRoleChanged;

            this.helper = helper;
            this.disciplineModels = disciplineModels;

            // Runs last so the first validation already sees the helper and the sibling
            // disciplines.
            Refresh();
        }

        public ResponseTeamRolePickerViewModel Backup1RolePicker => backup1RolePicker;

        public ResponseTeamRolePickerViewModel Backup2RolePicker => backup2RolePicker;

        public int Id => id;
        public bool IsAddMode => Id == 0;
        public bool IsEditMode => Id != 0;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
                Refresh();
            }
        }

        public ResponseTeamRolePickerViewModel PrimaryRolePicker => primaryRolePicker;

        /// <summary>
        /// In edit mode this is always true. In add mode it turns true once a name is typed or any
        /// role is picked.
        /// </summary>
        public bool IsDirty => IsEditMode || !string.IsNullOrEmpty(Name) || PrimaryRolePicker.SelectedRole != null ||
                               Backup1RolePicker.SelectedRole != null || Backup2RolePicker.SelectedRole != null;

        private void Refresh()
        {
            OnPropertyChanged(()=>IsDirty);
            Validate();
        }

        private void SelectedRoleChanged(object sender, int? e)
        {
            Refresh();
        }

        public void Validate()
        {
            // The empty-name and missing-primary-role errors are attached to Id, not to Name.
            ValidateCondition(() => string.IsNullOrWhiteSpace(Name),
                () => Id, "Cannot be empty");

            ValidateCondition(() => PrimaryRolePicker?.SelectedRole == null,
                () => Id, "Primary Recipient Role must be set");

            ValidateCondition(() => Name != null && Name.Length > 30,
                () => Name, "Can be at most 30 characters");

            // The name comparison ignores case under the current culture and skips the discipline
            // with the same Id. For example, with Id 5 and a sibling "ICU" whose Id is 7, the name
            // "icu" fails. An existing discipline keeping its own name passes.
            ValidateCondition(() =>
                disciplineModels?.Any(dm=>dm.Name.Equals(Name,System.StringComparison.CurrentCultureIgnoreCase) && Id!=dm.Id) ?? false,
                () => Name, "Name is in use, please select another");
        }

    }
}
