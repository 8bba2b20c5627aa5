using System.Collections.ObjectModel;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    /// <summary>
    /// The shifts shown by the shift selector. For dynamic shifts the list keeps one
    /// <see cref="EmptyWorkShiftModel"/> before and two after the shifts, so the first shift sits at
    /// position 1 and the last at Count - 3; fixed shifts are listed without padding.
    /// </summary>
    public class WorkShiftCollection : ObservableCollection<WorkShiftGuiModel>
    {
        private const int TrailingEmptyCount = 2;

        private WorkShiftKind workShiftKind;

        public WorkShiftCollection(WorkShiftKind workShiftKind)
        {
            SetWorkshiftKind(workShiftKind);
        }

        /// <summary>
        /// Changes the kind of the listed shifts; the list is emptied down to the kind's padding.
        /// </summary>
        public void SetWorkshiftKind(WorkShiftKind kind)
        {
            workShiftKind = kind;
            Clear();
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            if (workShiftKind == WorkShiftKind.Dynamic)
            {
                for (var i = 0; i < 1 + TrailingEmptyCount; i++)
                {
                    base.InsertItem(Count, new EmptyWorkShiftModel());
                }
            }
        }

        protected override void InsertItem(int index, WorkShiftGuiModel item)
        {
            // Shifts go before the trailing padding, whatever index they are added at.
            if (workShiftKind == WorkShiftKind.Dynamic && !(item is EmptyWorkShiftModel))
            {
                index = Count - TrailingEmptyCount;
            }

            base.InsertItem(index, item);
        }
    }
}
