/*
 * Code-behind for the assignment loading screen. It reads its view model from the XAML resources,
 * starts it with the shell and facade from the service locator, and calls Unload when the control
 * unloads so the model detaches its progress handler.
 */
using Ascom.Unite.Assign.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Ascom.Unite.Assign.ApplicationParts.AssignmentLoader
{
    /// <summary>
    /// Interaction logic for AssignmentsLoadingView.xaml
    /// </summary>
    public partial class AssignmentsLoadingView : UserControl
    {
        public AssignmentsLoadingView()
        {
            this.InitializeComponent();

            this.Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);

            this.Unloaded += (sender, args) =>
                             {
                                this.Model.Unload();
                             };
        }

        public AssignmentsLoadingViewModel Model
        {
            get { return (AssignmentsLoadingViewModel)this.Resources["ViewModel"]; }
        }
    }
}
