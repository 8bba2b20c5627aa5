using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Controls
{
    /// <summary>
    /// Grid of a role's response teams in the response teams popup.
    /// </summary>
    public class ResponseTeamDataGrid : DataGrid
    {
    }
}
