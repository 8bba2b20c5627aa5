using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles
{
    /// <summary>
    /// One choice in an event escalation level: an assignment role (or, with role Id 0, a group
    /// such as "Previous Levels") with the way it is assigned; a group lists its roles as children.
    /// </summary>
    public class RoleSelectionItem : BindableBase
    {
        private readonly string namePrefix = string.Empty;
        private string name;

        public RoleSelectionItem()
        {
            Children = new ObservableCollection<RoleSelectionItem>();
        }

        public RoleSelectionItem(
            AssignmentRoleModel role,
            string name = null,
            bool forAllAssigned = false,
            KindAssignedEnum kindAssigned = KindAssignedEnum.SpecificRole,
            bool isCheckBoxVisible = true,
            bool isChild = false,
            int indentLevel = 0,
            IEnumerable<RoleSelectionItem> children = null)
        {
            Role = role;
            this.name = name ?? role.Name;
            // A label built around the role's name ("All <role>") keeps its prefix when the role
            // is renamed.
            if (role.Name != null && this.name.EndsWith(role.Name))
            {
                namePrefix = this.name.Substring(0, this.name.Length - role.Name.Length);
            }

            ForAllAssigned = forAllAssigned;
            KindAssigned = kindAssigned;
            IsCheckBoxVisible = isCheckBoxVisible;
            IsChild = isChild;
            IndentLevel = indentLevel;
            Children = new ObservableCollection<RoleSelectionItem>(children ?? new RoleSelectionItem[0]);
        }

        public AssignmentRoleModel Role { get; private set; }

        public int Id => Role.Id;

        public int AssignmentAreaId => Role.AssignmentAreaId;

        public string Name
        {
            get => name;
            private set => SetProperty(ref name, value);
        }

        public bool ForAllAssigned { get; }

        public KindAssignedEnum KindAssigned { get; }

        public bool IsCheckBoxVisible { get; }

        public bool IsChild { get; }

        public int IndentLevel { get; }

        public ObservableCollection<RoleSelectionItem> Children { get; }

        public void UpdateFromRole(AssignmentRoleModel role)
        {
            Role = role;
            Name = namePrefix + role.Name;
        }

        public override string ToString() => Name;
    }
}
