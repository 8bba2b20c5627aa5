using System;
using System.Collections.Generic;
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
            // Lists all exported QueryResult subclasses for polymorphic serialization.
            return KnownTypesHelper.GetKnownTypes<QueryResult>();
        }
    }
}
