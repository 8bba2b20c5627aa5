using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Event triggers with commands control.
    /// </summary>
    public partial class EventTriggersCommandsControl
    {
        /// <summary>
        /// Initializes new instance of <see cref="EventTriggersCommandsControl"/>.
        /// </summary>
        public EventTriggersCommandsControl()
        {
            // Builds the XAML-defined content. Anything added here that touches named elements
            // must run after this call.
            InitializeComponent();
        }
    }
}
