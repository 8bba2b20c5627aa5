/*
 * Describes assignments per location for one work shift as a tree: each node holds its own
 * assignments and child nodes of the same type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class UnitAssignmentReportDataContract
    {
        [DataMember]
        public WorkShiftDataContract WorkShift { get; set; }

        [DataMember]
        public string LocationName { get; set; }

        [DataMember]
        public LocationKindDataContract LocationKind { get; set; }

        [DataMember]
        public IEnumerable<AssignmentDataContract> Assignments { get; set; }

        [DataMember]
        public IEnumerable<UnitAssignmentReportDataContract> Children { get; set; }

        /// <summary>
        /// Counts only direct children, not the whole subtree, and prints null for a missing name
        /// or collection; for example name Ward, three assignments and null children gives "Ward:
        /// &lt;kind&gt;, Assignments: 3, Children: null".
        /// </summary>
        public override string ToString()
        {
            return
                $"{LocationName ?? "null"}: {LocationKind}, Assignments: {Assignments?.Count().ToString() ?? "null"}, Children: {Children?.Count().ToString() ?? "null"}";
        }
    }
}
