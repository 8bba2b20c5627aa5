/*
 * Maintains the work shift template items of an assignment area and keeps the work shifts built
 * from them in step. Each public method opens its own Context, loads and changes entities, and
 * stores everything with one SaveChanges call at the end, so an exception thrown earlier leaves
 * nothing written. Adding items creates a linked static shift for static and role-based
 * strategies. Updating or deleting items carries the change to upcoming dynamic shifts that start
 * at the item's stored time of day, and to the static shift linked to the item. The remaining
 * methods answer queries about shifts in an area and set two view-version fields.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

using LinqKit;

using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories {
    public partial class WorkShiftRepository : Repository {
    
        #region AssignmentArea work shifts

        /// <summary>
        /// The Single lookup throws when no work shift has this id, so nothing is cleared for an
        /// unknown shift. DeleteWorkShiftAssignmentsByWorkShiftId is given this same context.
        /// </summary>
        public virtual void ClearWorkShiftAssignments(int workShiftId) {
            using (var context = new Context(connectionString)) {
                var workShift = context.WorkShifts.Single(item => item.Id == workShiftId);
            
                DeleteWorkShiftAssignmentsByWorkShiftId(context, workShiftId);
            
                var assignmentsOnShift = context.UserAssignments.Where(userAssignment => userAssignment.WorkShift.Id == workShiftId);
            
                foreach (var assignment in assignmentsOnShift) {
                    // User assignments on the shift are kept but emptied: the blob becomes a
                    // serialized empty list and the kind becomes NoAssignment.
                    assignment.AssignmentsBlob = ProtobufSerializationHelper.SerializeUserAssignments(Enumerable.Empty<UserAssignmentLiteDataContract>());
                    assignment.AssignmentsBlobKind = AssignmentsBlobKind.NoAssignment;
                }

                context.SaveChanges();
            }
        }

        public virtual IEnumerable<WorkShiftTemplateItemDataContract> GetWorkShiftTemplateItems(int assignmentAreaId) {
            using (var context = new Context(connectionString)) {
                // The first ToList runs the query so that Convert works on loaded entities. The
                // second ToList makes conversion finish before the context is disposed.
                return context.WorkShiftTemplateItems.Where(wsti => wsti.AssignmentArea.Id == assignmentAreaId).ToList().Select(item  => {
                    return WorkShiftTemplateItemConverter.Convert(item);
                }).ToList();
            }
        }

        public virtual IEnumerable<WorkShiftTemplateItemDataContract> GetWorkShiftTemplateItemsBySite(int siteId) {
            using (var context = new Context(connectionString)) {
                // Only the site of the area's first organization is compared. The Any() guard
                // excludes areas that have no organizations.
                return context.WorkShiftTemplateItems.Where(wsti => wsti.AssignmentArea.Organizations.Any() && 
                    wsti.AssignmentArea.Organizations.FirstOrDefault().Site.Id == siteId).ToList().Select(item => {
                    return WorkShiftTemplateItemConverter.Convert(item);
                }).ToList();
            }
        }

        public virtual IEnumerable<WorkShiftTemplateItemDataContract> AddWorkShiftTemplateItems(int assignmentAreaId, IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems) {
            var addedItems = new List<WorkShiftTemplateItem>();
            using (var context = new Context(connectionString)) {
                // Single throws when the area does not exist, before any item is created.
                var assignmentArea = context.AssignmentAreas.Single(area => area.Id == assignmentAreaId);
                // An input that is already a list is used as it is. Any other sequence is copied
                // once.
                foreach (var workShiftTemplateItem in workShiftTemplateItems as IList<WorkShiftTemplateItemDataContract> ?? workShiftTemplateItems.ToList()) {
                    var item = new WorkShiftTemplateItem();
                    WorkShiftTemplateItemConverter.Populate(item, workShiftTemplateItem);
                    item.AssignmentArea = assignmentArea;

                    context.WorkShiftTemplateItems.Add(item);
                    addedItems.Add(item);

                    // Areas using the Static, Role or RoleV2Static strategy get one static shift
                    // per new item, linked to that item.
                    if (assignmentArea.WorkShiftStrategy.OneOf(WorkShiftStrategyEnum.Static, WorkShiftStrategyEnum.Role, WorkShiftStrategyEnum.RoleV2Static)) {
                        context.WorkShifts.Add(new WorkShift {
                            AssignmentArea = assignmentArea,
                            Name = item.Name,
                            Start = new DateTime(1900, 1, 1).Date + item.Start,
                            WorkShiftTemplateItem = item,
                            WorkShiftKind = WorkShiftKindEnum.Static
                        });
                    }
                }
                context.SaveChanges();
                // Conversion runs after SaveChanges, so keys generated by the database are already
                // set on the returned items.
                return addedItems.Select(x => WorkShiftTemplateItemConverter.Convert(x)).ToList();
            }
        }

        public virtual IEnumerable<WorkShiftTemplateItemDataContract> UpdateWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems) {
            var updatedItems = new List<WorkShiftTemplateItem>();
            var templateItems = workShiftTemplateItems as IList<WorkShiftTemplateItemDataContract> ?? workShiftTemplateItems.ToList();
            // An empty input returns an empty list without opening a context.
            if (!templateItems.Any()) {
                return new List<WorkShiftTemplateItemDataContract>();
            }
            var assignmentAreaIdList = templateItems.Select(item => item.AssignmentAreaId).Distinct().ToList();
        
            // The shift lists below are loaded once for a single area, so every item in a batch
            // must share that area.
            if (assignmentAreaIdList.Count > 1) {
                throw new ArgumentException("All work shift template items must come from the same assignment area!");
            }
        
            using (var context = new Context(connectionString)) {
                var assignmentAreaId = assignmentAreaIdList[0];
                var dynamicShifts = context.WorkShifts.Where(shift => shift.AssignmentArea.Id == assignmentAreaId && shift.WorkShiftKind == WorkShiftKindEnum.Dynamic)
                    .OrderBy(shift => shift.Start).ToList();
                // Dynamic shifts are filtered by WhithoutPastShifts against the current local
                // time.
                dynamicShifts = WhithoutPastShifts(dynamicShifts, DateTime.Now);
                var staticShifts = context.WorkShifts.Where(shift => shift.AssignmentArea.Id == assignmentAreaId && shift.WorkShiftKind == WorkShiftKindEnum.Static && shift.WorkShiftTemplateItem != null).ToList();

                foreach (var workShiftTemplateItem in templateItems) {
                    var update = context.WorkShiftTemplateItems.Single(item => item.Id == workShiftTemplateItem.Id);

                    // Optimistic concurrency check. The stored Timestamp bytes must equal the
                    // caller's copy. If not, the exception stops the whole batch, and nothing from
                    // earlier items is saved.
                    if (!update.Timestamp.SequenceEqual(workShiftTemplateItem.Timestamp)) {
                        throw new UpdateConflictException(typeof(WorkShiftTemplateItem), workShiftTemplateItem.Id, workShiftTemplateItem.Timestamp, update.Timestamp);
                    }

                    // Matching uses update.Start, the item's stored old start time. Populate
                    // overwrites it further down, so this step must run before that call or
                    // matching shifts would be missed.
                    foreach (WorkShift item in dynamicShifts.Where(item => item.Start.TimeOfDay == update.Start)) {
                        if (IsValidForWeekDay(workShiftTemplateItem, item.Start)) {
                            // For example, with an old start of 07:00 and a new start of 06:30, a
                            // matching shift moves to 06:30 on the same date and takes the new
                            // name.
                            item.Start = item.Start.Date + workShiftTemplateItem.Start;
                            item.Name = workShiftTemplateItem.Name;
                        }
                        else {
                            // A matching shift that fails the weekday check is deleted, unless it
                            // is the active shift.
                            if (!item.IsActive) {
                                context.Entry(item).State = System.Data.Entity.EntityState.Deleted;
                            }
                        }
                    }

                    // SingleOrDefault throws if more than one static shift is linked to the same
                    // item.
                    var staticShift = staticShifts.SingleOrDefault(shift => shift.WorkShiftTemplateItem.Id == workShiftTemplateItem.Id);
                    if (staticShift != null) {
                        staticShift.Name = workShiftTemplateItem.Name;
                        // Keeps the shift's date part and replaces only its time of day.
                        staticShift.Start = staticShift.Start.Date + workShiftTemplateItem.Start;
                    }

                    WorkShiftTemplateItemConverter.Populate(update, workShiftTemplateItem);
                    updatedItems.Add(update);
                }
                context.SaveChanges();
                return updatedItems.Select(x => WorkShiftTemplateItemConverter.Convert(x)).ToList();
            }
        }

        public virtual void DeleteWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems) {
            var templateItems = workShiftTemplateItems as IList<WorkShiftTemplateItemDataContract> ?? workShiftTemplateItems.ToList();
            // An empty input returns without opening a context.
            if (!templateItems.Any()) {
                return;
            }
            var assignmentAreaIdList = templateItems.Select(item => item.AssignmentAreaId).Distinct().ToList();
        
            if (assignmentAreaIdList.Count > 1) {
                throw new ArgumentException("All work shift template items must come from the same assignment area!");
            }
        
            using (var context = new Context(connectionString)) {
                var assignmentAreaId = assignmentAreaIdList[0];
                // Unlike the update path, this takes every dynamic shift that starts after the
                // current local time.
                var dynamicShifts = context.WorkShifts.Where(shift => shift.AssignmentArea.Id == assignmentAreaId && shift.WorkShiftKind == WorkShiftKindEnum.Dynamic && shift.Start > DateTime.Now).OrderBy(shift => shift.Start).ToList();
                var staticShifts = context.WorkShifts.Where(shift => shift.AssignmentArea.Id == assignmentAreaId && shift.WorkShiftKind == WorkShiftKindEnum.Static && shift.WorkShiftTemplateItem != null).ToList();

                foreach (var workShiftTemplateItem in templateItems) {
                    var delete = context.WorkShiftTemplateItems.Single(item => item.Id == workShiftTemplateItem.Id);
                    // A dynamic shift is deleted only when it is not active, starts at the item's
                    // time of day, and passes IsValidForWeekDay for its date.
                    foreach (WorkShift item in dynamicShifts.Where(item => {
                        if (!item.IsActive) {
                            if (item.Start.TimeOfDay == delete.Start) {
                                return IsValidForWeekDay(delete, item.Start);
                            }
                        }
                        return false;
                    })) {
                        context.Entry(item).State = System.Data.Entity.EntityState.Deleted;
                    }

                    var staticShift = staticShifts.SingleOrDefault(shift => shift.WorkShiftTemplateItem.Id == workShiftTemplateItem.Id);
                    if(staticShift != null) {
                        context.Entry(staticShift).State = System.Data.Entity.EntityState.Deleted;
                        // Removing the shift from the in-memory list keeps later iterations from
                        // finding it again.
                        staticShifts.Remove(staticShift);
                    }
                    // The template item is marked deleted with its shifts, and all of them are
                    // stored by the single SaveChanges.
                    context.Entry(delete).State = System.Data.Entity.EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public virtual bool CheckAssignmentAreaHasWorkShifts(int assignmentAreaId, DateTime checkFrom) {
            using (var context = new Context(connectionString)) {
                var assignmentArea = context.AssignmentAreas.Single(area => area.Id == assignmentAreaId);
                // For the Static strategy, the check looks for dynamic shifts starting at or after
                // checkFrom. For every other strategy it looks for static shifts that are not base
                // shifts, and checkFrom is ignored.
                return assignmentArea.WorkShiftStrategy == WorkShiftStrategyEnum.Static
                    ? context.WorkShifts.Where(ws => ws.AssignmentArea.Id == assignmentAreaId && ws.WorkShiftKind == WorkShiftKindEnum.Dynamic && ws.Start >= checkFrom).Any()
                    : context.WorkShifts.Where(ws => ws.AssignmentArea.Id == assignmentAreaId && ws.WorkShiftKind == WorkShiftKindEnum.Static && !ws.IsBase).Any();
            }
        }

        public virtual int GetPositionRelativeToActiveWorkShift(int workShiftId, int assignmentAreaId) {
            using (var context = new Context(connectionString)) {
                // Throws unless the shift exists, is dynamic and belongs to the given area. The
                // next query throws if more than one dynamic shift in the area is active.
                var workShift = context.WorkShifts.Where(item => item.AssignmentArea.Id == assignmentAreaId && item.WorkShiftKind == WorkShiftKindEnum.Dynamic).Single(item => item.Id == workShiftId);
                var activeWorkShift = context.WorkShifts.Where(item => item.AssignmentArea.Id == assignmentAreaId && item.WorkShiftKind == WorkShiftKindEnum.Dynamic).SingleOrDefault(item => item.IsActive);

                // With no active shift there is no reference point, so the result is 0, the same
                // as for the active shift itself.
                if (activeWorkShift == null) {
                    return 0;
                }

                if (workShift.Id == activeWorkShift.Id) {
                    return 0;
                }

                if (workShift.Start < activeWorkShift.Start) {
                    // The result is -1 minus the number of dynamic shifts strictly between this
                    // shift and the active one. With shifts at 06:00, 14:00 and 22:00 and the
                    // 22:00 shift active, the 06:00 shift gives -2.
                    return -1 - (context.WorkShifts.Where(item => item.AssignmentArea.Id == assignmentAreaId && item.WorkShiftKind == WorkShiftKindEnum.Dynamic).Where(item => workShift.Start < item.Start && item.Start < activeWorkShift.Start).Count());
                }

                // The mirror case for later shifts. In the same example with 06:00 active, the
                // 22:00 shift gives 1 + 1 = 2.
                return 1 + (context.WorkShifts.Where(item => item.AssignmentArea.Id == assignmentAreaId && item.WorkShiftKind == WorkShiftKindEnum.Dynamic).Where(item => activeWorkShift.Start < item.Start && item.Start < workShift.Start).Count());
            }
        }

        public virtual IEnumerable<WorkShiftDataContract> GetPastWorkshifts(int assignmentAreaId, DateTime beforeWhen) {
            using (var context = new Context(connectionString)) {
                var workShifts = context.WorkShifts.Where(ws => ws.AssignmentArea.Id == assignmentAreaId && ws.WorkShiftKind == WorkShiftKindEnum.Dynamic)
                    .OrderBy(ws => ws.Start).ToList();
                // Past shifts are the dynamic shifts of the area that WhithoutPastShifts drops for
                // beforeWhen. They come out in start order.
                return workShifts.Except(WhithoutPastShifts(workShifts, beforeWhen)).ToList().Select(ws => WorkShiftConverter.Convert(ws)).ToList();
            }
        }

        #endregion

        /// <summary>
        /// Sets the fields shared across this partial class: view version 4.6, with device-less
        /// assignments not allowed.
        /// </summary>
        internal void SimulateViewVersion_4_6() {
            installedEventViewVersion = "4.6";
            allowDeviceLessAssignments = false;
        }

        /// <summary>
        /// View version 4.8, with device-less assignments allowed.
        /// </summary>
        internal void SimulateViewVersion_4_8() {
            installedEventViewVersion = "4.8";
            allowDeviceLessAssignments = true;
        }
    }
}
