/*
 * A bindable node for an organization tree. Each node wraps one organization and builds its whole
 * subtree in its constructor, with children in natural name order. Each node also records its
 * parent and a breadcrumb-style path name. Checkbox, radio button and toggle button visibility and
 * the group name are computed on every read from the owning tree view model's selection level,
 * selection type and radio-hiding flag, plus the organization's kind. These computed values only
 * reach the view when RefreshStyle raises their change notifications, which a change of IsEnabled
 * also does.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Ascom.Unite.Presentation.Controls.OrganizationListBox.Views;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Controls.OrganizationTreeView
{
    public class OrganizationTreeViewItemModel : BindableBase
    {
        #region variable declaration

        private OrganizationExModel organization;
        private bool isSelected;
        private bool isEnabled;
        private bool isExpanded;
        private bool isChecked;

        #endregion

        /// <summary>
        /// Only the organization-taking constructor fills this; nodes built with the other
        /// constructor start and stay empty unless a caller adds to it.
        /// </summary>
        public ObservableCollection<OrganizationTreeViewItemModel> Children { get; } = new ObservableCollection<OrganizationTreeViewItemModel>();

        /// <summary>
        /// Leaves Organization, Parent and HierarchyName null. The visibility getters and GroupName
        /// dereference Organization, so it must be assigned before they are read.
        /// </summary>
        public OrganizationTreeViewItemModel(OrganizationTreeViewModel organizationTreeViewModel)
        {
            OrganizationTreeViewModel = organizationTreeViewModel;
        }

        public OrganizationTreeViewItemModel(OrganizationTreeViewModel organizationTreeViewModel, OrganizationExModel organization, OrganizationTreeViewItemModel parent = null)
        {
            OrganizationTreeViewModel = organizationTreeViewModel;

            Organization = organization;
            Parent = parent;

            // HierarchyName joins the parent's path with this name, for example parent "Hospital"
            // and child "Ward A" give "Hospital » Ward A", and that child's own child "Bed 1"
            // gives "Hospital » Ward A » Bed 1".
            HierarchyName = parent != null ? string.Join(" » ", new[] { parent.HierarchyName, organization.Name }) : organization.Name;

            // Recursion builds the entire subtree depth-first before this constructor returns. The
            // natural-sort comparer orders "Ward 2" before "Ward 10", and OrderBy throws if
            // organization.Organizations is null.
            foreach (var item in organization.Organizations.OrderBy(item => item.Name, new NaturalSortComparer()))
            {
                // Passing this as parent relies on HierarchyName already being set above; moving
                // the assignment below this loop would give children a null parent path.
                Children.Add(new OrganizationTreeViewItemModel(organizationTreeViewModel, item, this));
            }
        }

        public OrganizationTreeViewModel OrganizationTreeViewModel { get; }

        public OrganizationTreeViewItemModel Parent { get; }

        public string HierarchyName { get; }

        public OrganizationExModel Organization
        {
            get => organization;

            set
            {
                organization = value;

                // Notifies even when the same instance is assigned again. It neither rebuilds
                // Children nor recomputes HierarchyName, and the visibility properties are not
                // re-notified until RefreshStyle runs.
                OnPropertyChanged(() => Organization);
            }
        }

        public bool IsSelected
        {
            get => isSelected;

            set
            {
                // The equality check suppresses a notification when the value is unchanged.
                if (isSelected != value)
                {
                    isSelected = value;

                    OnPropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsEnabled
        {
            get => isEnabled;

            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;

                    // Instead of a single notification, a real change re-raises IsEnabled and all
                    // three visibility properties through RefreshStyle.
                    RefreshStyle();
                }
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                // Prism's SetProperty stores the value and notifies only when it differs from the
                // current one.
                SetProperty(ref isExpanded, value);
            }
        }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                SetProperty(ref isChecked, value);
            }
        }

        /// <summary>
        /// Visible only in Multiple selection mode, and only when the selection level admits this
        /// node's kind: Unit under Both, All or Unit; Custom under All or Custom; any other kind
        /// under Both, All or Department. For example, a Custom node with level Both is collapsed
        /// because Both does not cover Custom.
        /// </summary>
        public Visibility CheckBoxVisibility
        {
            get
            {
                if (Organization.Kind == OrganizationKindModel.Unit)
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Both && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Unit) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Multiple)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                else if (Organization.Kind == OrganizationKindModel.Custom)
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Custom) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Multiple)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                else
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Both && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Department) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Multiple)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Uses the same kind and level rules as CheckBoxVisibility but requires Single selection
        /// mode, and HideRadioButtons collapses it before any other check.
        /// </summary>
        public Visibility RadioButtonVisibility
        {
            get
            {
                if (OrganizationTreeViewModel.HideRadioButtons)
                {
                    return Visibility.Collapsed;
                }

                if (Organization.Kind == OrganizationKindModel.Unit)
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Both && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Unit) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Single)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                else if (Organization.Kind == OrganizationKindModel.Custom)
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Custom) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Single)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                else
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Both && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Department) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Single)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }

            }
        }

        /// <summary>
        /// Complements RadioButtonVisibility: it applies the same Single-mode kind and level rules,
        /// but only when HideRadioButtons is set. A node therefore never shows both a radio button
        /// and a toggle button.
        /// </summary>
        public Visibility ToggleButtonVisibility
        {
            get
            {
                if (!OrganizationTreeViewModel.HideRadioButtons || OrganizationTreeViewModel.SelectionType == OrganizationListbox.SelectionTypes.Multiple)
                {
                    return Visibility.Collapsed;
                }

                if (Organization.Kind == OrganizationKindModel.Unit)
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Both && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Unit) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Single)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                else if (Organization.Kind == OrganizationKindModel.Custom)
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Custom) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Single)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                else
                {
                    if ((OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Both && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.All && OrganizationTreeViewModel.SelectionLevel != OrganizationListbox.SelectionLevels.Department) || OrganizationTreeViewModel.SelectionType != OrganizationListbox.SelectionTypes.Single)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// In Multiple mode each node gets a name unique to its Id, formatted with the invariant
        /// culture so the name does not depend on the user's locale. In Single mode every node
        /// shares "Single", so all controls bound to this name form one group.
        /// </summary>
        public string GroupName => OrganizationTreeViewModel.SelectionType == OrganizationListbox.SelectionTypes.Multiple ? Organization.Id.ToString(CultureInfo.InvariantCulture) : "Single";

        #region public functions

        /// <summary>
        /// Call this after changing the tree view model's SelectionLevel, SelectionType or
        /// HideRadioButtons, because the computed visibility properties never notify on their own.
        /// It affects only this node and does not recurse into Children, so a caller refreshing a
        /// whole tree must visit each node itself.
        /// </summary>
        public void RefreshStyle()
        {
            OnPropertyChanged(() => IsEnabled);

            OnPropertyChanged(() => RadioButtonVisibility);

            OnPropertyChanged(() => CheckBoxVisibility);

            OnPropertyChanged(() => ToggleButtonVisibility);
        }

        #endregion
    }
}
