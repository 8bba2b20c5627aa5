using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Models
{
    /// <summary>
    /// Header row of a team in the shift's assignment list: an assignment that holds only the team.
    /// </summary>
    public class TeamWorkShiftAssignmentModel : WorkShiftAssignmentModel
    {
        public TeamWorkShiftAssignmentModel(TeamModel team)
        {
            Team = team;
        }

        /// <summary>
        /// Sorts the header before the team's user (0) and device-only (1) rows.
        /// </summary>
        public override int SortId => -1;
    }
}
