using System.Windows;

namespace Ascom.Unite.Presentation.Navigation.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml; the header hands in its view model as DataContext.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
