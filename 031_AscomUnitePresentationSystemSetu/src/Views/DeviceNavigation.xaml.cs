using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Resources.Common.Interfaces;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{

    /// <summary>
    ///     Interaction logic for DeviceNavigation.xaml
    /// </summary>
    [ViewExport(RegionName = "DeviceNewMenuRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public partial class DeviceNavigation : UserControl
    {
        #region Fields

        private IRegionManager regionManager;
        /// <summary>
        /// True until the menu's first Loaded event; Loaded can fire again when the control is
        /// re-added to the tree.
        /// </summary>
        private  bool justLoaded = true;

        #endregion
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the DeviceNavigation class.
        /// </summary>
        [ImportingConstructor]
        public DeviceNavigation(IRegionManager regionManager)
        {
            this.regionManager = regionManager;
            InitializeComponent();
        }

        #endregion
        #region Properties

        /// <summary>
        ///     Gets or sets the DataContext for the view.
        /// </summary>
        [Import]
        public DeviceNavigationViewModel ViewModel
        {
            
            get => DataContext as DeviceNavigationViewModel;

            set => DataContext = value;

        }

        

        /// <summary>
        ///     Unselect listitems when they are not in context.
        /// </summary>
        /// <param name="selectedIndex">Index of listItem that is selected</param>
        public void SetUserNavigationMenu(int selectedIndex)
        {
            // -1 clears the selection; the mode is forced to Single first.
            if (selectedIndex == -1)
            {
                Menu.SelectionMode = SelectionMode.Single;
            }

            // Setting SelectedIndex raises MenuSelectionChanged, which passes the new index on to
            // the view model.
            Menu.SelectedIndex = selectedIndex;
        }

        #endregion
        #region EventHandlers

        /// <summary>
        ///     Notify ViewModel when menu is loaded.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void MenuLoaded(object sender, RoutedEventArgs e)
        {
            if (justLoaded)
            {
                // On first load, index 1 (numberPlanItem) is selected as the starting view, not
                // index 0.
                Menu.SelectedIndex = 1;
                justLoaded = false;
            }
        }

        /// <summary>
        ///     Notify ViewModel when menu is changed.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void MenuSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events that only remove items (deselection, index -1) are ignored, so the view model
            // hears only about new selections.
            if (ViewModel != null && e.AddedItems.Count > 0 && Menu != null)
            {
                ViewModel.MenuSelectionChanged(Menu.SelectedIndex);
            }
        }

        /// <summary>
        ///     Handle clear device type filters button click.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ClearDeviceTypesFiltersButtonClick(object sender, RoutedEventArgs e)
        {
         
        }

  
        /// <summary>
        ///     Handle content control loaded.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ContentControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        ///     Registers the device type list region on the loaded content control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void DeviceTypesListContentControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The region is named and attached only once; the Loaded event can fire again, and
            // registering the same region name twice would fail.
            if (!regionManager.Regions.ContainsRegionWithName("DeviceTypesListRegion"))
            {
                //Inject RegionName
                RegionManager.SetRegionName(sender as ContentControl, "DeviceTypesListRegion");
                //Register region manager
                RegionManager.SetRegionManager(sender as ContentControl, regionManager);
            }
    }
        #endregion
    }
}
