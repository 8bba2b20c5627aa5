/*
 * Hosts a tree view model declared in its own XAML resources and exposes the tree's settings and
 * the selected and activated organization collections as dependency properties. The constructor
 * connects the two sides: it points the view model back at this control, so the commands can read
 * and replace the collections, and it forwards the view model's ActivationsChanged to this
 * control's own event. Edit, Apply and Cancel clicks run the matching view-model commands, and
 * Edit and Cancel also start storyboards from resources. A successful apply starts the cancel
 * storyboard too, after outside subscribers have had the chance to veto it.
 */
using Ascom.Unite.Presentation.Controls.OrganizationListBox.ViewModels;
using Ascom.Unite.Presentation.Controls.OrganizationListBox.Views;
using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls.OrganizationTreeView
{
    /// <summary>
    /// Interaction logic for OrganizationDualModeTree.xaml
    /// </summary>
    public partial class OrganizationDualModeTree : UserControl
    {
        /// <summary>
        /// The resource named "ViewModel" exists only after InitializeComponent has loaded the
        /// XAML, so this must not be read before that call in the constructor.
        /// </summary>
        public OrganizationDualModeTreeViewModel InternalViewModel => (OrganizationDualModeTreeViewModel)Resources["ViewModel"];
        public OrganizationDualModeTree()
        {
            InitializeComponent();
            // Must be set before any command runs, because the commands read
            // ActivatedOrganizations and SelectedOrganizations through this reference.
            InternalViewModel.ParentControl = this;
            // Each instance starts with its own selected collection rather than the shared default.
            SetCurrentValue(SelectedOrganizationsProperty, new ObservableCollection<OrganizationModel>());
            // Subscribes the private handler, which re-raises the event to outside listeners and
            // then runs the closing animation.
            InternalViewModel.ActivationsChanged += OnActivationsChanged;
        }

        private bool loaded = false;

        #region SelectionType Dependency Property
        /// <summary>
        /// Defaults to None, which hides both check boxes and radio buttons on list rows, since
        /// rows show them only for Multiple or Single.
        /// </summary>
        public static readonly DependencyProperty SelectionTypeProperty = DependencyProperty.Register(
          "SelectionType", typeof(OrganizationListbox.SelectionTypes), typeof(OrganizationDualModeTree), new PropertyMetadata(OrganizationListbox.SelectionTypes.None));

        /// <summary>
        /// Selection Type (Single or Multiple)
        /// </summary>
        [Category("Organization Control")]
        [Description("Selection Type")]
        public OrganizationListbox.SelectionTypes SelectionType
        {
            get { return (OrganizationListbox.SelectionTypes)GetValue(SelectionTypeProperty); }
            set
            {
                this.SetValue(SelectionTypeProperty, value);
            }
        }
        #endregion

        #region SelectionLevel Dependency Property
        /// <summary>
        /// Defaults to None, which matches no organization kind in the rows' selectability check,
        /// so nothing is selectable until a level is set.
        /// </summary>
        public static readonly DependencyProperty SelectionLevelProperty = DependencyProperty.Register(
          "SelectionLevel", typeof(OrganizationListbox.SelectionLevels), typeof(OrganizationDualModeTree), new PropertyMetadata(OrganizationListbox.SelectionLevels.None));

        /// <summary>
        /// Selection Level (Unit, Department or Custom)
        /// </summary>
        [Category("Organization Control")]
        [Description("Selection Level")]
        public OrganizationListbox.SelectionLevels SelectionLevel
        {
            get { return (OrganizationListbox.SelectionLevels)GetValue(SelectionLevelProperty); }
            set
            {
                this.SetValue(SelectionLevelProperty, value);
            }
        }
        #endregion

        #region SelectedOrganizations Dependency Property
        /// <summary>
        /// This default collection is created once; each instance replaces it with its own in the
        /// constructor, so selections on one control do not show on the others.
        /// </summary>
        public static readonly DependencyProperty SelectedOrganizationsProperty = DependencyProperty.Register(
          "SelectedOrganizations", typeof(ObservableCollection<OrganizationModel>), typeof(OrganizationDualModeTree), new PropertyMetadata(new ObservableCollection<OrganizationModel>()));

        /// <summary>
        /// Selected Organizations
        /// </summary>
        [Category("Organization Control")]
        [Description("Selected Organizations")]
        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>)(GetValue(SelectedOrganizationsProperty)); }
            set
            {
                this.SetValue(SelectedOrganizationsProperty, value);
            }
        }
        #endregion

        #region ActivatedOrganizations Dependency Property
        /// <summary>
        /// Defaults to null, so a caller must supply a collection before Edit is pressed. The edit
        /// command copies this collection with AddRange, which throws on null.
        /// </summary>
        public static readonly DependencyProperty ActivatedOrganizationsProperty = DependencyProperty.Register(
          "ActivatedOrganizations", typeof(ObservableCollection<OrganizationModel>), typeof(OrganizationDualModeTree), new PropertyMetadata(null));

        /// <summary>
        /// Activated Organizations
        /// </summary>
        [Category("Organization Control")]
        [Description("Activated Organizations")]
        public ObservableCollection<OrganizationModel> ActivatedOrganizations
        {
            get { return (ObservableCollection<OrganizationModel>)(GetValue(ActivatedOrganizationsProperty)); }
            set
            {
                this.SetValue(ActivatedOrganizationsProperty, value);
            }
        }
        #endregion

        #region EditButtonText Dependency Property
        /// <summary>
        /// The defaults "Edit", "Cancel" and "Apply" are used whenever no text is supplied.
        /// </summary>
        public static readonly DependencyProperty EditButtonTextProperty = DependencyProperty.Register(
          "EditButtonText", typeof(string), typeof(OrganizationDualModeTree), new PropertyMetadata("Edit"));

        /// <summary>
        /// Text for Edit button
        /// </summary>
        [Category("Organization Control")]
        [Description("Text for Edit button")]
        public string EditButtonText
        {
            get { return (string)(GetValue(EditButtonTextProperty)); }
            set
            {
                this.SetValue(EditButtonTextProperty, value);
            }
        }
        #endregion

        #region CancelButtonText Dependency Property
        public static readonly DependencyProperty CancelButtonTextProperty = DependencyProperty.Register(
          "CancelButtonText", typeof(string), typeof(OrganizationDualModeTree), new PropertyMetadata("Cancel"));

        /// <summary>
        /// Text for Cancel button
        /// </summary>
        [Category("Organization Control")]
        [Description("Text for Cancel button")]
        public string CancelButtonText
        {
            get { return (string)(GetValue(CancelButtonTextProperty)); }
            set
            {
                this.SetValue(CancelButtonTextProperty, value);
            }
        }
        #endregion

        #region ApplyButtonText Dependency Property
        public static readonly DependencyProperty ApplyButtonTextProperty = DependencyProperty.Register(
          "ApplyButtonText", typeof(string), typeof(OrganizationDualModeTree), new PropertyMetadata("Apply"));

        /// <summary>
        /// Text for Apply button
        /// </summary>
        [Category("Organization Control")]
        [Description("Text for Apply button")]
        public string ApplyButtonText
        {
            get { return (string)(GetValue(ApplyButtonTextProperty)); }
            set
            {
                this.SetValue(ApplyButtonTextProperty, value);
            }
        }
        #endregion

        #region EnableAllOrganizations Dependency Property
        /// <summary>
        /// When true, the list rows report themselves enabled whatever their own stored flag is.
        /// </summary>
        public static readonly DependencyProperty EnableAllOrganizationsProperty = DependencyProperty.Register(
          "EnableAllOrganizations", typeof(bool), typeof(OrganizationDualModeTree), new PropertyMetadata(false));

        /// <summary>
        /// Enable All Organizations
        /// </summary>
        [Category("Organization Control")]
        [Description("Enable All Organizations")]
        public bool EnableAllOrganizations
        {
            get { return (bool)GetValue(EnableAllOrganizationsProperty); }
            set
            {
                this.SetValue(EnableAllOrganizationsProperty, value);
            }
        }
        #endregion

        #region HideDisabledOrganizations Dependency Property
        /// <summary>
        /// When true, disabled rows with no enabled descendants collapse outside activation mode,
        /// and radio buttons are hidden on every row.
        /// </summary>
        public static readonly DependencyProperty HideDisabledOrganizationsProperty = DependencyProperty.Register(
          "HideDisabledOrganizations", typeof(bool), typeof(OrganizationDualModeTree), new PropertyMetadata(false));

        /// <summary>
        /// HideDisabledOrganizations
        /// </summary>
        [Category("Organization Control")]
        [Description("Hide Disabled Organizations")]
        public bool HideDisabledOrganizations
        {
            get { return (bool)GetValue(HideDisabledOrganizationsProperty); }
            set
            {
                this.SetValue(HideDisabledOrganizationsProperty, value);
            }
        }
        #endregion

        #region HideRadioButtons Dependency Property
        public static readonly DependencyProperty HideRadioButtonsProperty = DependencyProperty.Register(
          "HideRadioButtons", typeof(bool), typeof(OrganizationDualModeTree), new PropertyMetadata(false));

        /// <summary>
        /// HideRadioButtons
        /// </summary>
        [Category("Organization Control")]
        [Description("Hide radio buttons")]
        public bool HideRadioButtons
        {
            get { return (bool)GetValue(HideRadioButtonsProperty); }
            set
            {
                this.SetValue(HideRadioButtonsProperty, value);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Activations Changed
        /// </summary>
        public event ActivationsChangedEventHandler ActivationsChanged;

        /// <summary>
        /// SelectionChanged
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Raises the <see cref="ActivationsChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ActivationEventArgs"/>.</param>
        public virtual void OnActivationsChanged(ActivationEventArgs e)
        {
            ActivationsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The view model raises its event from the Apply command and then reads e.Cancel. Because
        /// outside handlers run first here, any of them can set Cancel to keep activation mode open
        /// with an error message. Only an accepted apply plays the closing storyboard.
        /// </summary>
        private void OnActivationsChanged(object sender, ActivationEventArgs e)
        {
            OnActivationsChanged(e);
            if (!e.Cancel)
            {
                ((System.Windows.Media.Animation.Storyboard)TryFindResource("cancelAnimationStart")).Begin();
            }
        }

        /// <summary>
        /// Re-raises the selection change with this control, not the original source, as the
        /// sender.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }
        #endregion

        #region Buttons
        /// <summary>
        /// The command runs before the animation, so the snapshot of activations is taken and the
        /// mode is toggled before the edit storyboard starts.
        /// </summary>
        private void EditButtonClick(object sender, RoutedEventArgs e)
        {
            InternalViewModel.ChangeActivationMode.Execute();

            ((System.Windows.Media.Animation.Storyboard)TryFindResource("editAnimationStart")).Begin();
        }

        /// <summary>
        /// No storyboard is started here, because the closing animation runs from
        /// OnActivationsChanged only when the apply is not cancelled.
        /// </summary>
        private void ApplyButtonClick(object sender, RoutedEventArgs e)
        {
            InternalViewModel.ApplyActivations.Execute();
        }

        /// <summary>
        /// The activated collection is restored from the snapshot before the closing storyboard
        /// starts.
        /// </summary>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            InternalViewModel.CancelActivations.Execute();

            ((System.Windows.Media.Animation.Storyboard)TryFindResource("cancelAnimationStart")).Begin();
        }

        #endregion
    }
}
