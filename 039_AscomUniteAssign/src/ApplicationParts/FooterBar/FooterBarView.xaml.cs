/*
 * Initializes the view model stored under the "ViewModel" resource key with the shared shell and
 * facade, and calls its Unload when the control unloads so its event subscriptions are released.
 */
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;

namespace Ascom.Unite.Assign.ApplicationParts.FooterBar
{
    public partial class FooterBarView : UserControl
    {
        public FooterBarView()
        {
            this.InitializeComponent();

            Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);

            Unloaded += (sender, args) => Model.Unload();
        }

        public FooterBarViewModel Model => (FooterBarViewModel)Resources["ViewModel"];
    }
}
