/*
 * Builds the shell view and hands its main, navigation and footer areas to the shared shell view
 * model, then gives the initial button keyboard focus.
 */
using System.Windows;
using Ascom.Unite.Assign.Common;

namespace Ascom.Unite.Assign
{
    /// <summary>
    /// Interaction logic for MainShellUserControl.xaml
    /// </summary>
    public partial class MainShellUserControl
    {
        public MainShellUserControl()
        {
            this.InitializeComponent();

            ServiceLocator.ShellViewModel.Initialize(ServiceLocator.UniteFacade, this.MainArea, this.NavigationArea, this.FooterArea);

            this.InitialFocusButton.Focus();
        }
    }
}
