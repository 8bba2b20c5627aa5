/*
 * Exposes the work shift service to the presentation layer as task-returning methods over an
 * asynchronous client that uses Begin/End call pairs. Each method hands the base class's FromAsync
 * two lambdas. The first starts the call with converted arguments, the supplied callback and a
 * null state object. The second ends the call with the async result and maps the returned data
 * contracts into models. Methods that accept an error callback forward it to FromAsync, and every
 * collection mapping is a deferred LINQ Select except in SetWorkShiftAssignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Most members are virtual and can be overridden one call at a time;
    /// GetBaseWorkShiftByAssignmentArea and SetWorkShiftAssignments are not virtual.
    /// </summary>
    public class WorkShiftFacadeWeb : FacadeWeb<IWorkShiftServiceAsync>, IWorkShiftFacade
    {
        /// <summary>
        /// The service address is a relative path; with UriKind.Relative the Uri constructor throws
        /// if the string is absolute, and the base class receives the Uri as built here.
        /// </summary>
        public WorkShiftFacadeWeb() : base(new Uri("Services/WorkShiftServiceHost.svc", UriKind.Relative))
        {
        }

        /// <summary>
        /// The null after the callback is the async state object, which none of these calls use;
        /// the result lambda receives the same client and the IAsyncResult and converts what the
        /// End call returns.
        /// </summary>
        public virtual Task<WorkShiftModel> GetWorkShift(int workShiftId) => FromAsync(
            (client, callback) => client.BeginGetWorkShift(workShiftId, callback, null),
            (client, asyncResult) => WorkShiftConverter.Convert(client.EndGetWorkShift(asyncResult)));

        public virtual Task<WorkShiftModel> GetActiveWorkShiftByAssignmentArea(int assignmentAreaId) => FromAsync(
            (client, callback) => client.BeginGetActiveWorkShiftByAssignmentArea(assignmentAreaId, callback, null),
            (client, asyncResult) => WorkShiftConverter.Convert(client.EndGetActiveWorkShiftByAssignmentArea(asyncResult)));

        public Task<WorkShiftModel> GetBaseWorkShiftByAssignmentArea(int assignmentAreaId) => FromAsync(
            (client, callback) => client.BeginGetBaseWorkShiftByAssignmentArea(assignmentAreaId, callback, null),
            (client, asyncResult) => WorkShiftConverter.Convert(client.EndGetBaseWorkShiftByAssignmentArea(asyncResult)));

        /// <summary>
        /// The int from the service is returned as is, with no converter applied.
        /// </summary>
        public virtual Task<int> GetPositionRelativeToActiveWorkShift(int workShiftId, int assignmentAreaId) => FromAsync(
            (client, callback) => client.BeginGetPositionRelativeToActiveWorkShift(workShiftId, assignmentAreaId, callback, null),
            (client, asyncResult) => client.EndGetPositionRelativeToActiveWorkShift(asyncResult));

        /// <summary>
        /// The Select on the End result is deferred, so each shift is converted only when the
        /// returned sequence is enumerated, and enumerating it twice runs WorkShiftConverter twice;
        /// materialise it with ToList if it is iterated repeatedly.
        /// </summary>
        public virtual Task<IEnumerable<WorkShiftModel>> GetWorkShiftsByDate(int assignmentAreaId, DateTime startDate, DateTime endDate) => FromAsync(
            (client, callback) => client.BeginGetWorkShiftsByDate(assignmentAreaId, startDate, endDate, callback, null),
            (client, asyncResult) => client.EndGetWorkShiftsByDate(asyncResult).Select(shift => WorkShiftConverter.Convert(shift)));

        public virtual Task<IEnumerable<WorkShiftModel>> GenerateAndGetWorkShiftsByDate(int assignmentAreaId, DateTime startDate, DateTime endDate) => FromAsync(
            (client, callback) => client.BeginGenerateAndGetWorkShiftsByDate(assignmentAreaId, startDate, endDate, callback, null),
            (client, asyncResult) => client.EndGenerateAndGetWorkShiftsByDate(asyncResult).Select(shift => WorkShiftConverter.Convert(shift)));

        /// <summary>
        /// Each WorkShiftKind is cast to WorkShiftKindDataContract inside a lazy Select, so the
        /// casts run when the argument sequence is enumerated, not here. A null workShiftKinds
        /// makes Select throw ArgumentNullException as soon as the begin lambda runs.
        /// </summary>
        public virtual Task<IEnumerable<WorkShiftModel>> GetWorkShiftsByWorkShiftKinds(int assignmentAreaId, IEnumerable<WorkShiftKind> workShiftKinds) => FromAsync(
            (client, callback) => client.BeginGetWorkShiftsByWorkShiftKinds(assignmentAreaId, workShiftKinds.Select(wsk => (WorkShiftKindDataContract)wsk), callback, null),
            (client, asyncResult) => client.EndGetWorkShiftsByWorkShiftKinds(asyncResult).Select(shift => WorkShiftConverter.Convert(shift)));

        public virtual Task<WorkShiftAssignmentModel> GetWorkShiftAssignment(int workShiftAssignmentId) => FromAsync(
            (client, callback) => client.BeginGetWorkShiftAssignment(workShiftAssignmentId, callback, null),
            (client, asyncResult) => WorkShiftAssignmentConverter.Convert(client.EndGetWorkShiftAssignment(asyncResult)));

        public virtual Task<IEnumerable<WorkShiftAssignmentModel>> GetWorkShiftAssignments(IEnumerable<int> workShiftAssignmentIds) => FromAsync(
            (client, callback) => client.BeginGetWorkShiftAssignments(workShiftAssignmentIds, callback, null),
            (client, asyncResult) => client.EndGetWorkShiftAssignments(asyncResult).Select(item => WorkShiftAssignmentConverter.Convert(item)));

        public virtual Task<IEnumerable<WorkShiftAssignmentModel>> GetWorkShiftAssignmentsByWorkShift(int workShiftId) => FromAsync(
            (client, callback) => client.BeginGetWorkShiftAssignmentsByWorkShift(workShiftId, callback, null),
            (client, asyncResult) => client.EndGetWorkShiftAssignmentsByWorkShift(asyncResult).Select(item => WorkShiftAssignmentConverter.Convert(item)));

        /// <summary>
        /// The same shape as the full assignment query, but the results are mapped through
        /// WorkShiftAssignmentSmallConverter into the smaller model.
        /// </summary>
        public virtual Task<IEnumerable<WorkShiftAssignmentSmallModel>> GetWorkShiftAssignmentsSmallByWorkShift(int workShiftId) => FromAsync(
            (client, callback) => client.BeginGetWorkShiftAssignmentsSmallByWorkShift(workShiftId, callback, null),
            (client, asyncResult) => client.EndGetWorkShiftAssignmentsSmallByWorkShift(asyncResult).Select(item => WorkShiftAssignmentSmallConverter.Convert(item)));

        /// <summary>
        /// Only deviceAddress is null-checked; a null address is sent as null, while user, team and
        /// workShift go straight to their converters. Besides the error callback, this is the only
        /// method that also passes its own name to FromAsync.
        /// </summary>
        public virtual Task<WorkShiftAssignmentModel> AddWorkShiftAssignment(UserModel user, TeamModel team, DeviceAddressModel deviceAddress, WorkShiftModel workShift, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginAddWorkShiftAssignment(UserConverter.Convert(user), TeamConverter.Convert(team), (deviceAddress == null) ? null : DeviceAddressConverter.Convert(deviceAddress), WorkShiftConverter.Convert(workShift), callback, null),
            (client, asyncResult) => WorkShiftAssignmentConverter.Convert(client.EndAddWorkShiftAssignment(asyncResult)),
            error, nameof(AddWorkShiftAssignment));

        /// <summary>
        /// The End result bundles the updated assignments with an operation result, and both are
        /// converted and returned together as one Tuple. cascadeDelete is forwarded unchanged, and
        /// the assignment sequence is converted lazily when the client enumerates it.
        /// </summary>
        public virtual Task<Tuple<IEnumerable<WorkShiftAssignmentModel>, WorkShiftAssignmentOperationResultModel>> UpdateWorkShiftAssignments(IEnumerable<WorkShiftAssignmentModel> workShiftAssignments, bool cascadeDelete, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginUpdateWorkShiftAssignments(workShiftAssignments.Select(item => WorkShiftAssignmentConverter.Convert(item)), cascadeDelete, 0, callback, null),
            (client, asyncResult) =>
            {
                var result = client.EndUpdateWorkShiftAssignments(asyncResult);
                return Tuple.Create(result.WorkShiftAssignments.Select(item => WorkShiftAssignmentConverter.Convert(item)), WorkShiftAssignmentOperationResultConverter.Convert(result.OperationResult));
            },
            error);

        /// <summary>
        /// ownerId defaults to 0 when the caller omits it and is forwarded as is; the service
        /// returns only an operation result, with no assignment list.
        /// </summary>
        public virtual Task<WorkShiftAssignmentOperationResultModel> DeleteWorkShiftAssignment(int workShiftAssignmentId, bool cascadeDelete, int ownerId = 0, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginDeleteWorkShiftAssignment(workShiftAssignmentId, cascadeDelete, ownerId, callback, null),
            (client, asyncResult) => WorkShiftAssignmentOperationResultConverter.Convert(client.EndDeleteWorkShiftAssignment(asyncResult)),
            error);

        public virtual Task<WorkShiftAssignmentModel> ChangeWorkShiftAssignmentUserDevice(WorkShiftAssignmentModel workShiftAssignment, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginChangeWorkShiftAssignmentUserDevice(WorkShiftAssignmentConverter.Convert(workShiftAssignment), callback, null),
            (client, asyncResult) => WorkShiftAssignmentConverter.Convert(client.EndChangeWorkShiftAssignmentUserDevice(asyncResult)),
            error);

        public virtual Task<IEnumerable<WorkShiftTemplateItemModel>> GetWorkshiftTemplateItemsByAssignmentArea(int assignmentAreaId) => FromAsync(
            (client, callback) => client.BeginGetWorkshiftTemplateItemsByAssignmentArea(assignmentAreaId, callback, null),
            (client, asyncResult) => client.EndGetWorkshiftTemplateItemsByAssignmentArea(asyncResult).Select(item => WorkShiftTemplateItemConverter.Convert(item)));

        /// <summary>
        /// Outgoing items are models and go through ConvertWorkShift, while returned data contracts
        /// go through Convert; the update and delete calls below use the same pairing.
        /// </summary>
        public virtual Task<IEnumerable<WorkShiftTemplateItemModel>> AddWorkshiftTemplateItemsToAssignmentArea(int assignmentAreaId, IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItems, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginAddWorkshiftTemplateItemsToAssignmentArea(assignmentAreaId, workShiftTemplateItems.Select(x => WorkShiftTemplateItemConverter.ConvertWorkShift(x)), callback, null),
            (client, asyncResult) => client.EndAddWorkshiftTemplateItemsToAssignmentArea(asyncResult).Select(item => WorkShiftTemplateItemConverter.Convert(item)),
            error);

        public virtual Task<IEnumerable<WorkShiftTemplateItemModel>> UpdateWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItems, Func<Exception, bool> error = null) => FromAsync(
           (client, callback) => client.BeginUpdateWorkShiftTemplateItems(workShiftTemplateItems.Select(x => WorkShiftTemplateItemConverter.ConvertWorkShift(x)), callback, null),
           (client, asyncResult) => client.EndUpdateWorkShiftTemplateItems(asyncResult).Select(item => WorkShiftTemplateItemConverter.Convert(item)),
           error);

        /// <summary>
        /// The End call yields nothing to convert, so the returned Task reports only completion or
        /// failure.
        /// </summary>
        public virtual Task DeleteWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItems, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginDeleteWorkShiftTemplateItems(workShiftTemplateItems.Select(x => WorkShiftTemplateItemConverter.ConvertWorkShift(x)), callback, null),
            (client, asyncResult) => client.EndDeleteWorkShiftTemplateItems(asyncResult),
            error);

        /// <summary>
        /// checkFrom is passed exactly as given; no time zone or date-only adjustment is made
        /// before the call.
        /// </summary>
        public virtual Task<bool> CheckAssignmentAreaHasWorkShifts(int assignmentAreaId, DateTime checkFrom) => FromAsync(
            (client, callback) => client.BeginCheckAssignmentAreaHasWorkShifts(assignmentAreaId, checkFrom, callback, null),
            (client, asyncResult) => client.EndCheckAssignmentAreaHasWorkShifts(asyncResult));

        /// <summary>
        /// Both assignment area ids go to the service unchanged, and the template items it returns
        /// are converted lazily, like the other collection results.
        /// </summary>
        public virtual Task<IEnumerable<WorkShiftTemplateItemModel>> CopyWorkshiftTemplateItemsByAssignmentArea(int assignmentAreaIdFrom, int assignmentAreaIdTo, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginCopyWorkshiftTemplateItemsByAssignmentArea(assignmentAreaIdFrom, assignmentAreaIdTo, callback, null),
            (client, asyncResult) => client.EndCopyWorkshiftTemplateItemsByAssignmentArea(asyncResult).Select(item => WorkShiftTemplateItemConverter.Convert(item)),
            error);

        /// <summary>
        /// The target shift is converted once, while the assignments are converted lazily as the
        /// client enumerates them; the returned assignments are mapped back to models the same way.
        /// </summary>
        public virtual Task<IEnumerable<WorkShiftAssignmentModel>> AddWorkShiftAssignmentsToWorkShift(WorkShiftModel workShift, IEnumerable<WorkShiftAssignmentModel> workShiftAssignments, Func<Exception, bool> error = null) => FromAsync(
            (client, callback) => client.BeginAddWorkShiftAssignmentsToWorkShift(WorkShiftConverter.Convert(workShift), workShiftAssignments.Select(wa => WorkShiftAssignmentConverter.Convert(wa)), callback, null),
            (client, asyncResult) => client.EndAddWorkShiftAssignmentsToWorkShift(asyncResult).Select(item => WorkShiftAssignmentConverter.Convert(item)),
            error);

        /// <summary>
        /// index and batchCount are passed straight through for paging. The shifts come from
        /// result.Result, while the whole response object goes to SearchStateConverter, so the
        /// search state describes the same page that was returned.
        /// </summary>
        public virtual Task<Tuple<IEnumerable<WorkShiftModel>, SearchStateModel>> GetWorkShifts(int index, int batchCount) => FromAsync(
            (client, callback) => client.BeginGetWorkShifts(index, batchCount, callback, null),
            (client, asyncResult) =>
            {
                var result = client.EndGetWorkShifts(asyncResult);
                return Tuple.Create(result.Result.Select(ws => WorkShiftConverter.Convert(ws)), SearchStateConverter.Convert(result));
            });

        /// <summary>
        /// Unlike the other methods, the assignments are converted eagerly with ToList before
        /// FromAsync is called. A converter exception therefore surfaces from this method itself
        /// rather than from inside the begin lambda, and the list is built only once even if the
        /// begin lambda enumerates it repeatedly. This method takes no error callback.
        /// </summary>
        public Task<SetWorkShiftAssignmentsResultModel> SetWorkShiftAssignments(WorkShiftModel workShift, IEnumerable<WorkShiftAssignmentModel> workShiftAssignments) {
            var assignments = workShiftAssignments.Select(wa => WorkShiftAssignmentConverter.Convert(wa)).ToList();
            return FromAsync(
                (client, callback) => client.BeginSetWorkShiftAssignments(WorkShiftConverter.Convert(workShift), assignments, callback, null),
                (client, asyncResult) => SetWorkShiftAssignmentsResultConverter.Convert(client.EndSetWorkShiftAssignments(asyncResult))
            );
        }
    }
}
