/*
 * Adds assignment data to a location: the related event ids, plus flags for whether it is
 * assignable and whether it is hidden in assignment.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts.Assign
{
    [DataContract]
    public class LocationWithAssignInfoContract : LocationContract
    {
        [DataMember] public IEnumerable<int> EventIds { get; set; }
        [DataMember] public bool IsAssignable { get; set; }
        [DataMember] public bool IsHiddenInAssign { get; set; }
    }
}
