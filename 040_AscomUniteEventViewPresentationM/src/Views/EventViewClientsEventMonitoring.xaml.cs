using System.Windows.Controls;

namespace Ascom.Unite.EventView.Presentation.Module.Views
{
    /// <summary>
    /// Delivers the client event monitoring user control sitting next to the client administration tab control.
    /// </summary>
    public partial class EventViewClientsEventMonitoring : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewClientsEventMonitoring"/> class.
        /// </summary>
        public EventViewClientsEventMonitoring()
        {
            // This control has no code-behind logic. Its content comes from the XAML.
            this.InitializeComponent();
        }

        #endregion Constructors
    }
}
