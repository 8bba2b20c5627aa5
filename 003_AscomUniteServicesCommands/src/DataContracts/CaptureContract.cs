/*
 * Holds an immutable capture record linking a capturing device to a captured device for an
 * integration, source and USP id. It also has an optional deactivation time.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class CaptureContract
    {
        // Meant to be used by clients no idea what it's for.
        public CaptureContract(uint uspId, int integrationId, DateTime? deactivatedTime, Guid sourceId, string capturingDeviceId, string captureDeviceId)
        {
            // The constructor sets every property except Id, so Id stays 0 on instances built in
            // code.
            UspId = uspId;
            IntegrationId = integrationId;
            DeactivatedTime = deactivatedTime;
            SourceId = sourceId;
            CapturingDeviceId = capturingDeviceId;
            // The captureDeviceId parameter is stored in CapturedDeviceId.
            CapturedDeviceId = captureDeviceId;
        }
     
        [DataMember]
        public int Id { get; private set; }
        [DataMember]
        public uint UspId { get; private set; }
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

        public CaptureContract Clone()
        {
            // The copy goes through the constructor, so it gets every value but Id, which is 0 on
            // the clone.
            return new CaptureContract(UspId, IntegrationId, DeactivatedTime, SourceId, CapturingDeviceId, CapturedDeviceId);
        }
    }
}
