/*
 * Two integers, a limitation time and a limitation behavior, nested in IntegrationInfoDataContract
 * under the wire name limitation.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class IntegrationLimitationDataContract
    {
        [DataMember(Name = "limitationTime")]
        public int LimitationTime { get; set; }

        [DataMember(Name = "limitationBehavior")]
        public int LimitationBehavior { get; set; }
    }
}
