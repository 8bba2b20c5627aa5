using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Event triggers control.
    /// </summary>
    public partial class EventTriggersControl
    {
        /// <summary>
        /// Initializes new instance of <see cref="EventTriggersControl"/>.
        /// </summary>
        public EventTriggersControl()
        {
            // Builds the XAML-defined content. Anything added here that touches named elements
            // must run after this call.
            InitializeComponent();
        }
    }
}
