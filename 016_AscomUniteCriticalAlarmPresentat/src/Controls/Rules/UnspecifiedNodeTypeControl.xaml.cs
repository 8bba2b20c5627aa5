using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.Rules
{
    /// <summary>
    /// Control for a rule node of unspecified type.
    /// </summary>
    public partial class UnspecifiedNodeTypeControl
    {
        /// <summary>
        /// InitializeComponent loads this control's XAML markup, and there is no code-behind logic
        /// beyond it.
        /// </summary>
        public UnspecifiedNodeTypeControl()
        {
            InitializeComponent();
        }
    }
}
