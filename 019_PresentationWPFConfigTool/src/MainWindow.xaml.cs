using System.ComponentModel.Composition;
using System.Windows;
using Presentation.WPF.ConfigTool.ViewModels;

namespace Presentation.WPF.ConfigTool
{
    /// <summary>
    /// The shell window the bootstrapper takes from the container; it hosts the main shell control.
    /// </summary>
    [Export]
    public partial class MainWindow : Window
    {
        [ImportingConstructor]
        public MainWindow(MainWindowViewModel viewModel, MainShellUserControl shell)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
            this.ShellContent.Content = shell;
        }
    }
}
