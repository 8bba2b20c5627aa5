/*
 * A node in a unit assignment report tree. Each node holds a location, its assignments and child
 * nodes of the same type, using plain auto-properties with no change notifications.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System.Collections.Generic;
    using System.Linq;

    public class UnitAssignmentReportModel {
        #region Public Properties

        public WorkShiftModel WorkShift { get; set; }
        public string LocationName { get; set; }
        public LocationKindModel LocationKind { get; set; }
        public IEnumerable<AssignmentModel> Assignments { get; set; }
        public IEnumerable<UnitAssignmentReportModel> Children { get; set; }
        #endregion

        /// <summary>
        /// Null-safe summary: null collections and a null work shift print as "null", and Count()
        /// enumerates each sequence to print its size.
        /// </summary>
        public override string ToString() {
            return $"{LocationName ?? "null"}: {LocationKind}, " +
                $"Assignments: {(Assignments != null ? Assignments.Count().ToString() : "null")}, " +
                $"Children: {(Children != null ? Children.Count().ToString() : "null")}, " +
                $"WorkShift: {(WorkShift != null ? WorkShift.ToString() : "null")}";
        }
    }
}
