/*
 * Code-behind for the progress page; ViewModel is a typed view of DataContext and yields null for
 * other types.
 */
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using System.Windows.Controls;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class ProgressView : UserControl
    {
        public ProgressView()
        {
            InitializeComponent();
        }

        public ProgressViewModel ViewModel
        {
            get { return DataContext as ProgressViewModel; }
            set { DataContext = value; }
        }
    }
}
