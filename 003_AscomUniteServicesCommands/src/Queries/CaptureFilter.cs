/*
 * Serializable capture criteria. UspIds holds unsigned values, while the other identifier lists
 * hold int or string values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class CaptureFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<uint> UspIds { get; set; }

        [DataMember]
        public IEnumerable<int> IntegrationIds { get; set; }

        [DataMember]
        public IEnumerable<string> CapturingDeviceIds { get; set; }

        [DataMember]
        public IEnumerable<string> CapturedDeviceIds { get; set; }
    }
}
