/*
 * Narrows when the base delete button reacts to the mouse entering its grid. The base handler runs
 * only when the sender is a Grid whose DataContext is an AssignmentModel that is not empty; every
 * other case is ignored.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
    public class AssignmentModelDeleteButtonUserControl : DeleteButtonUserControl
    {
        protected override void OnGridMouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is Grid grid))
                return;

            if (!(grid.DataContext is AssignmentModel assignmentModel))
                return;

            if (assignmentModel.IsEmpty)
                return;

            base.OnGridMouseEnter(sender, e);
        }
    }
}
