/*
 * Adapts the alarm-management facade to the repository accessor contract for events with their
 * location ids and catch-net procedures. FetchAll loads every event, FetchOne loads one by int id,
 * and FetchSome filters the full list in memory using GetId. Copy maps a fresh model onto an
 * existing one, then rebuilds its location ids and reconciles its procedures by Id.
 */
namespace Ascom.Unite.Assign.Data
{
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.Assign.Data.Repositories;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.UtilityLibrary.Functional;
    using Ascom.Unite.UtilityLibrary.Comparers;

    public class EventAccessor : IModelAccessorExtended<EventLiteWithLocationLiteModel>
    {
        private IUniteFacade facade;
        
        public EventAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(EventLiteWithLocationLiteModel from, EventLiteWithLocationLiteModel to)
        {
            AutoMapper.Mapper.Map(from, to);

            // Clearing first makes the target's ids an exact copy of the source's, order included,
            // with no stale entries left behind.
            to.LocationIds.Clear();
            foreach (var l in from.LocationIds)
            {
                to.LocationIds.Add(l);
            }

            // Procedures are matched by Id, not by reference. New ones are captured with ToList
            // before anything is removed, and removals are listed before the loop runs because the
            // collection can't change while it is being enumerated. Example: source ids {1,2} and
            // target ids {2,3} leave the target as {2,1}.
            var newCatchNetProcs = from.CatchNetProcedures.Except(to.CatchNetProcedures, Equality.WithId((CatchNetProcedureModel cnpm) => cnpm.Id)).ToList();
            to.CatchNetProcedures.Except(from.CatchNetProcedures, Equality.WithId((CatchNetProcedureModel cnpm) => cnpm.Id)).ToList().ForEach(cnp => to.CatchNetProcedures.Remove(cnp));
            newCatchNetProcs.ForEach(cnp => to.CatchNetProcedures.Add(cnp));

            foreach (var catchNetProc in to.CatchNetProcedures)
            {
                // After the reconcile, every target procedure has a source procedure with the same
                // Id, so First finds one and the fields are refreshed in place.
                AutoMapper.Mapper.Map(from.CatchNetProcedures.First(cnp => cnp.Id == catchNetProc.Id), catchNetProc);
            }
        }

        public virtual async Task<FetchDataResult<EventLiteWithLocationLiteModel>> FetchAll(System.Action<DataAccessProgressEventArgs> progressHandler)
        {
            return new FetchDataResult<EventLiteWithLocationLiteModel>(await AlarmManagementFacade.Instance.GetEventLiteWithLocationsLite());
        }

        public virtual async Task<FetchDataResult<EventLiteWithLocationLiteModel>> FetchOne(object id)
        {
            // The id is unboxed to int, so a boxed value of any other type throws.
            return new FetchDataResult<EventLiteWithLocationLiteModel>(Seq.One(await AlarmManagementFacade.Instance.GetEventLite((int)id)));
        }

        public virtual async Task<FetchDataResult<EventLiteWithLocationLiteModel>> FetchSome(params object[] forIds)
        {
            return new FetchDataResult<EventLiteWithLocationLiteModel>((await this.FetchAll(null)).Items.Where(item => forIds.Contains(this.GetId(item))));
        }

        public virtual object GetId(EventLiteWithLocationLiteModel item)
        {
            return item.Id;
        }
    }
}
