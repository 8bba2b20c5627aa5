/*
 * Text box that takes keyboard focus once loaded, so typing can start at once.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public class AutoFocusTextBox : TextBox
    {
        public AutoFocusTextBox()
        {
            Loaded += (s, e) =>
            {
                Focus();
            };
        }
    }
}
