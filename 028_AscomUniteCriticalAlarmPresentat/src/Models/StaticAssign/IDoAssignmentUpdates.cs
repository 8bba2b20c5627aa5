/*
 * Contract exposing a master static-assign model and saving a user set at a numbered level, with a
 * success callback.
 */
using Ascom.Unite.Presentation.Facades.Models;
using System.Collections.Generic;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign
{
    public interface  IDoAssignmentUpdates
    {
        StaticAssignUiModel Master { get; }

        void SaveAssignments(int level, IEnumerable<UserModel> users, System.Action onSuccess);
    }
}
