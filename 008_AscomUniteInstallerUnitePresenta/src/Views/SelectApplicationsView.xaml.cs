/*
 * Code-behind for the application selection page. Its ViewModel property reads DataContext as
 * SelectApplicationsViewModel and yields null when it holds another type.
 */
using System.Windows.Controls;
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class SelectApplicationsView : UserControl
    {
        public SelectApplicationsView()
        {
            InitializeComponent();
        }

        public SelectApplicationsViewModel ViewModel
        {
            get
            {
                return this.DataContext as SelectApplicationsViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
