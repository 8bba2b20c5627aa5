/*
 * Query result carrying the list of supervised device contracts, with status from the base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class SupervisedDevicesQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<SupervisedDeviceContract> SupervisedDevices { get; set; }
    }
}
