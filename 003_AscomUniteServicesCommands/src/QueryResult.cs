using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.Commands
{
    /// <summary>
    /// Status and the fault travel with every query result.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class QueryResult
    {
        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public bool IsFaulted { get; set; }

        [DataMember]
        public ServiceFault ServiceFault { get; set; }

        public static IEnumerable<Type> GetKnownTypes()
        {
            // Lists all exported QueryResult subclasses for polymorphic serialization, with the
            // fault subclasses as in CommandResult so a fault carried inside a result deserializes.
            return KnownTypesHelper.GetKnownTypes<ServiceFault>().Union(KnownTypesHelper.GetKnownTypes<QueryResult>());
        }
    }
}
