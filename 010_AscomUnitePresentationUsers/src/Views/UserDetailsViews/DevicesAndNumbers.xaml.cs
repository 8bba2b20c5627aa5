/*
 * Code-behind that lets Enter run the view model's add-number-or-device command when it can
 * execute.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.Windows.Controls;
    using System.Windows.Input;

    using Ascom.Unite.Presentation.Users.ViewModels;

    public partial class DevicesAndNumbers : UserControl
    {
        public DevicesAndNumbers()
        {
            InitializeComponent();
            // Subscribed on the control itself, so a KeyUp bubbling from any child element reaches
            // this handler.
            KeyUp += this.DevicesAndNumbers_KeyUp;
        }

        private void DevicesAndNumbers_KeyUp(object sender, KeyEventArgs e)
        {
            // CanExecute is evaluated on every key release, before the key is tested.
            if (ViewModel.AddNumberOrDeviceTypeCommand.CanExecute() && e.Key == Key.Return)
            {
                ViewModel.AddNumberOrDeviceTypeCommand.Execute();
            }
        }

        private UserDetailsViewModel ViewModel
        {
            get { return DataContext as UserDetailsViewModel; }
        }
    }
}
