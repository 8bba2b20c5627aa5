using Prism;
using Prism.Regions;
using System.ComponentModel.Composition;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    [ViewExport("Infrastructure")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Infrastructure
    {
        public Infrastructure()
        {
            InitializeComponent();
            // The add-module popup starts closed.
            AddModulePopUp.Show = false;
        }

        /// <summary>
        /// Gets or sets the ViewModel. Is automatically injected by MEF.
        /// </summary>
        [Import]
        public ViewModels.InfrastructureViewModel ViewModel
        {
            get => DataContext as ViewModels.InfrastructureViewModel;
            set
            {
                DataContext = value;
                // Closing is queued on the dispatcher rather than set directly inside the handler.
                value.AddModuleSucceeded += (sender, args) => { Facades.Dispatcher.BeginInvoke(() => AddModulePopUp.Show = false); };
            }
        }

        private void PopupDialog_OnOkClick(object sender, EventArguments.IsHandledEventArgs eventArgs)
        {
            eventArgs.IsHandled = true;
        }

        /// <summary>
        /// Event when a key is pressed when focus is on the popup. It is handled to circumvent a bug, when the enter-key needed another click.
        /// </summary>
        private void TextBoxKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Enter runs the add command directly and is marked handled so the key does
                // nothing else.
                ViewModel.AddCommand.Execute();
                e.Handled = true;
            }
        }

        private void PopupDialog_OnOpen(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focus is queued so it runs after the popup has finished opening.
            Facades.Dispatcher.BeginInvoke(() => TxtHost.Focus());
            if (DataContext is ViewModels.InfrastructureViewModel vm)
            {
                // Clears the previous entry so each opening starts with empty fields.
                vm.Host = null;
                vm.PasswordModule = null;
            }
        }
    }
}
