/*
 * Loads assignment areas for the current site through UserAssignmentFacade and wraps them in
 * FetchDataResult sets for the repository layer. FetchAll is the base query. FetchSome reuses
 * FetchAll and filters by id on the client, so it sees the same strategy filter. FetchOne asks the
 * facade directly for a single area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Unit = System.ValueTuple;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Assign.Data
{
    public class AssignmentAreaAccessor : IModelAccessorExtended<AssignmentAreaModel>
    {
        private readonly IUniteFacade facade;

        public AssignmentAreaAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(AssignmentAreaModel from, AssignmentAreaModel to)
        {
            Mapper.Map(from, to);
        }

        public virtual async Task<FetchDataResult<AssignmentAreaModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            var all = await UserAssignmentFacade.Instance.GetAssignmentAreasBySite(facade.CurrentSite.Id, false);
            // Areas that use the draft-schedule or schedule-period shift strategies are dropped,
            // so no caller of FetchAll or FetchSome receives them.
            var filtered = all.Where(i =>
                i.WorkShiftStrategy != WorkShiftStrategy.DraftSchedule &&
                i.WorkShiftStrategy != WorkShiftStrategy.SchedulePeriod);
            
            return new FetchDataResult<AssignmentAreaModel>(filtered);
        }

        public virtual async Task<FetchDataResult<AssignmentAreaModel>> FetchOne(object id)
        {
            // id must be a boxed int; any other type makes the cast throw InvalidCastException.
            return new FetchDataResult<AssignmentAreaModel>(Seq.One(await UserAssignmentFacade.Instance.GetAssignmentArea((int) id).ConfigureAwait(false)));
        }
        
        public virtual async Task<FetchDataResult<AssignmentAreaModel>> FetchSome(params object[] forIds)
        {
            var fetchedItems = await FetchAll(null).ConfigureAwait(false);
            // Matching compares boxed ids with object equality. For example, forIds {3, 7} against
            // areas 1, 3 and 5 yields only area 3, and a boxed long 3 would not match an int id.
            var whereQuery = fetchedItems.Items.Where(area => forIds.Contains(GetId(area)));
            return new FetchDataResult<AssignmentAreaModel>(whereQuery);
        }

        public virtual object GetId(AssignmentAreaModel item)
        {
            return item.Id;
        }
    }
}
