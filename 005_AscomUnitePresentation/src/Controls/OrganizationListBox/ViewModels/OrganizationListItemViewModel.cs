/*
 * Builds and drives one row of a hierarchical organization list, where each row's visibility,
 * style and selectability depend on both its own flags and the settings of a shared parent list
 * view model. When a row is built with an organization whose ParentId is positive, it finds its
 * parent row in the parent model's Organizations and adds itself to that row's private children
 * list. That list is then used in two ways: expanding or collapsing a row walks it recursively to
 * hide or show descendants, and visibility checks walk it to look for enabled descendants.
 * RefreshStyle re-raises change notifications for every value derived from IsEnabled and the
 * parent settings.
 */
using Ascom.Unite.Presentation.Controls.OrganizationListBox.Views;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ascom.Unite.Presentation.Controls.OrganizationListBox.ViewModels
{
    public class OrganizationListItemViewModel : BindableBase
    {
        public OrganizationListItemViewModel(OrganizationListboxViewModel parentModel)
        {
            ParentModel = parentModel;
        }

        /// <summary>
        /// Links the new row into the tree as it is built, so parent rows must be constructed and
        /// already present in parentModel.Organizations before their children. The organization
        /// argument is dereferenced at once, so it must not be null.
        /// </summary>
        public OrganizationListItemViewModel(OrganizationListboxViewModel parentModel, OrganizationExModel organization)
        {
            ParentModel = parentModel;
            Organization = organization;

            // A ParentId of zero or less marks a root row, which is attached to nothing.
            if (organization.ParentId > 0)
            {
                // The parent row is matched by Organization.Id. If no row matches yet, the
                // null-conditional skips the Add, and this row stays out of every children list
                // without an error.
                parentModel.Organizations.FirstOrDefault(item => item.Organization.Id == organization.ParentId)?.children.Add(this);
            }
        }

        public OrganizationListboxViewModel ParentModel { get; set; }

        private OrganizationExModel organization;
        public OrganizationExModel Organization
        {
            get
            {
                return organization;
            }

            set
            {
                organization = value;
                OnPropertyChanged(() => Organization);
            }
        }

        /// <summary>
        /// Falls back to 0 when no organization has been set, for example after the one-argument
        /// constructor.
        /// </summary>
        public int Level { get { return Organization?.Level ?? 0; } }

        private bool isSelected = false;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected != value)
                {
                    isSelected = value; 
                    OnPropertyChanged(() => IsSelected);
                }
            }
        }

        private bool isEnabled = false;

        public bool IsEnabled
        {
            // The parent's EnableAllOrganizations flag overrides the stored value, so the getter
            // can return true while the backing field is false.
            get => isEnabled || ParentModel.EnableAllOrganizations;
            set
            {
                // Only the stored field is compared, and RefreshStyle then raises notifications
                // for IsEnabled and for every property computed from it.
                if (isEnabled != value)
                {
                    isEnabled = value;
                    RefreshStyle();
                }
            }
        }

        private bool isHidden = false;
        public bool IsHidden
        {
            get => isHidden;
            set
            {
                // SetProperty raises the IsHidden notification and returns true only when the
                // value actually changed, so ItemVisibility is re-raised only on a real change.
                if (SetProperty(ref isHidden, value))
                {
                    OnPropertyChanged(() => ItemVisibility); ;
                }
            }
        }

        private bool isExpanded = false;

        /// <summary>
        /// Gets or sets if node is expanded to show children
        /// </summary>
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                // Only a real change of the expanded state walks the subtree to hide or show
                // descendants.
                if (SetProperty(ref isExpanded, value))
                {
                    HideOrShowChildren(this, value, value);
                }
            }
        }

        /// <summary>
        /// A row collapses if it is hidden, or if it is disabled, the list is outside activation
        /// mode, disabled rows are to be hidden, and no descendant is enabled. For example, a
        /// disabled row A whose grandchild C is enabled stays visible, because the check reaches C
        /// through A's child B.
        /// </summary>
        public Visibility ItemVisibility => IsHidden || (!IsEnabled && !ParentModel.IsInActivationMode && ParentModel.HideDisabledOrganizations && !HasEnabledSiblings(children)) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Checks if any node in the tree is disabled from a children node
        /// </summary>
        /// <param name="children"></param>
        /// <returns></returns>
        private bool HasEnabledSiblings(List<OrganizationListItemViewModel> children)
        {
            // Despite the name, this checks descendants: it returns true if any direct child is
            // enabled, otherwise it recurses into each child's own children. An empty list yields
            // false.
            if (children.Any(item => item.IsEnabled))
                return true;

            foreach (var item in children)
            {
                if (HasEnabledSiblings(item.children))
                    return true;
            }

            return false;
        }

        public bool IsEnabledMemory { get; set; }

        /// <summary>
        /// Rows are dimmed to half opacity only when they are disabled outside activation mode. In
        /// activation mode every row is drawn fully opaque.
        /// </summary>
        public double Opacity => IsEnabled || ParentModel.IsInActivationMode ? 1 : 0.5;

        /// <summary>
        /// A row can be selected only when its kind matches the selection level, the list is not in
        /// activation mode, and either the row is enabled or the parent allows selecting all rows.
        /// </summary>
        public bool IsSelectable => IsOrganizationSelectable && !ParentModel.IsInActivationMode && (IsEnabled || ParentModel.IsAllSelectable);

        private string sortPath = null;
        public string SortPath
        {
            get => sortPath;
            set
            {
                sortPath = value;
                OnPropertyChanged(() => SortPath);
            }
        }

        /// <summary>
        /// Check boxes appear only for selectable rows in Multiple selection mode outside
        /// activation mode.
        /// </summary>
        public Visibility CheckBoxVisibility => ParentModel.IsInActivationMode || !IsOrganizationSelectable || ParentModel.SelectionType != OrganizationListbox.SelectionTypes.Multiple ? Visibility.Collapsed : Visibility.Visible;
        /// <summary>
        /// Radio buttons appear only for selectable rows in Single mode outside activation mode,
        /// and never while disabled rows are being hidden.
        /// </summary>
        public Visibility RadioButtonVisibility => ParentModel.IsInActivationMode || ParentModel.HideDisabledOrganizations || !IsOrganizationSelectable || ParentModel.SelectionType != OrganizationListbox.SelectionTypes.Single ? Visibility.Collapsed : Visibility.Visible;
        /// <summary>
        /// The enable control is shown only in activation mode, and only for rows whose kind
        /// matches the selection level.
        /// </summary>
        public Visibility EnabledVisibility => IsOrganizationSelectable && ParentModel.IsInActivationMode ? Visibility.Visible : Visibility.Collapsed;
        /// <summary>
        /// In Multiple mode each row gets a group name made from its organization id, so no two
        /// rows share a group. In every other mode all rows share the name "Single".
        /// </summary>
        public string GroupName => ParentModel.SelectionType == OrganizationListbox.SelectionTypes.Multiple ? Organization.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) : "Single";

        /// <summary>
        /// These properties read ParentModel settings that raise no notifications on this row, so
        /// this must be called whenever those settings change for the bindings to update.
        /// </summary>
        public void RefreshStyle()
        {
            OnPropertyChanged(() => IsEnabled);
            OnPropertyChanged(() => Opacity);
            OnPropertyChanged(() => ItemVisibility);
            OnPropertyChanged(() => IsSelectable);
            OnPropertyChanged(() => EnabledVisibility);
            OnPropertyChanged(() => RadioButtonVisibility);
            OnPropertyChanged(() => CheckBoxVisibility);
        }

        /// <summary>
        /// Reads Organization.Kind without a null check, so Organization must be set before this or
        /// any property that uses it is read. With SelectionLevels.None, no branch matches and
        /// every kind is unselectable.
        /// </summary>
        private bool IsOrganizationSelectable
        {
            get
            {
                // Units are selectable on Both, All or Unit; custom groups on All or Custom; any
                // other kind on Both, All or Department.
                if (Organization.Kind == OrganizationKindModel.Unit)
                {
                    return ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.Both
                        || ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.All
                        || ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.Unit;
                }
                else if(Organization.Kind == OrganizationKindModel.Custom)
                {
                    return ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.All
                        || ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.Custom;
                }

                return ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.Both
                        || ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.All
                        || ParentModel.SelectionLevel == OrganizationListbox.SelectionLevels.Department;
            }
        }

        /// <summary>
        /// When expanding, the first call passes true as closestParentExpanded, so direct children
        /// become visible. Each grandchild is then hidden unless its own parent row is expanded,
        /// and so on down the tree. When collapsing, justExpanded is false, so every descendant is
        /// hidden regardless of its own expanded state.
        /// </summary>
        private void HideOrShowChildren(OrganizationListItemViewModel model, bool justExpanded, bool closestParentExpanded)
        {
            foreach (var child in model.children)
            {
                child.IsHidden = justExpanded ? !closestParentExpanded : !justExpanded;

                if (!child.IsHidden)
                {
                    // Re-announces the child's expanded state once it becomes visible again, so
                    // its expander binding shows the preserved value.
                    child.OnPropertyChanged(() => IsExpanded);
                }

                // Passes the child's own expanded flag down, so a collapsed child keeps its
                // subtree hidden while an ancestor expands.
                HideOrShowChildren(child, justExpanded, child.isExpanded);
            }
        }

        /// <summary>
        /// Filled only by child rows' constructors, and read directly on other instances by the
        /// recursive walks above.
        /// </summary>
        readonly List<OrganizationListItemViewModel> children = new List<OrganizationListItemViewModel>();
    }
}
