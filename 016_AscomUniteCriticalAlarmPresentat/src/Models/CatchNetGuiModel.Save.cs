using System;
using Ascom.Unite.Presentation.Facades;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public partial class CatchNetGuiModel
    {
        /// <summary>
        /// Stores the procedure as it now stands (added when it has no id yet or is a placeholder with id -1, else updated). On success the server's
        /// id and timestamp are kept and <paramref name="onSuccess"/> runs; on failure <paramref name="onFailure"/> undoes the change.
        /// Both run on the UI thread.
        /// </summary>
        private void Save(Action onSuccess, Action onFailure)
        {
            var task = catchNetProcedure.Id <= 0
                ? AlarmManagementFacade.Instance.AddCatchNetProcedure(catchNetProcedure)
                : AlarmManagementFacade.Instance.UpdateCatchNetProcedure(catchNetProcedure);

            task.ContinueWith(completed => Dispatcher.BeginInvoke(() =>
            {
                if (completed.IsFaulted || completed.IsCanceled || completed.Result == null)
                {
                    onFailure?.Invoke();
                    return;
                }

                catchNetProcedure.Id = completed.Result.Id;
                catchNetProcedure.Timestamp = completed.Result.Timestamp;
                onSuccess?.Invoke();
            }));
        }
    }
}
