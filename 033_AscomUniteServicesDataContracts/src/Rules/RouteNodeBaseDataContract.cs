/*
 * Base route node holding an id, a name and conditions. The KnownType list lets a
 * DataContractSerializer write and read the five listed subclasses wherever this base type is
 * declared.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// A new node subclass must be listed here too, or serializing it through a base-typed member
    /// fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DelayFilterDataContract))]
    [KnownType(typeof(GroupFilterDataContract))]
    [KnownType(typeof(PassFilterDataContract))]
    [KnownType(typeof(StopFilterDataContract))]
    [KnownType(typeof(ImageRequestDataContract))]
    public class RouteNodeBaseDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IEnumerable<RouteNodeConditionDataContract> Conditions { get; set; }
    }
}
