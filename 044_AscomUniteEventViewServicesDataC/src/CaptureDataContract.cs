/*
 * Serializable capture record that outside code can only read: USP id, integration id,
 * deactivation time, source id, and the capturing and captured device ids, all set once through
 * the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class CaptureDataContract
    {
        /// <summary>
        /// DataContractSerializer does not run constructors, so on deserialization the private
        /// setters are filled from the wire; the argument captureDeviceId lands in
        /// CapturedDeviceId.
        /// </summary>
        public CaptureDataContract(int uspId, int integrationId, DateTime? deactivatedTime, Guid sourceId, string capturingDeviceId, string captureDeviceId)
        {
            USPId = uspId;
            IntegrationId = integrationId;
            DeactivatedTime = deactivatedTime;
            SourceId = sourceId;
            CapturingDeviceId = capturingDeviceId;
            CapturedDeviceId = captureDeviceId;
        }

        [DataMember]
        public int USPId { get; private set; }

        /// <summary>
        /// This value can not be used as a unique identifier. Integration Id overflows at 10 000 000 thus non-unique.
        /// </summary>
        [DataMember]
        public int IntegrationId { get; private set; }

        [DataMember]
        public DateTime? DeactivatedTime { get; private set; }

        [DataMember]
        public Guid SourceId { get; private set; }

        [DataMember]
        public string CapturingDeviceId { get; private set; }

        [DataMember]
        public string CapturedDeviceId { get; private set; }
    }
}
