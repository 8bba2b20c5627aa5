using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Event configuration control.
    /// </summary>
    public partial class EventConfigurationControl
    {
        /// <summary>
        /// Initializes new instance of <see cref="EventConfigurationControl"/>.
        /// </summary>
        public EventConfigurationControl()
        {
            // Loads the XAML-defined layout. Named elements and bindings declared there exist only
            // after this call, so added constructor code must come after it.
            InitializeComponent();
        }
    }
}
