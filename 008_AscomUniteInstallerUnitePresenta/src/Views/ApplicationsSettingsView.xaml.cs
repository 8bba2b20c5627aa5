/*
 * Code-behind for the applications settings page. Its ViewModel property is a typed view of
 * DataContext and yields null when DataContext holds another type.
 */
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using System.Windows.Controls;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class ApplicationsSettingsView : UserControl
    {
        public ApplicationsSettingsView()
        {
            InitializeComponent();
        }

        public ApplicationsSettingsViewModel ViewModel
        {
            get { return DataContext as ApplicationsSettingsViewModel; }
            set { DataContext = value; }
        }
    }
}
