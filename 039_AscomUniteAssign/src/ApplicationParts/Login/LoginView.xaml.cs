using System.Windows;
using Ascom.Unite.Assign.Common;

namespace Ascom.Unite.Assign.ApplicationParts.Login
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : ILoginView
    {
        public LoginView()
        {
            InitializeComponent();
            Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade, this);
        }

        public LoginViewModel Model => (LoginViewModel)Resources["ViewModel"];

        public void RefocusUserName()
        {
            UserNameTextBox.Focus();
            UserNameTextBox.SelectAll();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UserNameTextBox.Focus();
        }

        // A PasswordBox cannot bind its password, so it is handed over on each change.
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Model.Password = PasswordBox.Password;
        }
    }
}
