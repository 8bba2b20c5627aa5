/*
 * Code-behind for a WPF dialog that picks a staff member: it takes its view model from the window
 * resources, initializes it from the service locator, optionally primes it with the staff list,
 * header and preselected id, and records whether OK or Cancel closed it.
 */
using System.Collections.Generic;
using System.Windows;
using Ascom.Unite.Assign.Models;

namespace Ascom.Unite.Assign.ApplicationParts.StaffSelector
{
    /// <summary>
    /// Interaction logic for SelectStaffDialog.xaml
    /// </summary>
    public partial class SelectStaffDialog : Window
    {
        public SelectStaffDialog()
        {
            InitializeComponent();
            Model.Initialize(Common.ServiceLocator.ShellViewModel, Common.ServiceLocator.UniteFacade);
        }

        /// <summary>
        /// PrepareView needs the model already initialized, so it must follow Initialize.
        /// </summary>
        public SelectStaffDialog(IReadOnlyList<DeviceWithUserModel> staff, string header, int? selectedStaffId)
        {
            InitializeComponent();
            Model.Initialize(Common.ServiceLocator.ShellViewModel, Common.ServiceLocator.UniteFacade);
            Model.PrepareView(staff, header, selectedStaffId);
        }

        public SelectStaffViewModel Model
        {
            // The instance is declared in XAML under the key "ViewModel"; the cast throws if that
            // resource has another type.
            get { return (SelectStaffViewModel)Resources["ViewModel"]; }
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            Model.WasCanceled = false;
            // WasCanceled is set before DialogResult so a caller reading the model after
            // ShowDialog returns sees the outcome.
            this.DialogResult = true;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Model.WasCanceled = true;
            this.DialogResult = false;
        }

        /// <summary>
        /// ActualWidth is known only after layout, hence the Loaded event; Ceiling rounds the wider
        /// width up to a whole unit.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ok and cancel buttons have the same width
            OkButton.Width = CancelButton.Width = System.Math.Ceiling(System.Math.Max(OkButton.ActualWidth, CancelButton.ActualWidth));
        }
    }
}
