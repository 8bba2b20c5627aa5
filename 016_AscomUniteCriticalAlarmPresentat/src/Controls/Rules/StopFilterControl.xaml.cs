/*
 * Code-behind for a rule's filter control; pressing Tab or Return in an entry box hands that entry
 * to the view model's CheckAddNewEntry.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Keys = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.Rules
{
    /// <summary>
    /// Filter control for a rule.
    /// </summary>
    public partial class StopFilterControl
    {
        public StopFilterControl()
        {
            InitializeComponent();
        }

        private void FilterEntriesControl_OnButtonDown(object sender, KeyEventArgs e)
        {
            // Expects DataContext to be a StopFilterViewModel and the key's source to be an
            // AutoFocusTextBox bound to a FilterEntryViewModel; other types make the casts throw.
            if (e.Key == Keys.Tab || e.Key == Keys.Return)
            {
                ((StopFilterViewModel)DataContext).CheckAddNewEntry((FilterEntryViewModel)((AutoFocusTextBox)e.OriginalSource).DataContext);
            }
        }
    }
}
