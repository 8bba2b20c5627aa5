/*
 * Reads and writes work shifts and their assignments through Entity Framework, each method opening
 * its own Context on connectionString and disposing it before returning. Reads run the query with
 * ToList and then map the entities to data contracts through the converter classes while the
 * context is still open. Both update methods compare the stored Timestamp with the caller's copy
 * and throw UpdateConflictException on a mismatch before changing anything. Deletion clears a
 * shift's assignments before the shift itself, and activation turns off the other active shifts
 * that share its area, kind and base flag.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using DeviceTypeWithCategory = Ascom.Unite.Services.Data.Models.DeviceTypeWithCategory;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// The Shift Repository.
    /// </summary>
    public partial class WorkShiftRepository : Repository
    {
        /// <summary>
        /// Returns one page of all work shifts. The returned Index is where the next page starts:
        /// index 200 with 37 rows returned gives Index 237. TotalCount counts every shift, not just
        /// the page.
        /// </summary>
        public virtual WorkShiftResultDataContract GetWorkShifts(int index, int batchCount = 100)
        {
            using (var context = new Context(connectionString))
            {
                // A request larger than BatchLimit is cut down to BatchLimit, and the reduced
                // value is what goes back in BatchCount.
                batchCount = Math.Min(batchCount, BatchLimit);
                // Ordering by Id keeps paging stable so pages neither overlap nor skip rows, and
                // LINQ to Entities requires an OrderBy before Skip.
                var wsQuery = context.WorkShifts.OrderBy(ws => ws.Id);
                // ToList runs the page query in the database; conversion then happens in memory on
                // the loaded entities.
                var result = wsQuery.Skip(index).Take(batchCount).ToList().Select(ws =>
                {
                    return WorkShiftConverter.Convert(ws);
                }).ToList();

                return new WorkShiftResultDataContract
                {
                    Result = result,
                    BatchCount = batchCount,
                    Index = index + result.Count,
                    TotalCount = wsQuery.Count()
                };
            }
        }

        /// <summary>
        /// Both the shift and the team must match; no match gives an empty list.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentDataContract> GetTeamAssignments(int teamId, int workShiftId)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments.Where(assignment => assignment.WorkShift.Id == workShiftId && assignment.Team.Id == teamId).ToList()
                    .Select(item => WorkShiftAssignmentConverter.Convert(item)).ToList();
            }
        }

        public virtual WorkShiftDataContract AddWorkShift(WorkShiftDataContract workShift)
        {
            using (Context context = new Context(connectionString))
            {
                WorkShift entity = new WorkShift();
                // Populate copies the contract's fields first; kind and base flag are then set
                // explicitly on the entity.
                WorkShiftConverter.Populate(entity, workShift);
                entity.WorkShiftKind = (WorkShiftKindEnum)workShift.WorkShiftKind;
                entity.IsBase = workShift.IsBase;
                // Single throws if no area with that Id exists. Loading the area from this context
                // makes the new shift reference the existing row.
                var assignmentArea = context.AssignmentAreas.Single(area => area.Id == workShift.AssignmentArea.Id);
                entity.AssignmentArea = assignmentArea;
                context.WorkShifts.Add(entity);
                // Saving first gives the entity its database-generated values before it is
                // converted and returned.
                context.SaveChanges();
                return GetCurrentWorkShiftLengthAndConvert(context, entity);
            }
        }

        public virtual WorkShiftDataContract UpdateWorkShift(WorkShiftDataContract workShift)
        {
            using (Context context = new Context(connectionString))
            {
                // Single throws if no shift has this Id.
                WorkShift entity = context.WorkShifts.Single(item => item.Id == workShift.Id);

                // Timestamps are compared byte by byte; a difference means the row was written
                // after the caller read it, so the update is refused with nothing changed.
                if (!entity.Timestamp.SequenceEqual(workShift.Timestamp))
                {
                    throw new UpdateConflictException(typeof(WorkShift), workShift.Id, workShift.Timestamp, entity.Timestamp);
                }

                WorkShiftConverter.Populate(entity, workShift);

                context.SaveChanges();
                return GetCurrentWorkShiftLengthAndConvert(context, entity);
            }
        }

        /// <summary>
        /// Same flow as UpdateWorkShift, using the Populate overload for the lite contract.
        /// </summary>
        public virtual WorkShiftDataContract UpdateWorkShiftLite(WorkShiftLiteDataContract workShift)
        {
            using (Context context = new Context(connectionString))
            {
                WorkShift entity = context.WorkShifts.Single(item => item.Id == workShift.Id);

                if (!entity.Timestamp.SequenceEqual(workShift.Timestamp))
                {
                    throw new UpdateConflictException(typeof(WorkShift), workShift.Id, workShift.Timestamp, entity.Timestamp);
                }

                WorkShiftConverter.Populate(entity, workShift);

                context.SaveChanges();
                return GetCurrentWorkShiftLengthAndConvert(context, entity);
            }
        }

        public virtual void DeleteWorkShift(int id)
        {
            using (Context context = new Context(connectionString))
            {
                // Assignments are removed through the same context before the shift is marked
                // deleted.
                DeleteWorkShiftAssignmentsByWorkShiftId(context, id);

                WorkShift workShift = context.WorkShifts.Single(shift => shift.Id == id);
                // Setting the state to Deleted removes the row on SaveChanges.
                context.Entry(workShift).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Set given work shift to active and set all other shifts in same area and kind to not active
        /// </summary>
        public virtual void ActivateWorkShift(int id)
        {
            using (Context context = new Context(connectionString))
            {
                WorkShift shift = context.WorkShifts.Single(item => item.Id == id);

                // Only peers are affected: same area, same kind, same IsBase, currently active and
                // not the shift itself. Example: activating shift 7 deactivates active shift 5 in
                // the same area and kind, but leaves active shift 9 alone if its IsBase differs.
                // Each peer also has IsChanged cleared and UnavailableIntegrationIds reset to
                // null.
                foreach (var shiftWork in context.WorkShifts.Where(item => item.AssignmentArea.Id == shift.AssignmentArea.Id && item.IsActive && item.Id != id && item.WorkShiftKind == shift.WorkShiftKind && item.IsBase == shift.IsBase))
                {
                    shiftWork.IsActive = false;
                    shiftWork.IsChanged = false;
                    shiftWork.UnavailableIntegrationIds = null;
                }

                // The same Id is queried again; the context hands back the instance it already
                // tracks.
                WorkShift entity = context.WorkShifts.Single(item => item.Id == id);
                entity.IsActive = true;
                entity.IsChanged = false;
                entity.UnavailableIntegrationIds = null;
                // One SaveChanges writes the deactivations and the activation together.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Single throws if no assignment has this Id.
        /// </summary>
        public virtual WorkShiftAssignmentDataContract GetWorkShiftAssignment(int id)
        {
            using (Context context = new Context(connectionString))
            {
                return
                    WorkShiftAssignmentConverter.Convert(
                        context.WorkShiftAssignments.Single(
                            workShiftAssignment => workShiftAssignment.Id == id));
            }
        }

        /// <summary>
        /// Filters through the assigned user's site.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentDataContract> GetWorkShiftAssignmentsBySite(int siteId)
        {
            using (Context context = new Context(connectionString))
            {
                return context.WorkShiftAssignments.Where(workShiftAssignment => workShiftAssignment.User.Site.Id == siteId).ToList()
                    .Select(item => WorkShiftAssignmentConverter.Convert(item)).ToList();
            }
        }

        /// <summary>
        /// ids.Contains becomes an IN list in SQL; an empty ids gives an empty result. The Include
        /// calls load the listed navigations in the same query as the assignments.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentDataContract> GetWorkShiftAssignments(IEnumerable<int> ids)
        {
            using (Context context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Include(wsa => wsa.WorkShift) // For null check
                    .Include(wsa => wsa.User) // For null check
                    .Include(wsa => wsa.DeviceAddress) // For null check
                    .Include(wsa => wsa.Team) // For null check
                    .Include(wsa => wsa.RtlsBadge) // For null check
                    .Where(workShiftAssignment => ids.Contains(workShiftAssignment.Id)).ToList()
                    .Select(item => WorkShiftAssignmentConverter.Convert(item)).ToList();
            }
        }

        /// <summary>
        /// Loads deeper graphs than the other readers: the user's availability, organizations and
        /// device addresses with their device types, plus the same data for the device address's
        /// user and current user.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentDataContract> GetWorkShiftAssignmentsByWorkShift(int workShiftId)
        {
            using (Context context = new Context(connectionString))
            {
                return
                    context.WorkShiftAssignments
                        .Include(wsa => wsa.WorkShift) // For null check
                        .Include(wsa => wsa.User.AvailabilityInfo) // For null check
                        .Include(wsa => wsa.User.Organizations) // For null check
                        .Include(wsa => wsa.User.DeviceAddresses.Select(da => da.DeviceTypeWithCategory)) // For null check
                        .Include(wsa => wsa.User.SharedDeviceAddresses.Select(da => da.DeviceTypeWithCategory)) // For null check
                        .Include(wsa => wsa.DeviceAddress.User.AvailabilityInfo) // For null check
                        .Include(wsa => wsa.DeviceAddress.User.Organizations) // For null check
                        .Include(wsa => wsa.DeviceAddress.CurrentUser.AvailabilityInfo) // For null check
                        .Include(wsa => wsa.DeviceAddress.CurrentUser.Organizations) // For null check
                        .Include(wsa => wsa.Team) // For null check
                        .Include(wsa => wsa.RtlsBadge) // For null check
                        .Where(
                            workShiftAssignment => workShiftAssignment.WorkShift.Id == workShiftId)
                        .ToList()
                        .Select(item => WorkShiftAssignmentConverter.Convert(item))
                        .ToList();
            }
        }

        /// <summary>
        /// Uses the lite conversion, so TeamRoleCombinations is loaded here instead of Team and
        /// RtlsBadge.
        /// </summary>
        public virtual WorkShiftAssignmentLiteDataContract GetWorkShiftAssignmentLite(int id)
        {
            using (Context context = new Context(connectionString))
            {
                return
                    WorkShiftAssignmentConverter.ConvertToLite(
                        context.WorkShiftAssignments
                            .Include(wsa => wsa.WorkShift) // For null check
                            .Include(wsa => wsa.User) // For null check
                            .Include(wsa => wsa.DeviceAddress) // For null check
                            .Include(wsa => wsa.TeamRoleCombinations) // For null check
                            .Single(
                                workShiftAssignment => workShiftAssignment.Id == id));
            }
        }

        /// <summary>
        /// Lite counterpart of GetWorkShiftAssignmentsBySite, loading the device address's user
        /// along with each assignment.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentLiteDataContract> GetWorkShiftAssignmentsLiteBySite(int siteId)
        {
            using (Context context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Include(wsa => wsa.WorkShift) // For null check
                    .Include(wsa => wsa.User) // For null check
                    .Include(wsa => wsa.User) // For null check
                    .Include(wsa => wsa.DeviceAddress.User) // For null check
                    .Include(wsa => wsa.TeamRoleCombinations) // For null check
                    .Where(workShiftAssignment => workShiftAssignment.User.Site.Id == siteId)
                    .ToList()
                    .Select(item => WorkShiftAssignmentConverter.ConvertToLite(item))
                    .ToList();
            }
        }
    }
}
