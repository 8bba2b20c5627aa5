/*
 * Fault with an optional OrganizationId; null is sent as nil, not as zero.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class UserAlreadyHasBadgeServiceFault : ServiceFault
    {
        [DataMember]
        public int? OrganizationId { get; set; }
    }
}
