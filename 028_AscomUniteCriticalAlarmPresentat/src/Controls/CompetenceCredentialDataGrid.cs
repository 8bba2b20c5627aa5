using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Controls
{
    /// <summary>
    /// Grid of a role's competence credentials in the competence credentials popup.
    /// </summary>
    public class CompetenceCredentialDataGrid : DataGrid
    {
    }
}
