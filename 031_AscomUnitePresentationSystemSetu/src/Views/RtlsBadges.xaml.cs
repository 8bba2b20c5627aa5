using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.RTLS;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>Interaction logic for RtlsBadges.xaml</summary>
    [ViewExport(RegionName = "DeviceContentRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class RtlsBadges
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RtlsBadges" /> class.
        /// </summary>
        public RtlsBadges()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the reference to the view model.
        /// </summary>
        [Import]
        public RtlsBadgesViewModel ViewModel
        {
            // MEF sets this import, which makes the view model the DataContext for all bindings;
            // the getter returns null if DataContext is later replaced by another type.
            get { return DataContext as RtlsBadgesViewModel; }
            set { DataContext = value; }
        }

        private void ButtonEditClick(object sender, RoutedEventArgs e)
        {
        }


        private void OrganizationDropDownList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = (Ascom.Unite.Presentation.Controls.OrganizationTreeView.OrganizationComboBoxTreeView)sender;
            if (cb != null)
            {
                // Pushes the organizations picked in the tree combo box into the view model, which
                // owns the badge filtering by organization.
                ViewModel.SelectedOrganizations = cb.SelectedOrganizations;
            }
        }

        private void ButtonExport_Click(object sender, RoutedEventArgs e)
        {
            // Focus is needed so the datagrid updates data using UpdateSourceTrigger=LostFocus
            rtlsBadgesDataGrid.Focus();
        }

        private void ButtonImport_Click(object sender, RoutedEventArgs e)
        {
            // Focus is needed so the datagrid updates data using UpdateSourceTrigger=LostFocus
            rtlsBadgesDataGrid.Focus();
        }
    }
}
