/*
 * A zone record within an assignment area, with sort order, name, color and a sequence of location
 * ids.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts.Assign
{
    [DataContract]
    public class ZoneContract
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public int SortOrder { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public int AssignmentAreaId { get; set; }
        /// <summary>
        /// Stored as a plain int; nothing here defines its encoding.
        /// </summary>
        [DataMember] public int Color { get; set; }
        /// <summary>
        /// A sequence of ints that is serialized as given.
        /// </summary>
        [DataMember] public IEnumerable<int> ZoneLocations { get; set; }
    }
}
