/*
 * Code-behind for the view exported for the SaveCancelControl region; under the MEF Shared policy
 * one instance is reused wherever it is imported, and construction just loads the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Save cancel control.
    /// </summary>
    [ViewExport(RegionName = "SaveCancelControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SaveCancelControl : UserControl
    {
        public SaveCancelControl()
        {
            InitializeComponent();
        }
    }
}
