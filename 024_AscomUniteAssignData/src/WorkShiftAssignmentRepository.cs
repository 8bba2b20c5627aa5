/*
 * Caches work-shift assignments for the current unit's assignment area and writes a shift's whole
 * assignment set back through the accessor. FetchAll resolves the unit's single assignment area,
 * asks the work shift repository for that area's shifts, and loads each shift's assignments in
 * turn. SetWorkShiftAssignments sends the set under RefreshLock and then updates both the work
 * shift cache and this cache from the returned result. After Initialize, shift change
 * notifications from other sessions trigger a full Refresh, but only when they concern the current
 * area.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.Data
{
    using System;

    public class WorkShiftAssignmentRepository : Repository<WorkShiftAssignmentModel>
    {
        #region Constructors and Destructors

        public WorkShiftAssignmentRepository(IUniteFacade facade, IModelAccessor<WorkShiftAssignmentModel> accessor)
            : base(facade, accessor)
        {
        }

        /// <summary>
        /// SetWorkShiftAssignments casts the accessor to WorkShiftAssignmentAccessor, so an
        /// accessor passed to the other constructor must be that type or derive from it.
        /// </summary>
        public WorkShiftAssignmentRepository(IUniteFacade facade)
            : this(facade, new WorkShiftAssignmentAccessor(facade))
        {
        }

        #endregion
        
        public async Task<WorkShiftAssignmentModel> GetWorkShiftAssignment(int id)
        {
            return await this.Find(id);
        }

        /// <summary>
        /// Scans the whole cached list and returns the first match, or null. Because of the
        /// null-conditional access, an assignment with no user never matches.
        /// </summary>
        public async Task<WorkShiftAssignmentModel> GetWorkShiftAssignmentByUser(int workShiftId, int userId)
        {
            var list = await base.GetAll();
            return list.FirstOrDefault(ws => ws.WorkShiftId == workShiftId && ws.User?.Id == userId);
        }

        /// <summary>
        /// Works like the user lookup: an assignment with no device address never matches.
        /// </summary>
        public async Task<WorkShiftAssignmentModel> GetWorkShiftAssignmentByDevice(int workShiftId, int deviceAddressId)
        {
            var list = await base.GetAll();
            return list.FirstOrDefault(ws => ws.WorkShiftId == workShiftId && ws.DeviceAddress?.Id == deviceAddressId);
        }

        public async Task<WorkShiftAssignmentModel> GetWorkShiftAssignmentByBadge(int workShiftId, int rtlsBadgeId)
        {
            return (await base.GetAll()).FirstOrDefault(ws => ws.WorkShiftId == workShiftId && ws.RtlsBadgeId == rtlsBadgeId);
        }

        /// <summary>
        /// Copies the matches into a new list, so changes to the cache later on do not alter the
        /// returned list.
        /// </summary>
        public async Task<IReadOnlyList<WorkShiftAssignmentModel>> GetWorkShiftsAssignments(int workShiftId)
        {
            return (await base.GetAll()).Where(wsa => wsa.WorkShiftId == workShiftId).ToList();
        }

        public async Task SetWorkShiftAssignments(int workShiftId, params WorkShiftAssignmentModel[] workShiftassignments)
        {
            // A null params array is treated as an empty set, which is still sent to the accessor.
            var workShiftAssignments = (workShiftassignments ?? Enumerable.Empty<WorkShiftAssignmentModel>()).ToList();

            // The lock is taken before the started event and is released in finally, so a failed
            // call does not leave it held.
            await this.RefreshLock.WaitAsync();
            try
            {
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Start set work shift assignments with (count: {workShiftAssignments.Count})"));
                var ws = await this.UniteFacade.WorkShifts.GetWorkShift(workShiftId);
                // The result carries both the updated work shift and its updated assignments. The
                // shift cache and this cache are refreshed from that result in the next two steps.
                var setResult = await ((WorkShiftAssignmentAccessor)this.Accessor).SetAssignments(ws, workShiftAssignments);

                this.UniteFacade.WorkShifts.UpdateCacheForModel(setResult.WorkShift);
                // The predicate selects the cached assignments that belong to this shift.
                this.UpdateCache(setResult.UpdatedAssignments.ToList(), ua => ua.WorkShiftId == workShiftId);
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"Finished set work shift assignments with (count: {workShiftAssignments.Count})"));
            }
            catch (Exception e)
            {
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, $"Failed set work shift assignments with (count: {workShiftAssignments.Count})", e));
                // The failure is reported as an AccessFailed event and then rethrown to the
                // caller.
                throw;
            }
            finally
            {
                this.RefreshLock.Release();
            }
        }
        /// <summary>
        /// Stays true after the first Initialize, so later calls still run base.Initialize but do
        /// not subscribe the handler again.
        /// </summary>
        private bool isInitialized;

        public override void Initialize()
        {
            base.Initialize();

            if(this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe("ActiveWorkShiftChanged 6BD609C4-4A28-4037-B6CF-0DB7C4626060", this.OnChanged);
            PublishSubscribeFacade.Instance.Subscribe("WorkShiftChanged 6C8E16F5-D84F-4FF6-8B7D-7F48068A1122", this.OnChanged);

            isInitialized = true;
        }

        private async void OnChanged(NotificationData obj)
        {
            // Skips changes made by this session, changes that arrive before the cache has loaded,
            // and changes that arrive while no unit is selected.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded || this.UniteFacade.CurrentUnit == null)
                return; // ignore if changed by me

            var notification = WorkShiftNotification.Parse(obj);
            var assignmentAreas = await this.UniteFacade.AssignmentAreas.GetAssignmentAreasByOrganizations(this.UniteFacade.CurrentUnit.Id);
            // Single throws unless the current unit has exactly one assignment area.
            var currentAssignmentArea = assignmentAreas.Single();

            if (currentAssignmentArea.Id == notification.AssignmentAreaId)
            {
                try
                {
                    await this.Refresh();
                }
                catch (Exception)
                {
                    // The refresh has already reported the failure; the next notification tries again.
                }
            }
        }
    }

    /// <summary>
    /// Loads and saves work-shift assignments through the facades. The repository uses it for its
    /// fetches and its set call.
    /// </summary>
    public class WorkShiftAssignmentAccessor : IModelAccessor<WorkShiftAssignmentModel>
    {
        private readonly IUniteFacade facade;

        public WorkShiftAssignmentAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        /// <summary>
        /// Device address and user are copied into new objects, while organization, team and work
        /// shift keep the same references. The nested user keeps its own CallId.
        /// </summary>
        public virtual void Copy(WorkShiftAssignmentModel @from, WorkShiftAssignmentModel to)
        {
            to.Id = from.Id;
            to.DeviceAddress = from.DeviceAddress == null ? null : new DeviceAddressModel {Id = from.DeviceAddress.Id, CallId = from.DeviceAddress.CallId, Kind = from.DeviceAddress.Kind, Organization = from.DeviceAddress.Organization == null ? null : from.DeviceAddress.Organization, User = from.DeviceAddress.User == null ? null : new UserModel { Id = from.DeviceAddress.User.Id, CallId = from.DeviceAddress.User.CallId, IsHidden = from.DeviceAddress.User.IsHidden } };
            to.User = from.User == null ? null : new UserModel { Id = from.User.Id, IsHidden = from.User.IsHidden, CallId = from.User.CallId };
            to.OwnerId = from.OwnerId;
            to.Team = from.Team == null ? null : from.Team;
            to.Timestamp = from.Timestamp;
            to.WorkShift = from.WorkShift;
            to.WorkShiftId = from.WorkShiftId;
            to.RtlsBadgeId = from.RtlsBadgeId;
        }

        /// <summary>
        /// Reports progress once per shift, as the shift position and the shift count. For three
        /// shifts the reports are 1/3, 2/3 and 3/3. With no shifts, it raises no events and returns
        /// an empty result.
        /// </summary>
        public virtual async Task<FetchDataResult<WorkShiftAssignmentModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            await this.facade.WaitUntilLoaded(nameof(WorkShiftAssignmentAccessor));

            // When no unit is selected, the area id is 0, and the shift lookup is filtered by that
            // value.
            var currentAreaId = this.facade?.CurrentUnit == null ? 0 : (await this.facade.AssignmentAreas.GetAssignmentAreasByOrganizations(this.facade.CurrentUnit.Id)).Single().Id;
            var shifts = await this.facade.WorkShifts.GetWorkShiftsByAssignmentArea(currentAreaId);

            var items = new List<WorkShiftAssignmentModel>();

            for (var i = 0; i < shifts.Count; i++)
            {
                var s = shifts[i];
                this.facade.InvokeDataAccessUpdated(this.facade, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Loading work shift assignments (shift: {i + 1})"));

                // The shifts are fetched one after another, each awaited before the next one
                // starts.
                var assignments = await WorkShiftFacade.Instance.GetWorkShiftAssignmentsByWorkShift(s.Id);
                items.AddRange(assignments);

                this.facade.InvokeDataAccessUpdated(this.facade, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"Finished loading work shift assignments (shift: {i + 1})"));
                progressHandler?.Invoke(new DataAccessProgressEventArgs(nameof(FetchAll), 1, i + 1, shifts.Count));
            }

            return new FetchDataResult<WorkShiftAssignmentModel>(items);
        }

        public object GetId(WorkShiftAssignmentModel item)
        {
            // Returns the int id boxed as an object.
            return item.Id;
        }

        public virtual async Task<SetWorkShiftAssignmentsResultModel> SetAssignments(WorkShiftModel workShift, IEnumerable<WorkShiftAssignmentModel> assignments)
        {
            return await WorkShiftFacade.Instance.SetWorkShiftAssignments(workShift, assignments);
        }
    }
}
