/*
 * Combo box that moves keyboard focus to itself once it has loaded into the visual tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public class AutoFocusComboBox : ComboBox
    {
        public AutoFocusComboBox()
        {
            Loaded += (sender, e) =>
            {
                Focus();
            };
        }
    }
}
