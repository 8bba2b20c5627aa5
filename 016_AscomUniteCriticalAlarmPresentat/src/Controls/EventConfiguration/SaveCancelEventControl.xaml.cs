/*
 * Code-behind for the view exported for the SaveCancelEventControl region; because the MEF
 * creation policy is Shared, the container keeps a single instance, and the constructor only
 * builds the XAML-defined content.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Save cancel event control.
    /// </summary>
    [ViewExport(RegionName = "SaveCancelEventControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SaveCancelEventControl : UserControl
    {
        public SaveCancelEventControl()
        {
            InitializeComponent();
        }
    }
}
