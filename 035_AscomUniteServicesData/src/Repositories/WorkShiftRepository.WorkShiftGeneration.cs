/*
 * Builds the dynamic work shifts of an assignment area from its template items.
 * GenerateWorkShiftsByDate loads the existing dynamic shifts sorted by start, then
 * CreateNonExistingWorkShiftsForTemplates adds template shifts at start times that no shift uses
 * yet, and it inserts them into that shared list in sorted order. Optionally, older inactive
 * shifts are deleted, and everything is then saved. Other helpers compare work shift assignments
 * and drop shifts that have ended, taking each shift's end to be the next shift's start.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using System;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class WorkShiftRepository : Repository
    {
        private static string installedEventViewVersion = string.Empty;

        /// <summary>
        /// Returns the area's dynamic shifts that start before endDate, sorted by Start and
        /// including newly created ones. They start from startDate on, or from any time when
        /// withCleaning is set.
        /// </summary>
        private static List<WorkShift> GenerateWorkShiftsByDate(
               int assignmentAreaId, DateTime startDate, DateTime endDate, bool withCleaning, Context context)
        {
            var templateItems = context.WorkShiftTemplateItems.Where(wsti => wsti.AssignmentArea.Id == assignmentAreaId).ToList();
            // With cleaning, the query reaches back to the earliest shift so that older inactive
            // shifts can be found below.
            var cleanDate = withCleaning ? DateTime.MinValue : startDate;
            var existingWorkShifts = context
            .WorkShifts
            .Where(shift
                => shift.AssignmentArea.Id == assignmentAreaId
                && shift.Start >= cleanDate
                && shift.Start < endDate
                && shift.WorkShiftKind == WorkShiftKindEnum.Dynamic)
            .OrderBy(shift => shift.Start).ToList();
            if (templateItems.Any())
            {
                CreateNonExistingWorkShiftsForTemplates(context, existingWorkShifts, templateItems, assignmentAreaId, startDate, endDate);
            }

            if (withCleaning)
            {
                // The shift just before the first one starting after startDate is still running,
                // so it is kept, and only shifts before it may be deleted. Example: shifts at
                // 06:00, 14:00 and 22:00 with startDate 15:00 give 2 - 2 = 0, so only the 06:00
                // shift may go. If no shift starts after startDate, FindIndex gives -1, which
                // makes -3, so nothing is deleted.
                var index = existingWorkShifts.FindIndex(0, ws => ws.Start > RoundToMinutes(startDate)) - 2;
                // Walking backwards keeps lower indexes valid while RemoveAt moves later items.
                for (; index >= 0; index--)
                {
                    if (!existingWorkShifts[index].IsActive)
                    {
                        context.Entry(existingWorkShifts[index]).State = EntityState.Deleted;
                        existingWorkShifts.RemoveAt(index);
                    }
                }
            }
            context.SaveChanges();
            return existingWorkShifts;
        }

        private static void CreateNonExistingWorkShiftsForTemplates(Context context
         , List<WorkShift> existingWorkShifts, IEnumerable<WorkShiftTemplateItem> templateItems, int assignmentAreaId, DateTime startDate, DateTime endDate)
        {
            var assignmentArea = context.AssignmentAreas.Single(area => area.Id == assignmentAreaId);
            var shiftTemplates = templateItems.OrderBy(item => item.Start).ToList();
            var templateShifts = GenerateShiftsFromTemplates(assignmentArea, startDate, endDate, shiftTemplates).ToList();
            var fromDate = RoundToMinutes(DateTime.Now);
            var startPosition = 0;
            for (int i = 0; i < templateShifts.Count; i++)
            {
                var currentTemplateShift = templateShifts[i];
                // Naive (but efficient because of the sorted lists) search of possible existing shift at the current template shift's time 
                for (; startPosition < existingWorkShifts.Count && existingWorkShifts[startPosition].Start < currentTemplateShift.Start; startPosition++) { }

                var currentExistingShift = startPosition < existingWorkShifts.Count ? existingWorkShifts[startPosition] : null;

                if (currentExistingShift != null && currentTemplateShift.Start == currentExistingShift.Start)
                {
                    // There is already a shift defined at the current start time
                    continue;
                }
                // A template shift that starts in the past is still created while it runs into the
                // present. Example: at 10:00 with templates at 06:00 and 14:00, the 06:00 shift
                // ends at 14:00 and is created.
                if (currentTemplateShift.Start < fromDate)
                {
                    // The shift would be into the past
                    var currentWorkShiftEndTime = currentExistingShift != null ? currentExistingShift.Start : DateTime.MaxValue;
                    // The end is the earlier of the next existing shift and the next template
                    // shift. With neither, the shift never ends.
                    if (i + 1 < templateShifts.Count && templateShifts[i + 1].Start < currentWorkShiftEndTime)
                    {
                        currentWorkShiftEndTime = templateShifts[i + 1].Start;
                    }

                    if (currentWorkShiftEndTime < fromDate)
                    {
                        // Neither does workshift span into the present
                        continue;
                    }
                }
                context.WorkShifts.Add(currentTemplateShift);
                // Inserting at startPosition keeps the list sorted, and the next iteration steps
                // past the new shift.
                if (currentExistingShift != null)
                {
                    existingWorkShifts.Insert(startPosition, currentTemplateShift);
                }
                else
                {
                    existingWorkShifts.Add(currentTemplateShift);
                }
            }
        }

        private static bool CompareWorkShiftAssignmentLiteDataContractAndWorkShiftAssignment(WorkShiftAssignmentLiteDataContract x, WorkShiftAssignment y)
        {
            // A null device address counts as id 0.
            return (x.OwnerId == y.OwnerId) && (x.TeamId == y.Team.Id) && (x.UserId == y.User.Id) && (x.WorkShiftId == y.WorkShift.Id) && (x.DeviceAddressId == (y.DeviceAddress?.Id ?? 0));
        }

        private bool CompareWorkShiftAssignments(WorkShiftAssignmentDataContract x, WorkShiftAssignmentDataContract y)
        {
            // Since && binds tighter than ||, each Id test runs only when both sides are non-null.
            // The result is true when the owners match and team, user, work shift and device
            // address are each null on both sides or share an Id.
            if ((x.OwnerId != y.OwnerId) ||
                ((x.Team == null) != (y.Team == null)) ||
                ((x.Team != null) && (y.Team != null) && ((x.Team.Id != y.Team.Id)) ||
                ((x.User == null) != (y.User == null)) ||
                ((x.User != null) && (y.User != null) && (x.User.Id != y.User.Id)) ||
                ((x.WorkShift == null) != (y.WorkShift == null)) ||
                ((x.WorkShift != null) && (y.WorkShift != null) && (x.WorkShift.Id != y.WorkShift.Id)) ||
                ((x.DeviceAddress == null) != (y.DeviceAddress == null)) ||
                ((x.DeviceAddress != null) && (y.DeviceAddress != null) && (x.DeviceAddress.Id != y.DeviceAddress.Id))))
            {
                return false;
            }
            return true;
        }

        private static List<WorkShift> WhithoutPastShifts(List<WorkShift> shifts, DateTime when)
        {
            List<WorkShift> shiftsFiltered = new List<WorkShift>();
            for (int index = 0, next = index + 1; next < shifts.Count; index++, next++)
            {
                var current = shifts[index];
                var following = shifts[next];

                // A shift is past when its successor starts at or before when. Example: at 10:00,
                // a 22:00 shift followed by 06:00 is dropped unless active.
                bool currentAndFollowingIsInThePast = (current.Start < when && following.Start <= when);
                bool notInPast = !currentAndFollowingIsInThePast;

                bool isActive = current.IsActive; //Always keep active shift , event if it is in the past
                if (notInPast || isActive)
                {
                    shiftsFiltered.Add(current);
                }
            }

            // The last shift has no successor, so it is kept only if it starts after when or is
            // active. An empty list gives an empty result.
            var last = shifts.LastOrDefault();
            if (last != null && (last.Start > when || last.IsActive))
            {
                shiftsFiltered.Add(last);
            }
            return shiftsFiltered;
        }
    }
}
