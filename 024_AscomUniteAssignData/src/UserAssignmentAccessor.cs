/*
 * Loads lite user assignments for the current unit. It first waits for the facade to finish
 * loading, then resolves the unit's assignment area and lists that area's work shifts. It then
 * fetches assignments one shift at a time and removes duplicates from each shift's list by a
 * composite key. Status events and progress count shifts, not assignments. SetAssignments forwards
 * a save to UserAssignmentFacade and returns its result, which includes the new assignments
 * version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.UtilityLibrary.Comparers;

namespace Ascom.Unite.Assign.Data
{
    public class UserAssignmentAccessor : IModelAccessor<UserAssignmentLiteModel>
    {
        private readonly IUniteFacade facade;

        public UserAssignmentAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(UserAssignmentLiteModel from, UserAssignmentLiteModel to)
        {
            AutoMapper.Mapper.Map<UserAssignmentLiteModel, UserAssignmentLiteModel>(from, to);
        }

        public virtual async Task<FetchDataResult<UserAssignmentLiteModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            await this.facade.WaitUntilLoaded($"{nameof(UserAssignmentAccessor)}");
            
            // Single() throws unless the unit maps to exactly one assignment area. With no current
            // unit, area id 0 is used.
            var areaId = this.facade.CurrentUnit != null
                ? (await this.facade.AssignmentAreas.GetAssignmentAreasByOrganizations(new[] { this.facade.CurrentUnit.Id })).Single().Id
                : 0;

            var availableWorkShifts = await this.facade.WorkShifts.GetWorkShiftsByAssignmentArea(areaId);
            
            var assignments = new List<UserAssignmentLiteModel>();

            for (int i = 0; i < availableWorkShifts.Count; i++)
            {
                var shift = availableWorkShifts[i];

                this.facade.InvokeDataAccessUpdated(
                    this.facade, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Loading user assignments (shift: {i + 1})"));

                var result = await UserAssignmentFacade.Instance.GetUserAssignmentsLiteByWorkShift(shift.Id);
                
                // Distinct compares the eight-field key from GetId, so entries equal on every
                // field collapse to one. This happens only within one shift's list.
                var shiftAssignments = result
                    .Assignments
                    .Distinct(Equality.WithId<UserAssignmentLiteModel, object>(this.GetId))
                    .ToList();

                assignments.AddRange(shiftAssignments);

                this.facade.InvokeDataAccessUpdated(
                    this.facade, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"Finished loading user assignments (shift: {i + 1} = {shiftAssignments.Count} assignments)"));

                // Progress counts shifts. With 3 shifts the handler sees 1, 2 and 3 out of 3, each
                // with a batch of 1.
                progressHandler?.Invoke(
                  new DataAccessProgressEventArgs(
                    task: "FetchAll",
                    lastBatch: 1,
                    sofar: i + 1,
                    total: availableWorkShifts.Count));
            }

            return new FetchDataResult<UserAssignmentLiteModel>(assignments);
        }

        /// <summary>
        /// Builds a key from eight fields. Two assignments count as the same only if all eight
        /// match, and the Distinct in FetchAll relies on this.
        /// </summary>
        public object GetId(UserAssignmentLiteModel item)
        {
            return new UserAssignmentKey(
                item.WorkShiftId,
                item.LocationId,
                item.EventId,
                item.UserId,
                item.DeviceAddressId,
                item.TeamId,
                item.Level,
                item.AssignmentRoleId);
        }

        public virtual async Task<SetUserAssignmentsResultModel> SetAssignments(WorkShiftModel workShift, IEnumerable<UserAssignmentLiteModel> assignments, IEnumerable<int> locationIds)
        {
            return await UserAssignmentFacade.Instance.SetUserAssignments(workShift, assignments, locationIds);
        }
    }
}
