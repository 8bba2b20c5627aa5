using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>Interaction logic for Server.xaml</summary>
    [ViewExport("Server")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Server
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Server"/> class.
        /// </summary>
        public Server()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the reference to the view model.
        /// </summary>
        [Import]
        public ServerViewModel ViewModel
        {
            // MEF assigns this import, and that assignment is what binds the view to its shared
            // view model.
            get { return DataContext as ServerViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Handles the KeyDown event of the serverList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void ServerListOnKeyDown(object sender, KeyEventArgs e)
        {
            // Only the text box matched by IsNthChild(2) is filtered; keys from any other source
            // pass through untouched.
            if (!((e.OriginalSource is TextBox textBox) && textBox.IsNthChild(2))) { return; }

            // Numeric keys are not diaplayed if this block is not executed
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)) { return; }

            // Tab and Enter stay unhandled so focus can move and edits can commit; every other
            // non-digit key, including Backspace, Delete and arrows, is swallowed here.
            if (e.Key != Key.Tab && e.Key != Key.Enter)
            {
                e.Handled = true;
            }
        }
    }
}
