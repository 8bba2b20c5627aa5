/*
 * Code-behind for the navigation bar. It initializes the XAML-declared view model with the shared
 * shell view model and facade.
 */
using System.Windows;
using System.Windows.Controls;

using Ascom.Unite.Assign.Common;

namespace Ascom.Unite.Assign.ApplicationParts.NavigationBar
{
	public partial class NavigationBarView
	{
        public NavigationBarView()
		{
            // InitializeComponent must run first, because it loads the "ViewModel" resource that
            // Model reads.
            InitializeComponent();

            Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);
		}

		public NavigationBarViewModel Model => (NavigationBarViewModel)Resources["ViewModel"];
	}
}
