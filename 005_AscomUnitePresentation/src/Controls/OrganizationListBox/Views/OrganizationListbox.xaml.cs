using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Ascom.Unite.Presentation.Controls.OrganizationListBox.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Controls.OrganizationListBox.Views
{
    /// <summary>
    /// Interaction logic for OrganizationListbox.xaml
    /// </summary>
    public partial class OrganizationListbox
    {
        #region Fields

        /// <summary>
        /// The edit mode property.
        /// </summary>
        public static readonly DependencyProperty EditModeProperty =
            DependencyProperty.Register("EditMode", typeof(bool), typeof(OrganizationListbox), new PropertyMetadata(false));

        /// <summary>
        /// The selection type property.
        /// </summary>
        public static readonly DependencyProperty SelectionTypeProperty =
            DependencyProperty.Register("SelectionType", typeof(SelectionTypes), typeof(OrganizationListbox), new PropertyMetadata(SelectionTypes.None));

        /// <summary>
        /// The selection level property.
        /// </summary>
        public static readonly DependencyProperty SelectionLevelProperty =
            DependencyProperty.Register("SelectionLevel", typeof(SelectionLevels), typeof(OrganizationListbox), new PropertyMetadata(SelectionLevels.None));

        /// <summary>
        /// Whether the list box has already been loaded.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// The selected organizations
        /// </summary>
        public static readonly DependencyProperty SelectedOrganizationsProperty =
            DependencyProperty.Register("SelectedOrganizations", typeof(ObservableCollection<OrganizationModel>), typeof(OrganizationListbox),
                                        new PropertyMetadata(new ObservableCollection<OrganizationModel>(), OnSelectedOrganizationsChanged));

        /// <summary>
        /// The activated organizations
        /// </summary>
        public static readonly DependencyProperty ActivatedOrganizationsProperty =
            DependencyProperty.Register("ActivatedOrganizations", typeof(ObservableCollection<OrganizationModel>), typeof(OrganizationListbox),
                                        new PropertyMetadata(null, OnActivatedOrganizationsChanged));

        /// <summary>
        /// The edit button text property.
        /// </summary>
        public static readonly DependencyProperty EditButtonTextProperty =
            DependencyProperty.Register("EditButtonText", typeof(string), typeof(OrganizationListbox), new PropertyMetadata("Edit"));

        /// <summary>
        /// The cancel button text property.
        /// </summary>
        public static readonly DependencyProperty CancelButtonTextProperty =
            DependencyProperty.Register("CancelButtonText", typeof(string), typeof(OrganizationListbox), new PropertyMetadata("Cancel"));

        /// <summary>
        /// The apply button text property.
        /// </summary>
        public static readonly DependencyProperty ApplyButtonTextProperty =
            DependencyProperty.Register("ApplyButtonText", typeof(string), typeof(OrganizationListbox), new PropertyMetadata("Apply"));

        /// <summary>
        /// The enable all organizations property.
        /// </summary>
        public static readonly DependencyProperty EnableAllOrganizationsProperty =
            DependencyProperty.Register("EnableAllOrganizations", typeof(bool), typeof(OrganizationListbox), new PropertyMetadata(false));

        /// <summary>
        /// The hide disabled organizations property.
        /// </summary>
        public static readonly DependencyProperty HideDisabledOrganizationsProperty =
            DependencyProperty.Register("HideDisabledOrganizations", typeof(bool), typeof(OrganizationListbox), new PropertyMetadata(false));

        /// <summary>
        /// The hide radio buttons property.
        /// </summary>
        public static readonly DependencyProperty HideRadioButtonsProperty =
            DependencyProperty.Register("HideRadioButtons", typeof(bool), typeof(OrganizationListbox), new PropertyMetadata(false));

        /// <summary>
        /// The AllSelectable property.
        /// </summary>
        public static readonly DependencyProperty AllSelectableProperty =
            DependencyProperty.Register("AllSelectable", typeof(bool), typeof(OrganizationListbox), new PropertyMetadata(false, OnAllSelectable));

        /// <summary>
        /// The ViewModel
        /// </summary>
        private OrganizationListboxViewModel internalDataContext;

        #endregion

        #region Events

        /// <summary>
        /// The activations changed.
        /// </summary>
        public event ActivationsChangedEventHandler ActivationsChanged;

        /// <summary>
        /// The selection changed.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        #endregion

        #region Enums

        /// <summary>
        /// The selection levels.
        /// </summary>
        public enum SelectionLevels
        {
            /// <summary>
            /// The none.
            /// </summary>
            None,

            /// <summary>
            /// The department.
            /// </summary>
            Department,

            /// <summary>
            /// The unit.
            /// </summary>
            Unit,

            /// <summary>
            /// The both.
            /// </summary>
            Both,

            /// <summary>
            /// Extra selection level with no behaviour in this file; its meaning is decided by the
            /// view model's Refresh.
            /// </summary>
            Custom,

            /// <summary>
            /// Like Custom, only passed through to the view model's Refresh; nothing in this
            /// control branches on it.
            /// </summary>
            All
        }

        /// <summary>
        /// The selection types.
        /// </summary>
        public enum SelectionTypes
        {
            /// <summary>
            /// The none.
            /// </summary>
            None,

            /// <summary>
            /// The single.
            /// </summary>
            Single,

            /// <summary>
            /// The multiple.
            /// </summary>
            Multiple
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the ViewModel.
        /// </summary>
        public OrganizationListboxViewModel ViewModel
        {
            // Created in the constructor before InitializeComponent, so bindings and property
            // callbacks raised during XAML loading already see a non-null view model.
            get { return internalDataContext; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether edit mode.
        /// </summary>
        [Category("Organization Control")]
        [Description("Show Edit Button")]
        public bool EditMode
        {
            get { return (bool)GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selection type.
        /// </summary>
        [Category("Organization Control")]
        [Description("Selection Type")]
        public SelectionTypes SelectionType
        {
            get { return (SelectionTypes)GetValue(SelectionTypeProperty); }
            set { SetValue(SelectionTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selection level.
        /// </summary>
        [Category("Organization Control")]
        [Description("Selection Level")]
        public SelectionLevels SelectionLevel
        {
            get { return (SelectionLevels)GetValue(SelectionLevelProperty); }
            set { SetValue(SelectionLevelProperty, value); }
        }

        /// <summary>
        /// The selected organizations
        /// </summary>
        [Category("Organization Control")]
        [Description("Selected Organizations")]
        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>)GetValue(SelectedOrganizationsProperty); }
            set { SetValue(SelectedOrganizationsProperty, value); }
        }

        /// <summary>
        /// The activated organizations
        /// </summary>
        [Category("Organization Control")]
        [Description("Activated Organizations")]
        public ObservableCollection<OrganizationModel> ActivatedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>)GetValue(ActivatedOrganizationsProperty); }
            set { SetValue(ActivatedOrganizationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the edit button text.
        /// </summary>
        [Category("Organization Control")]
        [Description("Text for Edit button")]
        public string EditButtonText
        {
            get { return (string)GetValue(EditButtonTextProperty); }
            set { SetValue(EditButtonTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the cancel button text.
        /// </summary>
        [Category("Organization Control")]
        [Description("Text for Cancel button")]
        public string CancelButtonText
        {
            get { return (string)GetValue(CancelButtonTextProperty); }
            set { SetValue(CancelButtonTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the apply button text.
        /// </summary>
        [Category("Organization Control")]
        [Description("Text for Apply button")]
        public string ApplyButtonText
        {
            get { return (string)GetValue(ApplyButtonTextProperty); }
            set { SetValue(ApplyButtonTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether enable all organizations.
        /// </summary>
        [Category("Organization Control")]
        [Description("Enable All Organizations")]
        public bool EnableAllOrganizations
        {
            get { return (bool)GetValue(EnableAllOrganizationsProperty); }
            set { SetValue(EnableAllOrganizationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether hide disabled organizations.
        /// </summary>
        [Category("Organization Control")]
        [Description("Hide Disabled Organizations")]
        public bool HideDisabledOrganizations
        {
            get { return (bool)GetValue(HideDisabledOrganizationsProperty); }
            set { SetValue(HideDisabledOrganizationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the Organizations as radio buttons or check boxes.
        /// </summary>
        [Category("Organization Control")]
        [Description("Hide radio buttons")]
        public bool HideRadioButtons
        {
            get { return (bool)GetValue(HideRadioButtonsProperty); }
            set { SetValue(HideRadioButtonsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all selectable.
        /// </summary>
        [Category("Organization Control")]
        [Description("All Selectable")]
        public bool AllSelectable
        {
            get { return (bool)GetValue(AllSelectableProperty); }
            set { SetValue(AllSelectableProperty, value); }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizationListbox"/> class.
        /// </summary>
        public OrganizationListbox()
        {
            // The view model must exist before InitializeComponent, because TopGrid binds its
            // DataContext to ViewModel and a null value at that point would leave the list
            // unbound.
            var viewModel = new OrganizationListboxViewModel();

            // Events from the view model are routed back here so the bound SelectedOrganizations
            // and ActivatedOrganizations collections and the public events stay in step with the
            // screen.
            viewModel.ActivationsChanged += OnActivationsChanged;
            viewModel.SelectionChanged += OnSelectionChanged;
            viewModel.ItemPropertyChanged += OnItemPropertyChanged;

            internalDataContext = viewModel;

            SetCurrentValue(SelectedOrganizationsProperty, new ObservableCollection<OrganizationModel>());

            InitializeComponent();
        }

        #endregion

        #region Events Handler

        /// <summary>
        /// The on activations changed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        public virtual void OnActivationsChanged(ActivationEventArgs e)
        {
            // Raised before the bound collections are touched, so a subscriber can set Cancel on
            // the same args and stop the change from being applied.
            if (this.ActivationsChanged != null)
            {
                this.ActivationsChanged(this, e);
            }
        }

        /// <summary>
        /// The on selection changed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        public virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Raised only after SelectedOrganizations has been updated, so handlers already see
            // the new selection.
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// The on selected organizations changed.
        /// </summary>
        /// <param name="d">
        /// The d sender.
        /// </param>
        /// <param name="e">
        /// The e Event Args.
        /// </param>
        private static void OnSelectedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast is unchecked; the callback is registered only for this control type. The
            // null check on ViewModel covers a callback raised before the constructor assigns it.
            var viewModel = ((OrganizationListbox)d).ViewModel;
            // The default value is one collection instance shared by every control, so the
            // constructor gives each control its own collection as the current value.
            viewModel?.UpdateSelectedOrganizations((ObservableCollection<OrganizationModel>)e.NewValue);
        }

        /// <summary>
        /// The on All selectable.
        /// </summary>
        /// <param name="d">
        /// The d sender.
        /// </param>
        /// <param name="e">
        /// The e Event Args.
        /// </param>
        private static void OnAllSelectable(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A change raised before the view model exists is dropped and not replayed later.
            var viewModel = ((OrganizationListbox)d).ViewModel;
            if (viewModel != null)
            {
                viewModel.IsAllSelectable = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// The on activated organizations changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnActivatedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as OrganizationListbox;

            if (control == null)
            {
                return;
            }

            // A null value is ignored, so the view model keeps the organizations it already has
            // and the handler stays on the previous collection.
            if (e.NewValue == null)
            {
                return;
            }

            var viewModel = ((OrganizationListbox)d).ViewModel;
            var newActivatedOrganizations = e.NewValue as ObservableCollection<OrganizationModel>;
            if (viewModel == null || newActivatedOrganizations == null)
            {
                return;
            }

            // Unhooks the old collection so removals from a collection no longer bound here stop
            // reaching the view model.
            var oldActivatedOrganizations = e.OldValue as ObservableCollection<OrganizationModel>;
            if (oldActivatedOrganizations != null)
            {
                oldActivatedOrganizations.CollectionChanged -= control.ActivatedOrganizations_CollectionChanged;
            }

            // By this point ActivatedOrganizations already returns the new collection, so this
            // removes any existing subscription first; together with the next line the handler is
            // attached exactly once, even when the same instance is set again.
            control.ActivatedOrganizations.CollectionChanged -= control.ActivatedOrganizations_CollectionChanged;
            newActivatedOrganizations.CollectionChanged += control.ActivatedOrganizations_CollectionChanged;
            viewModel.UpdateActivatedOrganizations(newActivatedOrganizations);
        }

        /// <summary>
        /// The activated organizations_ collection changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ActivatedOrganizations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only removals are pushed to the view model; additions made from outside stay unseen
            // until the property is set to a collection again.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                ViewModel.UpdateActivatedOrganizations(sender as ObservableCollection<OrganizationModel>);
            }
        }

        /// <summary>
        /// The on activations changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnActivationsChanged(object sender, ActivationEventArgs e)
        {
            // Subscribers run first; when one sets Cancel, neither the animation nor the
            // collection updates happen.
            OnActivationsChanged(e);
            if (e.Cancel)
            {
                return;
            }

            ((Storyboard)TryFindResource("cancelAnimationStart")).Begin();

            if (ActivatedOrganizations == null)
            {
                return;
            }

            // Additions are appended without a duplicate check, so adding an organization that is
            // already listed produces two entries.
            foreach (var org in e.AddedOrganizations)
            {
                ActivatedOrganizations.Add(org);
            }

            // Removal matches on Id rather than reference, because the bound list may hold a
            // different instance of the same organization. Each call removes only the first match.
            foreach (var org in e.RemovedOrganizations)
            {
                // ActivatedOrganizations is not null here; the guard above returns when it has
                // never been set.
                var activatedOrg = ActivatedOrganizations.FirstOrDefault(item => item.Id == org.Id);
                if (activatedOrg != null)
                {
                    ActivatedOrganizations.Remove(activatedOrg);
                }
            }
        }

        /// <summary>
        /// The on selected organizations changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items are cast to OrganizationModel; any other item type throws
            // InvalidCastException.
            foreach (var added in e.AddedItems)
            {
                SelectedOrganizations.Add((OrganizationModel)added);
            }

            foreach (var org in e.RemovedItems)
            {
                var selectedOrg = SelectedOrganizations.FirstOrDefault(item => item.Id == ((OrganizationModel)org).Id);
                if (selectedOrg != null)
                {
                    SelectedOrganizations.Remove(selectedOrg);
                }
            }

            // Raised last so subscribers observe SelectedOrganizations after the change.
            OnSelectionChanged(e);
        }

        /// <summary>
        /// The on item property changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Sender must be an OrganizationListItemViewModel; otherwise the casts throw.
            var orgId = ((OrganizationListItemViewModel)sender).Organization.Id;
            // Every entry with a matching Id is swapped for the item's instance, so the bound
            // lists raise Replace notifications and bindings refresh. Entries are replaced in
            // place, so the count never changes while the loop runs.
            for (int i = 0; i < this.SelectedOrganizations.Count; i++)
            {
                if (this.SelectedOrganizations[i].Id == orgId)
                {
                    this.SelectedOrganizations[i] = ((OrganizationListItemViewModel)sender).Organization;
                }
            }

            // ActivatedOrganizations defaults to null, unlike SelectedOrganizations, hence the
            // guard here only.
            if (this.ActivatedOrganizations != null)
            {
                for (int i = 0; i < this.ActivatedOrganizations.Count; i++)
                {
                    if (this.ActivatedOrganizations[i].Id == orgId)
                    {
                        this.ActivatedOrganizations[i] = ((OrganizationListItemViewModel)sender).Organization;
                    }
                }
            }
        }

        /// <summary>
        /// The list box loaded.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ListBoxLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the visual tree; the guard
            // keeps Refresh from rebuilding the list and losing its state.
            if (loaded)
            {
                return;
            }

            // Reads the configuration properties once at first load; changing SelectionType,
            // SelectionLevel, EditMode or the other flags later is not passed on to the view
            // model.
            ViewModel.Refresh(SelectionType, SelectionLevel, EditMode, EnableAllOrganizations, HideDisabledOrganizations, HideRadioButtons);
            loaded = true;

            // Changes the brush stored in this control's resources, which the Rectangle frame uses
            // through StaticResource.
            var selectionFramsBrush = ((System.Windows.Media.SolidColorBrush)Resources["SelectionGray"]);
            if (SelectionType == SelectionTypes.Multiple)
            {
                // With multiple selection the frame is drawn in white.
                selectionFramsBrush.Color = new System.Windows.Media.Color
                {
                    A = 255,
                    B = 255,
                    G = 255,
                    R = 255
                };
            }
            else
            {
                // Restores the same color the XAML declares for SelectionGray, so single selection
                // keeps the gray frame.
                selectionFramsBrush.Color = new System.Windows.Media.Color
                {
                    A = 255,
                    B = 227,
                    G = 226,
                    R = 225
                };
            }
        }

        /// <summary>
        /// The edit button click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void EditButtonClick(object sender, RoutedEventArgs e)
        {
            // The mode switch runs before the edit animation starts.
            ViewModel.ChangeActivationMode.Execute();

            ((Storyboard)TryFindResource("editAnimationStart")).Begin();
        }

        /// <summary>
        /// The apply button click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ApplyButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.ApplyActivations.Execute();
        }

        /// <summary>
        /// The cancel button click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Cancels the pending activations first, then plays the same animation that an applied
            // change plays.
            ViewModel.CancelActivations.Execute();

            ((Storyboard)TryFindResource("cancelAnimationStart")).Begin();
        }

        /// <summary>
        /// The stack panel mouse left button down.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void StackPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking anywhere on the row, not only on the check box, selects it. This happens
            // only in single selection and only for selectable items.
            var stackPanel = sender as StackPanel;
            if (stackPanel != null)
            {
                var activationMenuItemViewModel = stackPanel.DataContext as OrganizationListItemViewModel;
                if (activationMenuItemViewModel != null)
                {
                    // Only ever sets IsSelected to true; clicking a row that is already selected
                    // does not clear it.
                    if (activationMenuItemViewModel.ParentModel.SelectionType == SelectionTypes.Single && activationMenuItemViewModel.IsSelectable)
                    {
                        activationMenuItemViewModel.IsSelected = true;
                    }
                }
            }
        }

        #endregion
    }
}
