/*
 * Reads work shift rows through a database context and turns them into full or lite data
 * contracts, looked up by id, assignment area, site, date range or shift kind. Each public query
 * opens its own Context from the stored connection string and disposes it before returning. Rows
 * are materialized with ToList before conversion, so the database query runs while the context is
 * still open. Full contracts are passed through SetWorkshiftsLengths, while the lite and
 * "WithOutLength" paths skip it. Lookups by id or by assignment area throw ArgumentException when
 * the row is missing, while the base and active lookups return null when nothing matches.
 */
namespace Ascom.Unite.Services.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Configuration;
    using System.Linq;

    using Ascom.Unite.Services.Data.Converters;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Ascom.Unite.UtilityLibrary.Functional;

    public partial class WorkShiftRepository : Repository
    {
        private const int BatchLimit = 1000;

        private static bool allowDeviceLessAssignments;

        /// <summary>
        /// Takes the connection string from the configuration entry named "Context" and passes it
        /// to the string constructor.
        /// </summary>
        public WorkShiftRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public WorkShiftRepository (string connectionString) : base(connectionString)
        {
        }

        public virtual WorkShiftDataContract GetWorkShift(int id)
        {
            using (var context = new Context(connectionString))
            {
                // Find only checks that the row exists and reads its area and kind; the returned
                // contract is built by the following call.
                var dbWorkShift = context.WorkShifts.Find(id);
                if (dbWorkShift == null)
                {
                    throw new ArgumentException($"Work shift with id {id} was not found");
                }

                // Reloads every shift of the same area and kind, in its own context, so this shift
                // goes through SetWorkshiftsLengths together with its neighbours; First then picks
                // the one whose id matches.
                return this.GetWorkShiftsByWorkShiftKinds(dbWorkShift.AssignmentArea.Id, Seq.One((WorkShiftKindDataContract)dbWorkShift.WorkShiftKind))
                    .ToList()
                    .First(ws => ws.Id == id);
            }
        }

        public virtual WorkShiftLiteDataContract GetWorkShiftLite(int id)
        {
            using (var context = new Context(connectionString))
            {
                var dbWorkShift = context.WorkShifts.Find(id);
                if (dbWorkShift == null)
                {
                    throw new ArgumentException($"Work shift with id {id} was not found");
                }

                // Returns the lite contract straight from the converter, with no
                // SetWorkshiftsLengths pass.
                return WorkShiftConverter.ConvertLite(dbWorkShift);
            }
        }

        public virtual WorkShiftDataContract GetWorkShiftWithOutLength(int id)
        {
            using (var context = new Context(connectionString))
            {
                var dbWorkShift = context.WorkShifts.Find(id);
                if (dbWorkShift == null)
                {
                    throw new ArgumentException($"Work shift with id {id} was not found");
                }

                // Unlike GetWorkShift, the converted contract is returned without going through
                // SetWorkshiftsLengths.
                return WorkShiftConverter.Convert(dbWorkShift);
            }
        }

        public virtual IEnumerable<WorkShiftDataContract> GetWorkShiftsByDate(int assignmentAreaId, DateTime startDate, DateTime endDate)
        {
            using (var context = new Context(connectionString))
            {
                // The date range is half-open and only Dynamic shifts qualify: with startDate at
                // midnight and endDate at the next midnight, a shift starting at 23:00 is included
                // but one starting at the next midnight is not.
                var result = context.WorkShifts
                    .Where(shift => shift.AssignmentArea.Id == assignmentAreaId && shift.Start >= startDate && shift.Start < endDate && shift.WorkShiftKind == WorkShiftKindEnum.Dynamic)
                    .OrderBy(shift => shift.Start).ToList().Select(o => WorkShiftConverter.Convert(o)).ToList();
                return this.SetWorkshiftsLengths(result);
            }
        }

        public int GetWorkShiftIdFromWorkShiftTemplateItemIdAndDate(int workShiftTemplateItemId, DateTime date)
        {
            using (var context = new Context(connectionString))
            {
                // First throws InvalidOperationException when the template item does not exist,
                // and the same holds at the return when no matching shift exists.
                var workShiftTemplateItem = context.WorkShiftTemplateItems.First(item => item.Id == workShiftTemplateItemId);
                // The template item's Start is added to the given date, so a date at midnight plus
                // a Start of 07:00 gives 07:00 on that date.
                var ShiftStart = date + workShiftTemplateItem.Start;
                var assignmentAreaId = workShiftTemplateItem.AssignmentArea.Id;
                // Matches a Dynamic shift in the item's area whose Start equals the computed time
                // exactly.
                return context.WorkShifts.First(item => item.AssignmentArea.Id == assignmentAreaId && item.WorkShiftKind == WorkShiftKindEnum.Dynamic && item.Start == ShiftStart).Id;
            }
        }

        public virtual IEnumerable<WorkShiftDataContract> GetWorkShiftsBySite(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // An area counts for the site only through its first organization; areas without
                // any organization are excluded by the Any check.
                var listShiftsDataContracts = context.WorkShifts
                    .Where(shift => shift.AssignmentArea.Organizations.Any() &&
                             shift.AssignmentArea.Organizations.FirstOrDefault().Site.Id == siteId && shift.WorkShiftKind == WorkShiftKindEnum.Dynamic)
                    .OrderBy(shift => shift.Start).ToList().Select(o => WorkShiftConverter.Convert(o)).ToList();

                // Shifts are grouped by assignment area so that each call receives one area's
                // shifts. The return value is ignored and listShiftsDataContracts is returned, so
                // only changes made to the contract objects themselves reach the caller.
                foreach (var groupedShiftsByAssignmentAreaIdList in listShiftsDataContracts.GroupBy(ws => ws.AssignmentArea.Id).ToList())
                {
                    this.SetWorkshiftsLengths(groupedShiftsByAssignmentAreaIdList.ToList());
                }

                return listShiftsDataContracts;
            }
        }

        public virtual IEnumerable<WorkShiftDataContract> GenerateAndGetWorkShiftsByDate(int assignmentAreaId, DateTime startDate, DateTime endDate, bool withCleaning)
        {
            using (var context = new Context(connectionString))
            {
                // The shared context is passed in, so generation and conversion happen before it
                // is disposed.
                var dataContracts = GenerateWorkShiftsByDate(assignmentAreaId, startDate, endDate, withCleaning, context).Select(o => WorkShiftConverter.Convert(o)).ToList();

                return this.SetWorkshiftsLengths(dataContracts);
            }
        }

        public virtual IEnumerable<WorkShiftLiteDataContract> GenerateAndGetWorkShiftsLiteByDate(int assignmentAreaId, DateTime startDate, DateTime endDate, bool withCleaning)
        {
            using (var context = new Context(connectionString))
            {
                // The lite path converts the generated rows without a SetWorkshiftsLengths pass.
                return GenerateWorkShiftsByDate(assignmentAreaId, startDate, endDate, withCleaning, context)
                    .Select(o => WorkShiftConverter.ConvertLite(o)).ToList();
            }
        }

        /// <summary>
        /// If no shifts are found returns empty list
        /// </summary>
        public IEnumerable<WorkShiftDataContract> GetWorkShiftsByWorkShiftKinds(int assignmentAreaId, IEnumerable<WorkShiftKindDataContract> workShiftKinds)
        {
            using (var context = new Context(connectionString))
            {
                // Kinds are compared as integers against the stored enum, and an empty kind list
                // yields no shifts.
                var workShiftKindInts = workShiftKinds.Select(wsk => (int)wsk);

                var listShiftsDataContracts = context.WorkShifts
                    .Where(shift => shift.AssignmentArea.Id == assignmentAreaId && workShiftKindInts.Contains((int)shift.WorkShiftKind))
                    .OrderBy(shift => shift.Start).ThenBy(shift => shift.Name)
                    .ToList()
                    .Select(o => WorkShiftConverter.Convert(o))
                    .ToList();

                // Dynamic and Basic shifts are sent to SetWorkshiftsLengths separately and joined
                // with Dynamic first. Any other requested kind is loaded but dropped from the
                // result.
                var regularShifts = listShiftsDataContracts.Where(ws => ws.WorkShiftKind == WorkShiftKindDataContract.Dynamic).ToList();
                var basicShifts = listShiftsDataContracts.Where(ws => ws.WorkShiftKind == WorkShiftKindDataContract.Basic).ToList();

                return this.SetWorkshiftsLengths(regularShifts).Concat(this.SetWorkshiftsLengths(basicShifts));
            }
        }

        public virtual WorkShiftDataContract GetBaseWorkShiftByAssignmentArea(int assignmentAreaId)
        {
            using (var context = new Context(connectionString))
            {
                // SingleOrDefault throws if an area has more than one base shift.
                var workShift = context.WorkShifts.SingleOrDefault(shift => shift.AssignmentArea.Id == assignmentAreaId && shift.IsBase);
                return workShift != null ? WorkShiftConverter.Convert(workShift) : null;
            }
        }

        /// <summary>
        /// Returns null if no shifts are found or none is active
        /// </summary>
        public virtual WorkShiftDataContract GetActiveWorkShiftByAssignmentArea(int assignmentAreaId)
        {
            using (var context = new Context(connectionString))
            {
                var dbAssignmentArea = context.AssignmentAreas.Find(assignmentAreaId);
                if (dbAssignmentArea == null)
                {
                    throw new ArgumentException($"The assignment area with id {assignmentAreaId} was not found");
                }

                // Dynamic and RoleV2Dynamic areas look among Dynamic shifts, and every other
                // strategy looks among Basic ones.
                var workShiftKinds = dbAssignmentArea.WorkShiftStrategy.OneOf(WorkShiftStrategyEnum.Dynamic, WorkShiftStrategyEnum.RoleV2Dynamic)
                    ? Seq.One(WorkShiftKindDataContract.Dynamic)
                    : Seq.One(WorkShiftKindDataContract.Basic);

                // Returns the first active non-base shift in Start, then Name, order.
                return this.GetWorkShiftsByWorkShiftKinds(assignmentAreaId, workShiftKinds)
                    .ToList()
                    .FirstOrDefault(ws => ws.IsActive && !ws.IsBase);
            }
        }

        public IEnumerable<WorkShiftLiteDataContract> GetWorkShiftsLiteByWorkShiftKinds(int assignmentAreaId, IEnumerable<WorkShiftKindDataContract> workShiftKinds)
        {
            using (var context = new Context(connectionString))
            {
                var workShiftKindInts = workShiftKinds.Select(wsk => (int)wsk);
                // Uses the same filter and order as GetWorkShiftsByWorkShiftKinds but keeps every
                // requested kind and does no length pass.
                return context.WorkShifts
                    .Where(shift => shift.AssignmentArea.Id == assignmentAreaId && workShiftKindInts.Contains((int)shift.WorkShiftKind))
                    .OrderBy(shift => shift.Start).ThenBy(shift => shift.Name)
                    .ToList()
                    .Select(o => WorkShiftConverter.ConvertLite(o))
                    .ToList();
            }
        }

        public virtual WorkShiftLiteDataContract GetBaseWorkShiftLiteByAssignmentArea(int assignmentAreaId)
        {
            using (var context = new Context(connectionString))
            {
                var workShift = context.WorkShifts.SingleOrDefault(shift => shift.AssignmentArea.Id == assignmentAreaId && shift.IsBase);
                return workShift != null ? WorkShiftConverter.ConvertLite(workShift) : null;
            }
        }

        public virtual WorkShiftLiteDataContract GetActiveCurrentOrFirstWorkShiftLiteByAssignmentArea(int assignmentAreaId)
        {
            using (var context = new Context(connectionString))
            {
                var dbAssignmentArea = context.AssignmentAreas.Find(assignmentAreaId);
                if (dbAssignmentArea == null)
                {
                    throw new ArgumentException($"The assignment area with id {assignmentAreaId} was not found");
                }

                var strategy = dbAssignmentArea.WorkShiftStrategy;

                // Only the Dynamic strategy maps to Dynamic shifts here, so RoleV2Dynamic areas
                // read Basic shifts, unlike GetActiveWorkShiftByAssignmentArea.
                var workShiftKinds = (strategy == WorkShiftStrategyEnum.Dynamic)
                    ? Seq.One(WorkShiftKindDataContract.Dynamic)
                    : Seq.One(WorkShiftKindDataContract.Basic);

                var workShifts = GetWorkShiftsLiteByWorkShiftKinds(assignmentAreaId, workShiftKinds).ToList();

                var regularShift = workShifts.FirstOrDefault(ws => ws.IsActive && !ws.IsBase);

                if (regularShift != null)
                {
                    return regularShift;
                }

                // With no active shift, a Dynamic area falls back to the last shift that started
                // at or before now, using the Start ordering of the list.
                if (strategy == WorkShiftStrategyEnum.Dynamic)
                {
                    var currentTime = DateTime.Now;
                    for (var i = 0; i < workShifts.Count(); i++)
                    {
                        // With starts at 06:00, 14:00 and 22:00 and a local time of 15:00, index 2
                        // is the first later start, so the 14:00 shift is returned. At 05:00 the
                        // first shift is already later and null is returned, and at 23:00 the loop
                        // ends and null is returned.
                        if (workShifts[i].Start > currentTime)
                        {
                            return i > 0 ? workShifts[i - 1] : null;
                        }
                    }

                    return null;
                }

                // A Basic strategy returns null, and any other strategy returns the earliest
                // Basic-kind shift, or null if there is none.
                return !(strategy == WorkShiftStrategyEnum.Basic) && workShifts.Any() ? workShifts[0] : null;
            }
        }

        public virtual IEnumerable<int> GetActiveWorkShiftIdsByWorkShiftIds(int[] workShiftIds, bool includeBase)
        {
            using (var context = new Context(connectionString))
            {
                // Ids that are unknown or inactive are dropped, and base shifts are kept only when
                // includeBase is true.
                return context.WorkShifts.Where(shift => workShiftIds.Contains(shift.Id) && shift.IsActive && (includeBase || !shift.IsBase)).Select(ws => ws.Id).ToList();
            }
        }

        public virtual WorkShiftDataContract GetActiveWorkShiftByAssignmentAreaAndWorkShiftKind(
            int assignmentAreaId, 
            WorkShiftKindEnum workShiftKind, 
            bool isBase)
        {
            // No context is opened here; the enum is cast by its underlying value. SingleOrDefault
            // throws if more than one active shift matches isBase.
            return GetWorkShiftsByWorkShiftKinds(assignmentAreaId, Seq.One((WorkShiftKindDataContract)workShiftKind))
                .ToList()
                .SingleOrDefault(shift => shift.IsActive && shift.IsBase == isBase);
        }
    }
}
