/*
 * Code-behind for the modal staff overview dialog. It takes its view model from the XAML resources
 * and initializes it with the shell and facade from the service locator. The OK and Cancel
 * handlers record the outcome on the model and close the window, and the model is unloaded when
 * the window unloads.
 */
using System.Collections.Generic;
using System.Windows;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Models;

namespace Ascom.Unite.Assign.ApplicationParts.StaffOverview
{
    public partial class StaffOverviewDialog : Window
    {
        public StaffOverviewDialog()
        {
            InitializeComponent();
            // InitializeComponent must run first, because the "ViewModel" resource that Model
            // reads only exists once the XAML has been loaded.
            Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);
            Unloaded += (sender, e) => Model.Unload();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the model is already initialized before
        /// Prepare receives the staff list.
        /// </summary>
        public StaffOverviewDialog(IReadOnlyList<DeviceWithUserModel> staff) : this()
        {
            Model.Prepare(staff);
        }

        public StaffOverviewViewModel Model => (StaffOverviewViewModel) Resources["ViewModel"];

        private void OkClick(object sender, RoutedEventArgs e)
        {
            Model.WasCanceled = false;
            // Setting DialogResult on a window shown with ShowDialog also closes it.
            DialogResult = true;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Model.WasCanceled = true;
            DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the first laid-out width as the minimum, so the user can widen the dialog but
            // never shrink it below its initial content.
            MinWidth = ActualWidth;
            // Gives both buttons the larger width, rounded up: for example, widths 71.3 and 64
            // both become 72.
            OkButton.Width = CancelButton.Width = System.Math.Ceiling(System.Math.Max(OkButton.ActualWidth, CancelButton.ActualWidth));
        }
    }
}
