using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>Interaction logic for Servers.xaml</summary>
    [ViewExport("Servers")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Servers
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Servers"/> class.
        /// </summary>
        public Servers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the reference to the view model.
        /// </summary>
        [Import]
        public ServersViewModel ViewModel
        {
            get { return DataContext as ServersViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Handles the KeyDown event of the serverList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void ServerListOnKeyDown(object sender, KeyEventArgs e)
        {
            // Only the text box matched by IsNthChild(2) is filtered; keys from any other element
            // in the list pass through untouched.
            if (!((e.OriginalSource is TextBox textBox) && textBox.IsNthChild(2))) { return; }

            // Numeric keys are not diaplayed if this block is not executed
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)) { return; }

            // Tab and Enter stay unhandled so focus can move and edits can commit; any other
            // non-digit key, including Backspace and Delete, is marked handled and never reaches
            // the box.
            if (e.Key != Key.Tab && e.Key != Key.Enter)
            {
                e.Handled = true;
            }
        }
    }
}
