using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Event redirection control.
    /// </summary>
    public partial class RedirectionControl
    {
        /// <summary>
        /// Initializes new instance of <see cref="RedirectionControl"/>.
        /// </summary>
        public RedirectionControl()
        {
            // Builds the XAML-defined content. Anything added here that touches named elements
            // must run after this call.
            InitializeComponent();
        }
    }
}
