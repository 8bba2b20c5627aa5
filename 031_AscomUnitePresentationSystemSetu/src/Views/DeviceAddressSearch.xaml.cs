using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Controls.OrganizationTreeView;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Repositories;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Ascom.Unite.Presentation.Events;
using System.Windows.Controls.Primitives;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    ///     Interaction logic for DeviceAddressSearch.xaml
    /// </summary>
    public partial class DeviceAddressSearch
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the DeviceAddressSearch class.
        /// </summary>
        public DeviceAddressSearch()
        {
            InitializeComponent();
            // Without a configured ServiceLocator (for example in the designer) no view model is
            // created and ViewModel stays null, so the handlers below would throw.
            if (ServiceLocator.IsLocationProviderSet && DataContext == null)
            {
                ViewModel = new DeviceAddressSearchViewModel(ServiceLocator.Current.GetInstance<IEventAggregator>(),
                    ServiceLocator.Current.GetInstance<LastSiteSelectedEvent>());
            }
        }
        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the DataContext for the view.
        /// </summary>
        public DeviceAddressSearchViewModel ViewModel
        {
            get => DataContext as DeviceAddressSearchViewModel;

            // The "as" cast is a no-op here; the value already has the property's type.
            set => DataContext = value as DeviceAddressSearchViewModel;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        ///     Invokes search via ViewModel when enter key is up
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void SearchKeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.SearchText = searchTextBox.Text;
            if (e.Key == Key.Return)
            {
                ViewModel.SearchCommand.Execute();
            }
        }

        /// <summary>
        ///     Button handling for the clear button
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ClearNumberPlanFiltersButtonClick(object sender, RoutedEventArgs e)
        {
            // Clear up filters and make a blank search
            ViewModel.SearchText = searchTextBox.Text = string.Empty;

            // Don't make a search for every clear search here
            ViewModel.DontPublishDeviceAddressFilterSearchChanged = true;

            // Publishing of filter-change searches is off while the three boxes are cleared, so
            // each cleared box does not start its own search.
            (filterNumberType?.SelectedItems as System.Collections.IList)?.Clear();
            (filterModules?.SelectedItems as System.Collections.IList)?.Clear();
            (filterDeviceType?.SelectedItems as System.Collections.IList)?.Clear();

            // The tree raises SelectionChanged only for organizations that were checked, so
            // publishing stays off while it is reset and the emptied organization filter is
            // handed to the view model afterwards, which triggers a single refreshed search.
            filterOrgs.SelectedOrganizations = new ObservableCollection<OrganizationModel>();

            ViewModel.DontPublishDeviceAddressFilterSearchChanged = false;
            ViewModel.FilterOrganizations();
        }

        /// <summary>
        ///     Handle organization selection changed and refresh the list.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void FilterOrgs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ToArray takes a snapshot, so the view model is not left holding the control's live
            // collection.
            var selectedOrganizations = ((OrganizationComboBoxTreeView)sender).SelectedOrganizations.ToArray();
            ViewModel.FilterOrganizations(selectedOrganizations);
        }
        #endregion
    }
}
