/*
 * Caches lite user assignments through the Repository base and adds filtered queries, saving and
 * activation. Saving, activating and notification refreshes each hold RefreshLock, so they run one
 * at a time. A save replaces the cached rows of one work shift and stores the server's assignments
 * version on the work-shift model. Activation then sends that version. Initialize subscribes once
 * to two work-shift notifications, so that shift changes made elsewhere for the current unit are
 * reloaded into the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

using Ascom.Unite.Services.DataContracts.Notification;

using Ascom.Unite.Assign.Data.Repositories;

using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Comparers;

namespace Ascom.Unite.Assign.Data
{
    public class UserAssignmentRepository : Repository<UserAssignmentLiteModel>
    {
        private bool isInitialized = false;

        public UserAssignmentRepository(IUniteFacade facade, IModelAccessor<UserAssignmentLiteModel> accessor)
          : base(facade, accessor)
        {
        }

        public UserAssignmentRepository(IUniteFacade facade)
          : base(facade, new UserAssignmentAccessor(facade))
        {
        }

        /// <summary>
        /// workShiftId always filters, and each other parameter filters only when it has a value.
        /// For example, workShiftId 5 with userId 7 returns every row of shift 5 for user 7, at any
        /// location, event, device or level.
        /// </summary>
        public async Task<IReadOnlyList<UserAssignmentLiteModel>> GetUserAssignments(
            int workShiftId,
            int? locationId = null,
            int? eventId = null,
            int? userId = null,
            int? deviceAddressId = null,
            int? level = null)
        {
            var assignments = await this.GetAll();

            return assignments
                .Where(ua =>
                    ua.WorkShiftId == workShiftId)
                .Where(ua =>
                    locationId.HasValue ? ua.LocationId == locationId.Value : true)
                .Where(ua =>
                    eventId.HasValue ? ua.EventId == eventId.Value : true)
                .Where(ua =>
                    userId.HasValue ? ua.UserId == userId.Value : true)
                .Where(ua =>
                    deviceAddressId.HasValue ? ua.DeviceAddressId == deviceAddressId : true)
                .Where(ua =>
                    level.HasValue ? ua.Level == level.Value : true)
                .ToList();
        }

        public async Task<IReadOnlyList<UserAssignmentLiteModel>> GetUserAssignmentsByRole(int roleId)
        {
            var assignments = await this.GetAll();

            return assignments
                .Where(ua =>
                    ua.AssignmentRoleId == roleId)
                .ToList();
        }

        public async Task SetUserAssignments(
            int workShiftId,
            UserAssignmentLiteModel[] assignments,
            int[] locationIds)
        {
            // The list is built once, so the same rows are counted in messages, sent to the server
            // and written to the cache.
            var userAssignments = assignments.NullAsEmpty().ToList();

            // The lock is awaited before the try, so the finally releases it only after it was
            // actually taken.
            await this.RefreshLock.WaitAsync();
            try
            {
                this.UniteFacade.InvokeDataAccessUpdated(
                    this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Start set assignments with (count: {userAssignments.Count})"));

                var workShift = await this.UniteFacade.WorkShifts.GetWorkShift(workShiftId);

                // The cast requires a UserAssignmentAccessor. Any other injected accessor throws
                // InvalidCastException here, which is reported as a failed save and rethrown.
                var result = await ((UserAssignmentAccessor)this.Accessor).SetAssignments(workShift, userAssignments, locationIds);

                // ActivateUserAssignments sends workShift.UserAssignmentsVersion, so activation
                // needs a model carrying the version returned by this save.
                workShift.UserAssignmentsVersion = result.UserAssignmentsVersion;

                // The cache changes only after the server call returns, so a failed save leaves it
                // untouched.
                this.UpdateCache(userAssignments, ua => ua.WorkShiftId == workShiftId);

                this.UniteFacade.InvokeDataAccessUpdated(
                  this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"Finished set assignments with (count: {userAssignments.Count})"));
            }
            catch (Exception ex)
            {
                this.UniteFacade.InvokeDataAccessUpdated(
                    this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, $"Failed set assignments with (count: {userAssignments.Count})", ex));

                // The failure is reported and then rethrown so the caller still sees it. The
                // finally still releases the lock.
                throw;
            }
            finally
            {
                this.RefreshLock.Release();
            }
        }

        public async Task ActivateUserAssignments(WorkShiftModel workShift)
        {
            await this.RefreshLock.WaitAsync();
            try
            {
                this.UniteFacade.InvokeDataAccessUpdated(
                    this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Start activate assignments (work shift: {workShift.Id})"));
                
                // The version sent is whatever the given work-shift model holds, for example the
                // one stored by SetUserAssignments.
                await UserAssignmentFacade.Instance.ActivateAssignments(workShift.Id, workShift.UserAssignmentsVersion);

                this.UniteFacade.InvokeDataAccessUpdated(
                  this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"Finished activate assignments (work shift: {workShift.Id})"));
            }
            catch (Exception ex)
            {
                this.UniteFacade.InvokeDataAccessUpdated(
                    this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, $"Failed activate assignments with (work shift: {workShift.Id})", ex));

                throw;
            }
            finally
            {
                this.RefreshLock.Release();
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            if (this.isInitialized)
            {
                return;
            }

            // Both topics share one handler. The flag keeps these subscriptions from being added
            // again when Initialize is called more than once.
            PublishSubscribeFacade.Instance.Subscribe(
                "ActiveWorkShiftChanged 6BD609C4-4A28-4037-B6CF-0DB7C4626060",
                this.OnRefreshShift);

            PublishSubscribeFacade.Instance.Subscribe(
                "WorkShiftChanged 6C8E16F5-D84F-4FF6-8B7D-7F48068A1122",
                this.OnRefreshShift);

            this.isInitialized = true;
        }

        /// <summary>
        /// Being async void, nothing awaits this handler. Errors inside the try are reported as an
        /// AccessFailed event instead of being thrown.
        /// </summary>
        private async void OnRefreshShift(NotificationData obj)
        {
            // Notifications are ignored when this session sent them, when nothing is loaded yet,
            // or when there is no current unit.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId ||
                this.IsLoaded == false || this.UniteFacade.CurrentUnit == null)
            {
                return;
            }
            
            var notification = WorkShiftNotification.Parse(obj);
            
            // Changes to shifts of other organizations are ignored.
            if (notification.OrganizationId != this.UniteFacade.CurrentUnit.Id)
            {
                return;
            }
            
            await this.RefreshLock.WaitAsync();
            try
            {
                // Only the changed shift is reloaded from the server, not the whole cache.
                var shift = await UserAssignmentFacade.Instance.GetUserAssignmentsLiteByWorkShift(notification.WorkShiftId);

                var assignments = shift.Assignments.ToList();
                
                // This uses the same cache update as a save, applied to the notified shift's rows.
                this.UpdateCache(assignments, ua => ua.WorkShiftId == notification.WorkShiftId);
            }
            catch (Exception ex)
            {
                this.UniteFacade.InvokeDataAccessUpdated(
                    this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, $"Failed refresh assignments (work shift: {notification.WorkShiftId})", ex));
            }
            finally
            {
                this.RefreshLock.Release();
            }
        }
    }
}
