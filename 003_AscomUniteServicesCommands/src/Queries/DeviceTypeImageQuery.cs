/*
 * Adds one serialized flag to the device type query, requesting images with the results.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DeviceTypeImageQuery : DeviceTypeQuery
    {
        [DataMember]
        public bool IncludeImage { get; set; }
    }
}
