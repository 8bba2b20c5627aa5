/*
 * User control whose behaviour comes entirely from its XAML; the constructor only loads it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public partial class SettingsControl : UserControl
    {
        public SettingsControl()
        {
            InitializeComponent();
        }
    }
}
