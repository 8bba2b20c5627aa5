using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
    /// <summary>
    /// Content control that the staff lists use as the source of their mouse and drag events.
    /// </summary>
    public class MouseEventContentControl : ContentControl
    {
    }
}
