/*
 * Loads work shift models in pages through the WorkShiftFacade singleton and works out each
 * shift's length. FetchAll requests batches of 500, raises started and completed events on the
 * injected facade around each batch, and reports progress after it. It then groups the shifts by
 * assignment area and sets lengths area by area. FetchOne and FetchSome fetch by integer id and
 * turn any exception into an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Data
{
    public class WorkShiftAccessor : IModelAccessorExtended<WorkShiftModel>
    {
        /// <summary>
        /// Only used to raise data access events; the data itself comes from
        /// WorkShiftFacade.Instance.
        /// </summary>
        private readonly IUniteFacade facade;

        public WorkShiftAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(WorkShiftModel from, WorkShiftModel to)
        {
            Mapper.Map(from, to);
        }

        public virtual async Task<FetchDataResult<WorkShiftModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            var pageState = new SearchStateModel()
            {
                Index = 0,
                BatchCount = 500
            };
            var allWorkShifts = new List<WorkShiftModel>();
            // A do-while always requests at least one batch, even when there are no shifts. The
            // loop stops only once the returned Index reaches TotalCount, so it depends on each
            // response advancing Index.
            do
            {
                facade.InvokeDataAccessUpdated(facade, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Loading work shifts (batch: {pageState.Index} - {pageState.Index + pageState.BatchCount})"));
                var fetchResponse = await WorkShiftFacade.Instance.GetWorkShifts(pageState.Index, pageState.BatchCount);
                // The next request uses the paging state the call returns rather than a local
                // increment, so the completed message shows the range of the next batch.
                pageState = fetchResponse.Item2;
                allWorkShifts.AddRange(fetchResponse.Item1);

                facade.InvokeDataAccessUpdated(facade, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"Finished loading work shifts (batch: {pageState.Index} - {pageState.Index + pageState.BatchCount})"));

                // Reports the size of this batch, the running total and the overall count.
                progressHandler?.Invoke(new DataAccessProgressEventArgs("FetchAll", fetchResponse.Item1.Count(), allWorkShifts.Count, pageState.TotalCount));
            }
            while (pageState.Index < pageState.TotalCount);

            return new FetchDataResult<WorkShiftModel>(CalculateAndSetWorkshiftsLengths(allWorkShifts));
        }

        public async Task<FetchDataResult<WorkShiftModel>> FetchOne(Object id)
        {
            try
            {
                // The id must be a boxed int. Any other type throws on the cast, and that
                // exception is caught below, giving an empty result.
                WorkShiftModel workShift = await WorkShiftFacade.Instance.GetWorkShift((int)id);
                return new FetchDataResult<WorkShiftModel>(Seq.One(workShift));
            }
            catch
            {
                return new FetchDataResult<WorkShiftModel>(Seq.None<WorkShiftModel>());
            }
        }

        public async Task<FetchDataResult<WorkShiftModel>> FetchSome(params Object[] forIds)
        {
            try
            {
                var workShifts = new List<WorkShiftModel>();

                // Ids are fetched one at a time. If any fetch fails, the catch throws away the
                // shifts already loaded.
                foreach (var id in forIds)
                {
                    var workShift = await WorkShiftFacade.Instance.GetWorkShift((int)id);
                    workShifts.Add(workShift);
                }

                return new FetchDataResult<WorkShiftModel>(workShifts);
            }
            catch
            {
                return new FetchDataResult<WorkShiftModel>(Seq.None<WorkShiftModel>());
            }
        }

        public object GetId(WorkShiftModel item)
        {
            return item.Id;
        }

        private IReadOnlyList<WorkShiftModel> CalculateAndSetWorkshiftsLengths(IReadOnlyList<WorkShiftModel> workShifts)
        {
            // Lengths are computed per assignment area, so shifts in one area never shorten shifts
            // in another. The output is ordered by area in the order each area first appears.
            return workShifts
                .GroupBy(ws => ws.AssignmentArea.Id)
                .Select(grp => CalculateAndSetWorkshiftsLengthsForArea(grp.ToList()))
                .SelectMany(grp => grp)
                .ToList();
        }

        private IReadOnlyList<WorkShiftModel> CalculateAndSetWorkshiftsLengthsForArea(IReadOnlyList<WorkShiftModel> workShifts)
        {
            if (workShifts.IsNullOrEmpty())
            {
                return workShifts.NullAsEmpty().ToList();
            }

            // Base shifts are left out and keep their existing Length. For non-base shifts
            // starting at 07:00, 15:00 and 23:00, the first two get 8h each.
            var localWorkShifts = workShifts.Where(shift => shift.IsBase == false).OrderBy(shift => shift.Start).ToList();

            if (localWorkShifts.Any())
            {
                for (int i = 0; i < localWorkShifts.Count - 1; i++)
                {
                    localWorkShifts[i].Length = localWorkShifts[i + 1].Start - localWorkShifts[i].Start;
                }

                // Special case for external ending work shifts
                if (localWorkShifts[0].WorkShiftKind == WorkShiftKind.Ending)
                {
                    // If the earliest shift is an Ending shift, the last shift wraps round to the
                    // next day. A last shift at 23:00 with a first shift at 07:00 gets 07:00 + 1
                    // day − 23:00 = 8h.
                    var firstLocalWorkShift = localWorkShifts.First();
                    var lastLocalWorkShift = localWorkShifts.Last();
                    lastLocalWorkShift.Length = firstLocalWorkShift.Start.AddDays(1) - lastLocalWorkShift.Start;
                }
            }

            // Returns the input list, including base shifts. The lengths were set in place on the
            // same objects.
            return workShifts;
        }
    }
}
