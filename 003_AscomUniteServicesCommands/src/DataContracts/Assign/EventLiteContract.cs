/*
 * A lightweight event record with id, name, description, assignable levels and kind, all of them
 * serialized.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts.Assign
{
    [DataContract]
    public class EventLiteContract
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public int AssignableLevels { get; set; }
        /// <summary>
        /// Virtual, so a subclass may override how Kind is read.
        /// </summary>
        [DataMember] public virtual EventKindContract Kind { get; set; }
    }
}
