/*
 * A route with an integer Id and a sequence of nodes declared as the base node type.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class RouteDataContract
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Subclass nodes can be sent through this member because the base type lists them as known
        /// types.
        /// </summary>
        [DataMember]
        public IEnumerable<RouteNodeBaseDataContract> RouteNodes { get; set; }
    }
}
