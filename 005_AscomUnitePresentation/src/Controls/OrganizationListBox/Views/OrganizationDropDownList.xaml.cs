/*
 * A WPF user control that shows an organization list in a popup, which a toggle button opens and
 * closes, backed by a view model the control creates itself. Host settings come in through
 * dependency properties. The two collection properties are pushed into the view model by change
 * callbacks, and the remaining flags are handed to the view model's Refresh once, on the first
 * load of the list box. Going the other way, the view model's activation, selection and
 * item-change events are mirrored into SelectedOrganizations and ActivatedOrganizations and
 * re-raised as this control's own events. The Edit, Apply and Cancel buttons execute view model
 * commands, and some of them start storyboards looked up from resources.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Ascom.Unite.Presentation.Controls.OrganizationListBox.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Controls.OrganizationListBox.Views
{
    /// <summary>
    /// Interaction logic for OrganizationDropDownList.xaml
    /// </summary>
    public partial class OrganizationDropDownList
    {
        #region fields

        /// <summary>
        /// Guards ListBoxLoaded so that Refresh, the margin and the brush setup run once per
        /// control, even if the Loaded event is raised again later.
        /// </summary>
        private bool loaded;
        public static readonly DependencyProperty DropdownListHeightProperty = DependencyProperty.Register("DropdownListHeight", typeof(double), typeof(OrganizationDropDownList), new PropertyMetadata(300.0));

        /// <summary>
        /// EditMode, SelectionType and SelectionLevel have no change callbacks and are read only in
        /// ListBoxLoaded, so values changed after the first load never reach the view model.
        /// </summary>
        public static readonly DependencyProperty EditModeProperty = DependencyProperty.Register("EditMode", typeof(bool), typeof(OrganizationDropDownList), new PropertyMetadata(false));
        public static readonly DependencyProperty SelectionTypeProperty = DependencyProperty.Register("SelectionType", typeof(OrganizationListbox.SelectionTypes), typeof(OrganizationDropDownList), new PropertyMetadata(OrganizationListbox.SelectionTypes.None));
        public static readonly DependencyProperty SelectionLevelProperty = DependencyProperty.Register("SelectionLevel", typeof(OrganizationListbox.SelectionLevels), typeof(OrganizationDropDownList), new PropertyMetadata(OrganizationListbox.SelectionLevels.None));

        /// <summary>
        /// The default collection instance is created once for the property metadata; each control
        /// sets its own instance in the constructor, so additions made through OnSelectionChanged
        /// never land in that shared instance.
        /// </summary>
        public static readonly DependencyProperty SelectedOrganizationsProperty = DependencyProperty.Register("SelectedOrganizations", typeof(ObservableCollection<OrganizationModel>),
            typeof(OrganizationDropDownList), new PropertyMetadata(new ObservableCollection<OrganizationModel>(),
                OnSelectedOrganizationsChanged));

        /// <summary>
        /// Null default in the metadata; each control sets its own empty collection in the
        /// constructor, so OnActivationsChanged can Add or Remove even when the host does not bind it.
        /// </summary>
        public static readonly DependencyProperty ActivatedOrganizationsProperty = DependencyProperty.Register("ActivatedOrganizations", typeof(ObservableCollection<OrganizationModel>),
            typeof(OrganizationDropDownList), new PropertyMetadata(null,
                OnActivatedOrganizationsChanged));

        /// <summary>
        /// The code-behind never reads these texts; they carry no callbacks and default to fixed
        /// English words.
        /// </summary>
        public static readonly DependencyProperty CancelButtonTextProperty = DependencyProperty.Register("CancelButtonText", typeof(string), typeof(OrganizationDropDownList), new PropertyMetadata("Cancel"));
        public static readonly DependencyProperty EditButtonTextProperty = DependencyProperty.Register("EditButtonText", typeof(string), typeof(OrganizationDropDownList), new PropertyMetadata("Edit"));
        public static readonly DependencyProperty ApplyButtonTextProperty = DependencyProperty.Register("ApplyButtonText", typeof(string), typeof(OrganizationDropDownList), new PropertyMetadata("Apply"));


      

        /// <summary>
        /// Like EditMode, these three flags are read only once, in ListBoxLoaded, and passed to
        /// Refresh.
        /// </summary>
        public static readonly DependencyProperty EnableAllOrganizationsProperty = DependencyProperty.Register("EnableAllOrganizations", typeof(bool), typeof(OrganizationDropDownList), new PropertyMetadata(false));

        public static readonly DependencyProperty HideDisabledOrganizationsProperty = DependencyProperty.Register("HideDisabledOrganizations", typeof(bool), typeof(OrganizationDropDownList), new PropertyMetadata(false));

        public static readonly DependencyProperty HideRadioButtonsProperty = DependencyProperty.Register("HideRadioButtons", typeof(bool), typeof(OrganizationDropDownList), new PropertyMetadata(false));

        /// <summary>
        /// AllSelectable is the only flag with a callback, so it reaches the view model's
        /// IsAllSelectable whenever it changes, including after load.
        /// </summary>
        public static readonly DependencyProperty AllSelectableProperty = DependencyProperty.Register("AllSelectable", typeof(bool),
            typeof(OrganizationDropDownList), new PropertyMetadata(false, OnAllSelectable));
        #endregion

        #region interface

        /// <summary>
        /// Raised before ActivatedOrganizations is updated; a handler that sets e.Cancel stops both
        /// the storyboard and the collection update.
        /// </summary>
        public event ActivationsChangedEventHandler ActivationsChanged;

        /// <summary>
        /// Raised after SelectedOrganizations has been updated and, in Single mode, after the
        /// toggle button has been unchecked.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        [Category("Organization Control")]
        [Description("DropdownList Height")]
        public double DropdownListHeight
        {
            get { return (double) GetValue(DropdownListHeightProperty); }
            set { SetValue(DropdownListHeightProperty, value); }
        }

        [Category("Organization Control")]
        [Description("Show Edit Button")]
        public bool EditMode
        {
            get { return (bool) GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }

        [Category("Organization Control")]
        [Description("Selection Type")]
        public OrganizationListbox.SelectionTypes SelectionType
        {
            get { return (OrganizationListbox.SelectionTypes) GetValue(SelectionTypeProperty); }
            set { SetValue(SelectionTypeProperty, value); }
        }

        [Category("Organization Control")]
        [Description("Selection Level")]
        public OrganizationListbox.SelectionLevels SelectionLevel
        {
            get { return (OrganizationListbox.SelectionLevels) GetValue(SelectionLevelProperty); }
            set { SetValue(SelectionLevelProperty, value); }
        }

        /// <summary>
        /// The callback runs only when the collection instance is replaced, so Add or Remove calls
        /// the host makes on the same instance are not forwarded to the view model.
        /// </summary>
        [Category("Organization Control")]
        [Description("Selected Organizations")]
        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>) GetValue(SelectedOrganizationsProperty); }
            set { SetValue(SelectedOrganizationsProperty, value); }
        }

        /// <summary>
        /// As with SelectedOrganizations, only a replaced instance is forwarded, and an empty
        /// replacement is ignored by the callback.
        /// </summary>
        [Category("Organization Control")]
        [Description("Activated Organizations")]
        public ObservableCollection<OrganizationModel> ActivatedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>) GetValue(ActivatedOrganizationsProperty); }
            set { SetValue(ActivatedOrganizationsProperty, value); }
        }

        [Category("Organization Control")]
        [Description("Text for Edit button")]
        public string EditButtonText
        {
            get { return (string) GetValue(EditButtonTextProperty); }
            set { SetValue(EditButtonTextProperty, value); }
        }


        [Category("Organization Control")]
        [Description("Text for Cancel button")]
        public string CancelButtonText
        {
            get { return (string) GetValue(CancelButtonTextProperty); }
            set { SetValue(CancelButtonTextProperty, value); }
        }

        [Category("Organization Control")]
        [Description("Text for Apply button")]
        public string ApplyButtonText
        {
            get { return (string) GetValue(ApplyButtonTextProperty); }
            set { SetValue(ApplyButtonTextProperty, value); }
        }

        [Category("Organization Control")]
        [Description("Enable All Organizations")]
        public bool EnableAllOrganizations
        {
            get { return (bool) GetValue(EnableAllOrganizationsProperty); }
            set { SetValue(EnableAllOrganizationsProperty, value); }
        }

        [Category("Organization Control")]
        [Description("Hide Disabled Organizations")]
        public bool HideDisabledOrganizations
        {
            get { return (bool) GetValue(HideDisabledOrganizationsProperty); }
            set { SetValue(HideDisabledOrganizationsProperty, value); }
        }


        [Category("Organization Control")]
        [Description("Hide radio buttons")]
        public bool HideRadioButtons
        {
            get { return (bool) GetValue(HideRadioButtonsProperty); }
            set { SetValue(HideRadioButtonsProperty, value); }
        }
        [Category("Organization Control")] [Description("All Selectable")]
        public bool AllSelectable
        {
            get { return (bool)GetValue(AllSelectableProperty); }
            set { SetValue(AllSelectableProperty, value); }
        }


        /// <summary>
        /// Event handlers are attached only to the view model created in the constructor, so a view
        /// model assigned later through InternalDataContext does not feed the collections or
        /// re-raise events.
        /// </summary>
        public OrganizationListboxViewModel ViewModel => InternalDataContext;
        public OrganizationListboxViewModel InternalDataContext { get; set; }

        public OrganizationDropDownList()
        {
            // The view model is created and stored before the SetCurrentValue calls because those
            // calls fire the change callbacks, which read ViewModel. Traced: the new empty
            // selected collection is forwarded to UpdateSelectedOrganizations, while the empty
            // activated collection is skipped because its Count is 0.
            var viewModel = new OrganizationListboxViewModel();
            viewModel.ActivationsChanged += OnActivationsChanged;
            viewModel.SelectionChanged += OnSelectionChanged;
            viewModel.ItemPropertyChanged += OnItemPropertyChanged;
            InternalDataContext = viewModel;
            // SetCurrentValue gives each instance its own collection without registering a local
            // value, so a binding the host applies later replaces it normally.
            SetCurrentValue(SelectedOrganizationsProperty, new ObservableCollection<OrganizationModel>());
            SetCurrentValue(ActivatedOrganizationsProperty, new ObservableCollection<OrganizationModel>());
            // Named elements such as ToggleButton, TopGrid and OrganizationPopup exist only after
            // this call; nothing earlier in the constructor touches them.
            InitializeComponent();
        }

        #endregion

        #region internal implementation
        /// <summary>
        /// Public virtual hook for ActivationsChanged; an override that does not call the base
        /// skips the event, while the collection update in the private handler still runs unless
        /// the override sets e.Cancel.
        /// </summary>
        public virtual void OnActivationsChanged(ActivationEventArgs e)
        {
            ActivationsChanged?.Invoke(this,e);
        }

        public virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Null values, values that are not an ObservableCollection and empty collections are
        /// ignored, so assigning an empty collection leaves the view model's activations as they
        /// were.
        /// </summary>
        private static void OnActivatedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var viewModel = ((OrganizationDropDownList)d).ViewModel;
                if (viewModel != null)
                {
                    var organizationModels = e.NewValue as ObservableCollection<OrganizationModel>;
                    if (organizationModels != null && organizationModels.Count > 0)
                    {
                        viewModel.UpdateActivatedOrganizations(organizationModels);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the activated callback, this one forwards empty collections too. The text-changed
        /// notification is raised after the update, so it reflects the new selection.
        /// </summary>
        private static void OnSelectedOrganizationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var viewModel = ((OrganizationDropDownList)d).ViewModel;
                var organizationModels = e.NewValue as ObservableCollection<OrganizationModel>;
                if (viewModel != null && organizationModels != null)
                {
                    viewModel.UpdateSelectedOrganizations(organizationModels);
                    viewModel.RaiseSelectedOrganizationsTextChanged();
                }
            }
        }

        /// <summary>
        /// The callback fires only on an actual change, so while AllSelectable stays at its default
        /// false, the view model's IsAllSelectable keeps its own initial value.
        /// </summary>
        private static void OnAllSelectable(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = ((OrganizationDropDownList) d).ViewModel;
            if (viewModel != null)
            {
                viewModel.IsAllSelectable = (bool) e.NewValue;
            }
        }

        /// <summary>
        /// Handles the view model's event. Host handlers run first through the virtual hook and can
        /// veto the change with e.Cancel. Removals match by Id, so a different instance with the
        /// same Id is removed; additions are appended without an Id check.
        /// </summary>
        private void OnActivationsChanged(object sender, ActivationEventArgs e)
        {
            OnActivationsChanged(e);
            if (!e.Cancel)
            {
                // Uses the same storyboard that CancelButtonClick starts, found through
                // TryFindResource in this control's resources or up the tree.
                var storyboard = (Storyboard)TryFindResource("cancelAnimationStart");
                storyboard.Begin();
                foreach (var organizationModel in e.AddedOrganizations)
                {
                    ActivatedOrganizations.Add(organizationModel);
                }
                foreach (var organizationModel in e.RemovedOrganizations)
                {
                    var org = ActivatedOrganizations.FirstOrDefault(item => item.Id.Equals(organizationModel.Id));
                    if (org!=null)
                    {
                        ActivatedOrganizations.Remove(org);
                    }
                    
                }
            }
           
        }

        /// <summary>
        /// Mirrors list selection into SelectedOrganizations by Id. Example: if the collection
        /// holds Id 5 and AddedItems brings another instance with Id 5, nothing is added; a removed
        /// item with Id 5 removes the held instance. Each item is cast to OrganizationModel, which
        /// throws for any other type.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var org in e.AddedItems)
            {
                if (SelectedOrganizations.All(o => o.Id != ((OrganizationModel)org).Id))
                {
                    SelectedOrganizations.Add((OrganizationModel)org);
                }
            }
            foreach (var org in e.RemovedItems)
            {
                var item = SelectedOrganizations.FirstOrDefault(selectedItem => selectedItem.Id.Equals(((OrganizationModel)org).Id));
                if (item != null)
                {
                    SelectedOrganizations.Remove(item);
                }
            }

            // A single pick unchecks the toggle button; in Multiple or None mode it stays checked.
            if (SelectionType==OrganizationListbox.SelectionTypes.Single)
            {
                ToggleButton.IsChecked = false;
            }

            // Raised last, so handlers see SelectedOrganizations already updated.
            OnSelectionChanged(e);

        }
        /// <summary>
        /// When a list item reports a property change, every entry with the same Id in both
        /// collections is replaced by the item's current Organization instance. Assigning by index
        /// raises a Replace notification, so bound views refresh. Only ActivatedOrganizations is
        /// null-checked; SelectedOrganizations is read directly.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // The cast throws if the sender is not an OrganizationListItemViewModel; the Id is read
            // once and reused for both collections.
            var orgId= ((OrganizationListItemViewModel)sender).Organization.Id;
           
            for (var index = 0; index < SelectedOrganizations.Count; index++)
            {
                if (SelectedOrganizations[index].Id == orgId)
                {
                    SelectedOrganizations[index] = ((OrganizationListItemViewModel)sender).Organization;
                }
            }

            if (ActivatedOrganizations != null)
            {
                for (var index = 0; index < ActivatedOrganizations.Count; index++)
                {
                    if (ActivatedOrganizations[index].Id == orgId)
                    {
                        ActivatedOrganizations[index] = ((OrganizationListItemViewModel)sender).Organization;
                    }
                }
            }
        }

        private void ListBoxLoaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                // Passes a snapshot of the six property values; later changes to them are not sent
                // again, because loaded is set right after.
                ViewModel.Refresh(SelectionType, SelectionLevel, EditMode, EnableAllOrganizations, HideDisabledOrganizations, HideRadioButtons);
                
                loaded = true;
                if (EditMode)
                {
                    // In edit mode the negative bottom margin of 54 lets the grid extend 54 units
                    // past its layout slot.
                    TopGrid.Margin = new Thickness(0,0,0,-54);
                }
                else
                {
                    TopGrid.Margin = new Thickness(0);
                }

                ((SolidColorBrush) Resources["SelectionGray"]).Color = SelectionType== OrganizationListbox.SelectionTypes.Multiple ? Color.FromArgb(255, 255, 255, 255) : Color.FromArgb(255, 225, 226, 227);
            }
        }

        /// <summary>
        /// The command runs before the storyboard starts, so the view model is already in its new
        /// activation mode when the animation begins.
        /// </summary>
        private void EditButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.ChangeActivationMode.Execute();
            var storyboard = (Storyboard)TryFindResource("editAnimationStart");
            storyboard.Begin();
        }

        /// <summary>
        /// No storyboard is started here; OnActivationsChanged starts one when the view model
        /// reports an activation change that is not cancelled.
        /// </summary>
        private void ApplyButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.ApplyActivations.Execute();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.CancelActivations.Execute();
            var storyboard = (Storyboard)TryFindResource("cancelAnimationStart");
            storyboard.Begin();
        }


        /// <summary>
        /// A press anywhere on an item's panel selects it, but only when its parent view model is
        /// in Single mode and the item is selectable. The mode is read from ParentModel, not from
        /// this control's SelectionType, and the press never deselects.
        /// </summary>
        private void StackPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var stackPanel = sender as StackPanel;
            var org =stackPanel?.DataContext as OrganizationListItemViewModel;

            if (org!=null && org.ParentModel.SelectionType == OrganizationListbox.SelectionTypes.Single && org.IsSelectable)
            {
                org.IsSelected = true;
            }
        }


        /// <summary>
        /// Only opens the popup; unchecking by click is not handled here and relies on the popup
        /// closing.
        /// </summary>
        private void ToggleButtonOnClick(object sender, RoutedEventArgs e)
        {
            if (ToggleButton.IsChecked.GetValueOrDefault())
            {
                OpenOrganizationPopupIfClosed();
            }
        }

        private void OpenOrganizationPopupIfClosed()
        {
            if (!OrganizationPopup.IsOpen)
            {
                OrganizationPopup.IsOpen = true;
            } 
        }

        /// <summary>
        /// When the mouse is over the toggle, the toggle's own click updates IsChecked. Unchecking
        /// it here as well would let that click check it again and reopen the popup.
        /// </summary>
        private void OrganizationPopupOnClosed(object sender, EventArgs e)
        {
            if (!ToggleButton.IsMouseOver)
                ToggleButton.IsChecked = false;
        }

        private void OrganizationPopupOnOpened(object sender, EventArgs e)
        {
            // Focus is moved to the popup so keyboard input goes there once it opens.
            OrganizationPopup.Focus();
        }

        /// <summary>
        /// Setting IsChecked in code does not raise Click, so the popup is opened explicitly
        /// instead of relying on ToggleButtonOnClick.
        /// </summary>
        private void OrganizationTextOnClick(object sender, RoutedEventArgs e)
        {
            if (!ToggleButton.IsChecked.GetValueOrDefault())
            {
                ToggleButton.IsChecked = true;
                OpenOrganizationPopupIfClosed();
            }
        }
        #endregion
    }
}
