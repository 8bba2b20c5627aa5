using System.Windows;
using Presentation.WPF.ConfigTool.ViewModels;

namespace Presentation.WPF.ConfigTool.Views
{
    /// <summary>
    /// Login window of the admin tool; it closes once the shell has been started.
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView()
        {
            this.InitializeComponent();
            var viewModel = new LoginServerViewModel(this);
            viewModel.LoggedInEvent += this.Close;
            this.DataContext = viewModel;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((LoginViewModelBase)this.DataContext).Password = this.Password.Password;
        }
    }
}
