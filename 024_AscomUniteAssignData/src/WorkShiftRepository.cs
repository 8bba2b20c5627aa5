/*
 * Caches work shifts and keeps them current with server notifications for the current unit.
 * Lookups filter the cached list by assignment area. SetActive moves the active flag within an
 * area in the cache only. Once Initialize has subscribed the handlers, activation and
 * template-item notifications reload every shift of an area from WorkShiftFacade, while
 * shift-change notifications refresh just the named shift. Activation notifications also raise
 * WorkShiftActivated after the reload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.Data
{
    using System;

    public class WorkShiftRepository : Repository<WorkShiftModel>
    {
        #region Constructors and Destructors

        public WorkShiftRepository(IUniteFacade facade, IModelAccessor<WorkShiftModel> accessor)
            : base(facade, accessor)
        {
        }

        public WorkShiftRepository(IUniteFacade facade)
            : this(facade, new WorkShiftAccessor(facade))
        {
        }

        #endregion

        public async Task<WorkShiftModel> GetWorkShift(int id)
        {
            return await this.Find(id);
        }
        
        public async Task<IReadOnlyList<WorkShiftModel>> GetWorkShiftsByAssignmentArea(int areaId)
        {
            // Every cached shift must have an AssignmentArea, because its Id is read without a
            // null check.
            return (await this.GetAll()).Where(ws => ws.AssignmentArea.Id == areaId).ToList();
        }

        /// <summary>
        /// Changes only the cached models. For example, if an area has shift 1 active and shift 2
        /// inactive, SetActive(2) clears shift 1 and sets shift 2. An unknown id, or a shift that
        /// is already active, changes nothing.
        /// </summary>
        public async Task SetActive(int workShiftId)
        {
            var workShift = await this.GetWorkShift(workShiftId);
            
            if (workShift != null && !workShift.IsActive)
            {
                var shifts = await this.GetWorkShiftsByAssignmentArea(workShift.AssignmentArea.Id);
                shifts.ForEach(s => s.IsActive = false);
                workShift.IsActive = true;
            }
        }
        
        /// <summary>
        /// Raised after an activation notification for the current unit, once that area's shifts
        /// have been reloaded.
        /// </summary>
        public event EventHandler<WorkShiftNotification> WorkShiftActivated;

        /// <summary>
        /// Keeps repeated Initialize calls from subscribing the handlers more than once.
        /// base.Initialize still runs on every call.
        /// </summary>
        private bool isInitialized;

        public override void Initialize()
        {
            base.Initialize();

            if(this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe("WorkShiftActivated B1DBCF42-B3E1-45BE-A83A-C48F7DAD2BB5", this.OnWorkShiftActivated);
            PublishSubscribeFacade.Instance.Subscribe("ActiveWorkShiftChanged 6BD609C4-4A28-4037-B6CF-0DB7C4626060", this.OnWorkShiftChanged);
            PublishSubscribeFacade.Instance.Subscribe("WorkShiftChanged 6C8E16F5-D84F-4FF6-8B7D-7F48068A1122", this.OnWorkShiftChanged);
            PublishSubscribeFacade.Instance.Subscribe("WorkShiftTemplateItemsAdded A030EAC4-3620-4C8C-8B83-CC55DD7E4674", this.OnAssignmentAreaChanged);
            PublishSubscribeFacade.Instance.Subscribe("WorkShiftTemplateItemsDeleted 568C0778-0170-4F15-A211-FBE5FE945520", this.OnAssignmentAreaChanged);
            PublishSubscribeFacade.Instance.Subscribe("WorkShiftTemplateItemsUpdated 0D9756A5-5B94-4B44-B73F-563122B6C491", this.OnAssignmentAreaChanged);

            isInitialized = true;
        }

        private async void OnWorkShiftActivated(NotificationData obj)
        {
            // Unlike the other handlers, this one does not skip notifications from this session,
            // so this session's own activations also reload the area and raise the event.
            if (!this.IsLoaded || this.UniteFacade.CurrentUnit == null)
                return;

            var notification = WorkShiftNotification.Parse(obj);

            if (notification.OrganizationId == this.UniteFacade.CurrentUnit.Id)
            {
                // Passes false for triggerRefreshed, and the WorkShiftActivated event follows
                // instead.
                await this.LoadAndUpdateShiftsForArea(notification.AssignmentAreaId, false);
                this.WorkShiftActivated?.Invoke(this, notification);
            }
        }

        private async void OnAssignmentAreaChanged(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded || this.UniteFacade.CurrentUnit == null)
                return; // ignore if changed by me

            var assignmentAreas = await this.UniteFacade.AssignmentAreas.GetAssignmentAreasByOrganizations(this.UniteFacade.CurrentUnit.Id);
            // Single requires the current unit to have exactly one assignment area.
            var currentAssignmentArea = assignmentAreas.Single();
            
            var notification = AssignmentAreaNotification.Parse(obj);
            
            if (notification.AssignmentAreaId != currentAssignmentArea.Id)
                return;
            
            // Reloads every shift of the area and passes true for triggerRefreshed.
            await this.LoadAndUpdateShiftsForArea(notification.AssignmentAreaId, true);
        }

        private async void OnWorkShiftChanged(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || !this.IsLoaded || this.UniteFacade.CurrentUnit == null)
                return; // ignore if changed by me

            var notification = WorkShiftNotification.Parse(obj);
            
            if(notification.OrganizationId != this.UniteFacade.CurrentUnit.Id)
                return;

            try
            {
                // Refreshes only the shift named in the notification rather than the whole cache.
                await this.RefreshSomeWithRefreshEvent(notification.WorkShiftId);
            }
            catch (Exception)
            {
                // The refresh has already reported the failure; the next notification tries again.
            }
        }

        /// <summary>
        /// Fetches the area's Read and Read_Write shifts from the server and hands them to the
        /// cache update together with the shifts currently cached for that area. The
        /// triggerRefreshed flag is passed along unchanged.
        /// </summary>
        public async Task LoadAndUpdateShiftsForArea(int assignmentAreaId, bool triggerRefreshed = true)
        {
            var cachedShifts = await this.GetWorkShiftsByAssignmentArea(assignmentAreaId);

            var updatedShifts = await WorkShiftFacade.Instance.GetWorkShiftsByWorkShiftKinds(assignmentAreaId, new[] { WorkShiftKind.Read, WorkShiftKind.Read_Write });
            this.UpdateCacheWithMultipleModels(updatedShifts.ToList(), cachedShifts, triggerRefreshed);
        }
    }
}
