/*
 * Code-behind for the view exported for the region named AddDeleteControl; the MEF Shared creation
 * policy makes the container reuse one instance, and the constructor only loads the XAML layout.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Add delete event control.
    /// </summary>
    [ViewExport(RegionName = "AddDeleteControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class AddDeleteControl : UserControl
    {
        public AddDeleteControl()
        {
            InitializeComponent();
        }
    }
}
