/*
 * A WPF user control shows an organization tree through a view model kept in its resources, and
 * keeps that view model's selection in step with bindable dependency properties. A choice made in
 * the tree arrives through the view model's SelectionChanged event. It is merged by Id into
 * SelectedOrganizations, then mirrored into SelectedOrganization, and only then re-raised to the
 * control's own listeners. Setting either property from outside sends the collection back into the
 * view model, and replaced collections are subscribed for CollectionChanged so later edits are
 * forwarded as well. The tree is refreshed with the configuration properties when the control
 * first becomes visible and disabled again when it is hidden.
 */
using Ascom.Unite.Presentation.Controls.OrganizationListBox.Views;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Controls.OrganizationTreeView
{
    /// <summary>
    /// Interaction logic for OrganizationTreeViewControl.xaml
    /// </summary>
    public partial class OrganizationTreeViewControl : UserControl
    {
        public OrganizationTreeViewControl()
        {
            // The "ViewModel" resource comes from the XAML, so InternalViewModel can only be
            // reached after InitializeComponent has run.
            InitializeComponent();
            InternalViewModel.SelectionChanged += OnSelectionChanged;
            // This gives each instance its own collection. Unlike the metadata default, it runs
            // OnSelectedOrganizationsChanged, which subscribes to the collection and hands it to
            // the view model. SetCurrentValue also leaves any binding on the property in place.
            SetCurrentValue(SelectedOrganizationsProperty, new System.Collections.ObjectModel.ObservableCollection<OrganizationModel>());
        }

        /// <summary>
        /// Raised last in OnSelectionChanged, after SelectedOrganizations and SelectedOrganization
        /// are updated, passing on the view model's event args unchanged.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Every synchronisation call goes through this resource lookup, which is repeated on each
        /// access.
        /// </summary>
        public OrganizationTreeViewModel InternalViewModel => (OrganizationTreeViewModel)Resources["ViewModel"];

        /// <summary>
        /// Only Single gets its own handling here: it clears or trims the collection so it holds
        /// one entry. At load, Multiple also selects the white selection brush.
        /// </summary>
        public static readonly DependencyProperty SelectionTypeProperty =
            DependencyProperty.Register("SelectionType", typeof(OrganizationListbox.SelectionTypes), typeof(OrganizationTreeViewControl), new PropertyMetadata(OrganizationListbox.SelectionTypes.None));

        [Category("Organization Control"), Description("Selection Type")]
        public OrganizationListbox.SelectionTypes SelectionType
        {
            get { return (OrganizationListbox.SelectionTypes)GetValue(SelectionTypeProperty); }
            set { SetValue(SelectionTypeProperty, value); }
        }

        /// <summary>
        /// This has no changed callback and is read only by Refresh in TreeView_Loaded, so a later
        /// change takes effect only after the control is hidden and shown again.
        /// </summary>
        public static readonly DependencyProperty SelectionLevelProperty =
            DependencyProperty.Register("SelectionLevel", typeof(OrganizationListbox.SelectionLevels), typeof(OrganizationTreeViewControl), new PropertyMetadata(OrganizationListbox.SelectionLevels.None));

        [Category("Organization Control"), Description("Selection Level")]
        public OrganizationListbox.SelectionLevels SelectionLevel
        {
            get { return (OrganizationListbox.SelectionLevels)GetValue(SelectionLevelProperty); }
            set { SetValue(SelectionLevelProperty, value); }
        }

        /// <summary>
        /// The default collection instance is created once in the metadata; each control replaces it
        /// in its constructor with its own collection, so controls never share it. The changed
        /// callback does not run for a default value, so that shared collection is not subscribed.
        /// </summary>
        public static readonly DependencyProperty SelectedOrganizationsProperty =
            DependencyProperty.Register("SelectedOrganizations", typeof(System.Collections.ObjectModel.ObservableCollection<OrganizationModel>), typeof(OrganizationTreeViewControl), new PropertyMetadata(new System.Collections.ObjectModel.ObservableCollection<OrganizationModel>(), new PropertyChangedCallback(OnSelectedOrganizationsChanged)));

        [Category("Organization Control"), Description("Selected Organizations")]
        public System.Collections.ObjectModel.ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<OrganizationModel>)GetValue(SelectedOrganizationsProperty); }
            set { SetValue(SelectedOrganizationsProperty, value); }
        }

        /// <summary>
        /// Kept equal to the only entry of SelectedOrganizations by SetSelectedOrganization. It is
        /// null when the collection holds zero entries or more than one.
        /// </summary>
        public static readonly DependencyProperty SelectedOrganizationProperty =
            DependencyProperty.Register("SelectedOrganization", typeof(OrganizationModel), typeof(OrganizationTreeViewControl), new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedOrganizationChanged)));

        [Category("Organization Control"), Description("Selected Organization")]
        public OrganizationModel SelectedOrganization
        {
            get { return (OrganizationModel)GetValue(SelectedOrganizationProperty); }
            set { SetValue(SelectedOrganizationProperty, value); }
        }

        /// <summary>
        /// With a null default the callback does not run, so nothing is subscribed or passed to the
        /// view model until a collection is assigned.
        /// </summary>
        public static readonly DependencyProperty ActivatedOrganizationsProperty =
            DependencyProperty.Register("ActivatedOrganizations", typeof(System.Collections.ObjectModel.ObservableCollection<OrganizationModel>), typeof(OrganizationTreeViewControl), new PropertyMetadata(null, new PropertyChangedCallback(OnActivatedOrganizationsChanged)));

        [Category("Organization Control"), Description("Activated Organizations")]
        public System.Collections.ObjectModel.ObservableCollection<OrganizationModel> ActivatedOrganizations
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<OrganizationModel>)GetValue(ActivatedOrganizationsProperty); }
            set { SetValue(ActivatedOrganizationsProperty, value); }
        }

        /// <summary>
        /// Like the other flags below, this is read only when TreeView_Loaded calls Refresh, not
        /// when it changes.
        /// </summary>
        public static readonly DependencyProperty HideDisabledOrganizationsProperty =
            DependencyProperty.Register("HideDisabledOrganizations", typeof(bool), typeof(OrganizationTreeViewControl), new PropertyMetadata(false));

        [Category("Organization Control"), Description("Hide disabled organizations")]
        public bool HideDisabledOrganizations
        {
            get { return (bool)GetValue(HideDisabledOrganizationsProperty); }
            set { SetValue(HideDisabledOrganizationsProperty, value); }
        }

        public static readonly DependencyProperty HideDisabledOrganizationChildrenProperty =
            DependencyProperty.Register("HideDisabledOrganizationChildren", typeof(bool), typeof(OrganizationTreeViewControl), new PropertyMetadata(false));

        [Category("Organization Control"), Description("Hide the children of disabled organizations")]
        public bool HideDisabledOrganizationChildren
        {
            get { return (bool)GetValue(HideDisabledOrganizationChildrenProperty); }
            set { SetValue(HideDisabledOrganizationChildrenProperty, value); }
        }

        public static readonly DependencyProperty HideRadioButtonsProperty =
            DependencyProperty.Register("HideRadioButtons", typeof(bool), typeof(OrganizationTreeViewControl), new PropertyMetadata(false));

        [Category("Organization Control"), Description("Hide radio buttons")]
        public bool HideRadioButtons
        {
            get { return (bool)GetValue(HideRadioButtonsProperty); }
            set { SetValue(HideRadioButtonsProperty, value); }
        }

        /// <summary>
        /// Unlike the other flags this one defaults to true.
        /// </summary>
        public static readonly DependencyProperty UseRecursiveCheckProperty =
            DependencyProperty.Register("UseRecursiveCheck", typeof(bool), typeof(OrganizationTreeViewControl), new PropertyMetadata(true));

        [Category("Organization Control"), Description("Use recursive check mode with selection type multiple")]
        public bool UseRecursiveCheck
        {
            get { return (bool)GetValue(UseRecursiveCheckProperty); }
            set { SetValue(UseRecursiveCheckProperty, value); }
        }

        private static void OnActivatedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d))
                return;

            if (d is not OrganizationTreeViewControl control)
                return;

            // The new collection is passed to the view model before it is subscribed.
            // Unsubscribing the old one stops edits to a replaced collection from reaching the
            // view model. Assigning null only unsubscribes; the view model is not called.
            if (e.NewValue is not null)
            {
                if (e.NewValue is System.Collections.ObjectModel.ObservableCollection<OrganizationModel> newActivatedOrganizations)
                {
                    control.InternalViewModel.UpdateActivatedOrganizations(newActivatedOrganizations);
                    newActivatedOrganizations.CollectionChanged += control.ActivatedOrganizationsCollectionChanged;
                }
            }

            if (e.OldValue is not null)
                if (e.OldValue is System.Collections.ObjectModel.ObservableCollection<OrganizationModel> activatedOrganizations)
                    activatedOrganizations.CollectionChanged -= control.ActivatedOrganizationsCollectionChanged;
        }

        private static void OnSelectedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d))
                return;

            if (d is not OrganizationTreeViewControl control)
                return;

            if (e.NewValue is not null)
            {
                if (e.NewValue is System.Collections.ObjectModel.ObservableCollection<OrganizationModel> newSelectedOrganizations)
                {
                    control.InternalViewModel.UpdateSelectedOrganizations(newSelectedOrganizations);
                    // The text notification is raised only when the whole collection is replaced,
                    // not from SelectedOrganizationsCollectionChanged.
                    control.InternalViewModel.RaiseSelectedOrganizationsTextChanged();
                    newSelectedOrganizations.CollectionChanged += control.SelectedOrganizationsCollectionChanged;
                }
            }

            if (e.OldValue is not null)
                if (e.OldValue is System.Collections.ObjectModel.ObservableCollection<OrganizationModel> selectedOrganizations)
                    selectedOrganizations.CollectionChanged -= control.SelectedOrganizationsCollectionChanged;
        }

        /// <summary>
        /// Any add, remove or clear sends the whole current collection again. This also runs for
        /// each edit made by OnSelectionChanged and OnSelectedOrganizationChanged, so the view
        /// model is updated once per edit.
        /// </summary>
        private void SelectedOrganizationsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            InternalViewModel.UpdateSelectedOrganizations(SelectedOrganizations);
            // This may set SelectedOrganization, which runs OnSelectedOrganizationChanged. That
            // item is already in the collection by Id, so that path only sends the collection
            // again and adds nothing.
            SetSelectedOrganization();
        }

        private void ActivatedOrganizationsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            InternalViewModel.UpdateActivatedOrganizations(ActivatedOrganizations);
        }

        private static void OnSelectedOrganizationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d))
                return;

            if (d is not OrganizationTreeViewControl control)
                return;

            object? newValue = e.NewValue;

            // In Single mode with {Id 3} selected, assigning Id 5 clears and then adds. Each edit
            // raises CollectionChanged, so SelectedOrganization briefly becomes null after the
            // Clear, and the Add sets it back to Id 5. Membership is tested by Id, not by
            // reference.
            if (newValue is OrganizationModel selectedOrganization)
            {
                if (!control.SelectedOrganizations.Any(item => item.Id == selectedOrganization.Id))
                {
                    if (control.SelectionType == OrganizationListbox.SelectionTypes.Single)
                        control.SelectedOrganizations.Clear();

                    control.SelectedOrganizations.Add(selectedOrganization);
                    control.InternalViewModel.UpdateSelectedOrganizations(control.SelectedOrganizations);
                }
                else
                    control.InternalViewModel.UpdateSelectedOrganizations(control.SelectedOrganizations);
            }
            else
                if (e.NewValue is null && control.SelectedOrganizations.Any() && control.SelectionType == OrganizationListbox.SelectionTypes.Single)
            {
                // A null value clears the collection only in Single mode and only when it holds
                // something. In other modes the collection is left as it is.
                control.SelectedOrganizations.Clear();
                control.InternalViewModel.UpdateSelectedOrganizations(control.SelectedOrganizations);
            }
        }

        private void OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // In Single mode, entries whose Id is not among the added items are removed first. For
            // example, {Id 3} with Id 5 added keeps nothing, and the loop below then adds 5. A
            // change that only deselects adds nothing, so this step is skipped.
            if (SelectionType == OrganizationListbox.SelectionTypes.Single)
            {
                if (e.AddedItems.Count > 0)
                {
                    List<int> addedIds = [];
                    foreach (object added in e.AddedItems)
                        addedIds.Add(((OrganizationModel)added).Id);

                    SelectedOrganizations.RemoveWhere(o => !addedIds.Contains(o.Id));
                }
            }

            // Items are cast to OrganizationModel and compared by Id, so a different instance with
            // an Id already present is not added twice.
            foreach (object added in e.AddedItems)
            {
                if (SelectedOrganizations.All(o => o.Id != ((OrganizationModel)added).Id))
                    SelectedOrganizations.Add((OrganizationModel)added);
            }

            foreach (object removed in e.RemovedItems)
            {
                // The stored entry is found by Id because it may be a different instance from the
                // one the tree reports as removed.
                OrganizationModel? item = SelectedOrganizations.FirstOrDefault(item => item.Id == ((OrganizationModel)removed).Id);
                if (item is not null)
                    SelectedOrganizations.Remove(item);
            }

            // The collection is settled before SelectedOrganization is derived and before
            // listeners are told, so handlers see the final state.
            SetSelectedOrganization();

            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// With exactly one entry, SelectedOrganization is set only if its Id differs, which avoids
        /// a redundant change callback. With zero entries, or several such as {3, 5}, it becomes
        /// null.
        /// </summary>
        private void SetSelectedOrganization()
        {
            if (SelectedOrganizations.Count == 1)
            {
                if (SelectedOrganization?.Id != SelectedOrganizations.First().Id)
                    SelectedOrganization = SelectedOrganizations.First();
            }
            else
                SelectedOrganization = null;
        }

        /// <summary>
        /// Makes sure Refresh runs once per visible period. ThisControl_IsVisibleChanged resets it
        /// when the control is hidden.
        /// </summary>
        private bool loaded = false;

        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // A Loaded event while the control is not visible is ignored; building the tree is
            // left to ThisControl_IsVisibleChanged.
            if (loaded || Visibility != Visibility.Visible)
                return;

            loaded = true;

            InternalViewModel.Refresh(SelectionType, SelectionLevel, HideDisabledOrganizations, HideDisabledOrganizationChildren, HideRadioButtons, UseRecursiveCheck, false);

            // The brush resource is changed in place: opaque white for Multiple, light gray for
            // every other selection type.
            if (Resources["SelectionGray"] is SolidColorBrush transgrayColor)
            {
                transgrayColor.Color = SelectionType == OrganizationListbox.SelectionTypes.Multiple
                    ? new Color { A = 255, R = 255, G = 255, B = 255 }
                    : new Color { A = 255, R = 225, G = 226, B = 227 };
            }
        }

        private void ThisControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The sender and a new RoutedEventArgs are passed on, but TreeView_Loaded uses
            // neither.
            if (IsVisible && !loaded)
                TreeView_Loaded(sender, new RoutedEventArgs());
            else
                if (!IsVisible && loaded)
            {
                // Disabling and clearing the flag means the next show calls Refresh again with the
                // current property values.
                InternalViewModel.Disable();
                loaded = false;
            }
        }
    }
}
