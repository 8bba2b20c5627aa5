using Ascom.Unite.Presentation.Controls.OrganizationListBox.Views;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Controls.OrganizationTreeView
{
    /// <summary>
    /// Interaction logic for OrganizationComboBoxTreeView.xaml
    /// </summary>
    public partial class OrganizationComboBoxTreeView : UserControl
    {
        public OrganizationComboBoxTreeView()
        {
            InitializeComponent();
            // Subscribed for the lifetime of the control; the view model comes from this control's
            // own resources, so it never outlives it.
            InternalViewModel.SelectionChanged += OnSelectionChanged;
            // Each control gets its own collection, so picks are not shared with other instances
            // and the changed callback subscribes to it.
            SelectedOrganizations = new ObservableCollection<OrganizationModel>();
        }

        public event SelectionChangedEventHandler SelectionChanged;

        public static readonly DependencyProperty SelectionTypeProperty =
          DependencyProperty.Register("SelectionType", typeof(OrganizationListbox.SelectionTypes), typeof(OrganizationComboBoxTreeView),
                              new PropertyMetadata(OrganizationListbox.SelectionTypes.None));

        public static readonly DependencyProperty SelectionLevelProperty =
          DependencyProperty.Register("SelectionLevel", typeof(OrganizationListbox.SelectionLevels), typeof(OrganizationComboBoxTreeView),
                              new PropertyMetadata(OrganizationListbox.SelectionLevels.None));

        /// <summary>
        /// The metadata default is replaced in the constructor by a collection of the control's own.
        /// </summary>
        public static readonly DependencyProperty SelectedOrganizationsProperty =
         DependencyProperty.Register("SelectedOrganizations", typeof(ObservableCollection<OrganizationModel>), typeof(OrganizationComboBoxTreeView),
                             new PropertyMetadata(new ObservableCollection<OrganizationModel>(), OnSelectedOrganizationsChanged));

        public static readonly DependencyProperty SelectedOrganizationProperty =
          DependencyProperty.Register("SelectedOrganization", typeof(OrganizationModel), typeof(OrganizationComboBoxTreeView),
                              new PropertyMetadata(null, OnSelectedOrganizationChanged));

        public static readonly DependencyProperty ActivatedOrganizationsProperty =
         DependencyProperty.Register("ActivatedOrganizations", typeof(ObservableCollection<OrganizationModel>), typeof(OrganizationComboBoxTreeView),
                             new PropertyMetadata(null, OnActivatedOrganizationsChanged));

        public static readonly DependencyProperty IsDropDownOpenProperty =
         DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(OrganizationComboBoxTreeView),
                             new PropertyMetadata(false));

        public static readonly DependencyProperty HideDisabledOrganizationsProperty =
       DependencyProperty.Register("HideDisabledOrganizations", typeof(bool), typeof(OrganizationComboBoxTreeView),
                           new PropertyMetadata(false));

        public static readonly DependencyProperty HideDisabledOrganizationChildrenProperty =
       DependencyProperty.Register("HideDisabledOrganizationChildren", typeof(bool), typeof(OrganizationComboBoxTreeView),
                           new PropertyMetadata(false));

        public static readonly DependencyProperty HideRadioButtonsProperty =
      DependencyProperty.Register("HideRadioButtons", typeof(bool), typeof(OrganizationComboBoxTreeView),
                          new PropertyMetadata(false));

        public static readonly DependencyProperty UseRecursiveCheckProperty =
     DependencyProperty.Register("UseRecursiveCheck", typeof(bool), typeof(OrganizationComboBoxTreeView),
                         new PropertyMetadata(true));

        public static readonly DependencyProperty GrayOutOrgsWhichUserDoesNotHaveAccessToProperty =
         DependencyProperty.Register("GrayOutOrgsWhichUserDoesNotHaveAccessTo", typeof(bool), typeof(OrganizationComboBoxTreeView),
                             new PropertyMetadata(false));

        /// <summary>
        /// Gets the view model used by this control.
        /// </summary>
        /// <value>The internal view model.</value>
        public OrganizationTreeViewModel InternalViewModel => (OrganizationTreeViewModel)Resources["ViewModel"];

        /// <summary>
        /// Gets or sets the type of the selection.
        /// </summary>
        /// <value>The type of the selection.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Selection Type")]
        public OrganizationListbox.SelectionTypes SelectionType
        {
            get { return (OrganizationListbox.SelectionTypes)GetValue(SelectionTypeProperty); }
            set { SetValue(SelectionTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the level of the selection.
        /// </summary>
        /// <value>The level of the selection.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Selection Level")]
        public OrganizationListbox.SelectionLevels SelectionLevel
        {
            get { return (OrganizationListbox.SelectionLevels)GetValue(SelectionLevelProperty); }
            set { SetValue(SelectionLevelProperty, value); }
        }

        /// <summary>
        /// Gets the selected organizations.
        /// </summary>
        /// <value>The selected organizations if not null, otherwise empty collection.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Selected Organizations")]
        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>)GetValue(SelectedOrganizationsProperty); }
            set { SetValue(SelectedOrganizationsProperty, value); }
        }

        /// <summary>
        /// Gets the selected organization.
        /// </summary>
        /// <value>The selected organization if exactly one is selected, otherwise null.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Selected Organization")]
        public OrganizationModel SelectedOrganization
        {
            get { return (OrganizationModel)GetValue(SelectedOrganizationProperty); }
            set { SetValue(SelectedOrganizationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the activated organizations. If activated organizations are set a boolean indicating special activated status for each organization is returned
        /// </summary>
        /// <value>The activated organization.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Activated Organizations")]
        public ObservableCollection<OrganizationModel> ActivatedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>)GetValue(ActivatedOrganizationsProperty); }
            set { SetValue(ActivatedOrganizationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dropdown is open.
        /// </summary>
        /// <value>True if open, otherwise false.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Is the drop down open")]
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether disabled organizations should be hidden.
        /// </summary>
        /// <value>True if hidden, otherwise false.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Hide disabled organizations")]
        public bool HideDisabledOrganizations
        {
            get { return (bool)GetValue(HideDisabledOrganizationsProperty); }
            set { SetValue(HideDisabledOrganizationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether children of disabled organization should be hidden.
        /// </summary>
        /// <value>True if hidden, otherwise false.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Hide the children of disabled organizations")]
        public bool HideDisabledOrganizationChildren
        {
            get { return (bool)GetValue(HideDisabledOrganizationChildrenProperty); }
            set { SetValue(HideDisabledOrganizationChildrenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether radio buttons should be hidden.
        /// </summary>
        /// <value>True if radio buttons are hidden, otherwise false.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Hide radio buttons")]
        public bool HideRadioButtons
        {
            get { return (bool)GetValue(HideRadioButtonsProperty); }
            set { SetValue(HideRadioButtonsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use recursive check mode when selection type is set to multiple. If using recursive selection type the view is changed to checkboxes instead of radio buttons.
        /// </summary>
        /// <value>True if using recursive check, otherwise false.</value>
        [System.ComponentModel.Category("Organization Control")]
        [System.ComponentModel.Description("Use recursive check mode with selection type multiple")]
        public bool UseRecursiveCheck
        {
            get { return (bool)GetValue(UseRecursiveCheckProperty); }
            set { SetValue(UseRecursiveCheckProperty, value); }
        }

        public bool GrayOutOrgsWhichUserDoesNotHaveAccessTo
        {
            get { return (bool)GetValue(GrayOutOrgsWhichUserDoesNotHaveAccessToProperty); }
            set { SetValue(GrayOutOrgsWhichUserDoesNotHaveAccessToProperty, value); }
        }

        /// <summary>
        /// Called when activated organizations = changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The DependencyPropertyChangedEventArgs.</param>
        private static void OnActivatedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(d))
                return;

            if (d is OrganizationComboBoxTreeView tree)
            {
                if (e.NewValue != null)
                {
                    if (e.NewValue is ObservableCollection<OrganizationModel> orgs)
                    {
                        tree.InternalViewModel.UpdateActivatedOrganizations(orgs);
                        // Subscribes after the initial push so later adds and removals are
                        // forwarded as well; the old collection is unsubscribed below.
                        orgs.CollectionChanged += tree.ActivatedOrganizationsCollectionChanged;
                    }
                }

                if (e.OldValue != null)
                {
                    if (e.OldValue is ObservableCollection<OrganizationModel> orgs)
                    {
                        orgs.CollectionChanged -= tree.ActivatedOrganizationsCollectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Called when selected organizations = changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(d))
                return;

            if (d is OrganizationComboBoxTreeView tree)
            {
                if (e.NewValue != null)
                {
                    // The collection is handed to the view model and the text is refreshed before
                    // subscribing, so the first display reflects the current contents without
                    // waiting for a change.
                    if (e.NewValue is ObservableCollection<OrganizationModel> { } orgs)
                    {
                        tree.InternalViewModel.UpdateSelectedOrganizations(orgs);
                        tree.InternalViewModel.RaiseSelectedOrganizationsTextChanged();

                        orgs.CollectionChanged += tree.SelectedOrganizationsCollectionChanged;
                    }
                }

                if (e.OldValue != null)
                {
                    // Unsubscribes from the previous collection so that edits to a collection no
                    // longer bound do not keep reaching this control.
                    if (e.OldValue is ObservableCollection<OrganizationModel> orgs)
                    {
                        orgs.CollectionChanged -= tree.SelectedOrganizationsCollectionChanged;
                    }
                }
            }
        }
        
        /// <summary>
        /// Called when selected organization = changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectedOrganizationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(d))
                return;

            if (d is OrganizationComboBoxTreeView tree)
            {
                var newValue = e.NewValue;
                // A non-null value is merged into SelectedOrganizations by Id. In single mode the
                // collection is emptied first, so it holds just this organization; in multiple
                // mode the organization is appended.
                if (newValue is OrganizationModel org) 
                {                    
                    if(!tree.SelectedOrganizations.Any(item => item.Id == org.Id))
                    {
                        if (tree.SelectionType == OrganizationListbox.SelectionTypes.Single)
                        {
                            tree.SelectedOrganizations.Clear();
                        }

                        // Each Clear and Add raises CollectionChanged, which calls
                        // SetSelectedOrganization; with the collection at one matching entry it
                        // does not assign again, so this does not recurse.
                        tree.SelectedOrganizations.Add(org);
                        tree.InternalViewModel.UpdateSelectedOrganizations(tree.SelectedOrganizations);
                    }
                    else
                    {
                        tree.InternalViewModel.UpdateSelectedOrganizations(tree.SelectedOrganizations);
                    }
                }

                // Only single mode treats null as clearing the collection. In multiple mode null
                // is the normal value whenever the count is not one, so the collection is left
                // alone.
                if (e.NewValue == null  && tree.SelectionType == OrganizationListbox.SelectionTypes.Single) 
                {
                    if (tree.SelectedOrganizations.Any()) 
                    {
                        tree.SelectedOrganizations.Clear();
                    }
                    tree.InternalViewModel.UpdateSelectedOrganizations(tree.SelectedOrganizations);
                }
            }
        }
        
        /// <summary>
        /// Called when selected organizations = changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The NotifyCollectionChangedEventArgs.</param>
        void SelectedOrganizationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InternalViewModel.UpdateSelectedOrganizations(this.SelectedOrganizations);
            SetSelectedOrganization();
        }

        /// <summary>
        /// Called when activated organizations = changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The NotifyCollectionChangedEventArgs.</param>
        void ActivatedOrganizationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InternalViewModel.UpdateActivatedOrganizations(this.ActivatedOrganizations);
        }

        /// <summary>
        /// Called when selection in control changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The SelectionChangedEventArgs.</param>
        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionType == OrganizationListbox.SelectionTypes.Single)
            {
                if (e.AddedItems.Count > 0)
                {
                    var addedIds = new System.Collections.Generic.List<int>();
                    foreach (var item in e.AddedItems) 
                    {
                        addedIds.Add(((OrganizationModel)item).Id);
                    }

                    // In single mode, drops every entry whose Id is not among the newly added
                    // items before they are added below, so the collection ends up holding only
                    // the new pick. Nothing is removed when AddedItems is empty, so a pure
                    // deselection goes through the RemovedItems loop instead.
                    SelectedOrganizations.RemoveWhere(o => !addedIds.Contains(o.Id));
                }
            }

            foreach (var org in e.AddedItems)
            {
                // Matches by Id rather than by reference, so a different OrganizationModel
                // instance for an organization already held is not added a second time.
                if (SelectedOrganizations.All(o => o.Id != ((OrganizationModel)org).Id))
                {
                    SelectedOrganizations.Add((OrganizationModel)org);
                }
            }

            foreach (var org in e.RemovedItems)
            {
                // Removal also goes by Id; the instance stored in the collection may not be the
                // one reported in RemovedItems, so the stored one is looked up and removed.
                var existsInSelected = SelectedOrganizations.FirstOrDefault(item => item.Id == ((OrganizationModel)org).Id);
                if (existsInSelected != null)
                {
                    SelectedOrganizations.Remove(existsInSelected);
                }
            }

            // Runs after the collection edits so that SelectedOrganization reflects the final
            // count: one entry gives that entry, any other count gives null.
            SetSelectedOrganization();

            if (SelectionType == OrganizationListbox.SelectionTypes.Single)
            {
                // A single pick completes the choice, so the popup closes; in multiple mode it
                // stays open for further picks.
                TheComboBox.IsDropDownOpen = false;
            }

            // Forwarded only after both selection properties are updated, so handlers read a
            // consistent state.
            SelectionChanged?.Invoke(this, e);
        }

        private void SetSelectedOrganization()
        {
            if (SelectedOrganizations.Count() == 1)
            {
                // Assigns only when the Id differs, which avoids firing
                // OnSelectedOrganizationChanged again for the same organization while the
                // collection is being synchronised.
                if (SelectedOrganization?.Id != SelectedOrganizations.First().Id)
                {
                    SelectedOrganization = SelectedOrganizations.First();
                }
            }
            else 
            {
                // With zero or several entries there is no single selection, so this is null. In
                // single mode that null reaches OnSelectedOrganizationChanged, which clears the
                // collection if it still holds entries.
                SelectedOrganization = null;
            }
        }

        private bool loaded = false;
        /// <summary>
        /// Refresh runs at most once per load cycle, guarded by the loaded flag, and only while the
        /// control is Visible, so a collapsed control does not build its tree.
        /// </summary>
        private void ComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;

            if (!loaded &&
                (Visibility == Visibility.Visible))
            {
                loaded = true;
                // The flag is set before Refresh, so a visibility change raised during Refresh
                // does not start a second load.
                InternalViewModel.Refresh(SelectionType, SelectionLevel, 
                    HideDisabledOrganizations, HideDisabledOrganizationChildren, HideRadioButtons, UseRecursiveCheck, GrayOutOrgsWhichUserDoesNotHaveAccessTo);

                var selectionColor = this.Resources["SelectionGray"];
                if (selectionColor is System.Windows.Media.SolidColorBrush colorbrush)
                {
                    // Multiple mode uses a white popup background; any other mode keeps the gray
                    // given to SelectionGray in the XAML. The brush is changed in place, so
                    // everything using the resource updates.
                    colorbrush.Color = SelectionType == OrganizationListbox.SelectionTypes.Multiple ? 
                        System.Windows.Media.Color.FromArgb(255,255,255,255) : System.Windows.Media.Color.FromArgb(255, 225, 226, 227);
                }
            }
        }

        private void TheComboBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Visibility here is the UserControl's own value, not the inner combo box's. Becoming
            // Visible before a load repeats the load path; being Collapsed disables the view model
            // and allows a fresh Refresh later. Hidden matches neither branch.
            if (Visibility == Visibility.Visible && !loaded)
            {
                ComboBoxLoaded(sender, new RoutedEventArgs());
            }
            else if (Visibility == Visibility.Collapsed && loaded)
            {
                InternalViewModel.Disable();
                loaded = false;
            }
        }

        private void ContentSite_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggling here lets a click on the text open and close the popup; StaysOpen="False"
            // closes it on outside clicks.
            TheComboBox.IsDropDownOpen = !TheComboBox.IsDropDownOpen;
        }


        /// <summary>
        /// Called when the combobox unloads.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The RoutedEventArgs.</param>
        private void ComboBoxUnloaded(object sender, RoutedEventArgs e)
        {
            // Resetting the flag lets the next Loaded event refresh the view model again when the
            // control is re-added to the visual tree.
            InternalViewModel.Disable();
            loaded = false;
        }
    }
}
