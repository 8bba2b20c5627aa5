/*
 * Code-behind for the summary page. ViewModel reads DataContext as SummaryViewModel, yields null
 * for other types, and sets DataContext when assigned.
 */
using System.Windows.Controls;
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class SummaryView : UserControl
    {
        public SummaryView()
        {
            InitializeComponent();
        }

        public SummaryViewModel ViewModel
        {
            get
            {
                return DataContext as SummaryViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
