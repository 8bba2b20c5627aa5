/*
 * Badge record with a string badge id, a numeric badge type and the user, organization and site it
 * belongs to.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RtlsBadgeDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string BadgeId { get; set; }

        /// <summary>
        /// A bare int, with no enum in this contract to name its values.
        /// </summary>
        [DataMember]
        public int BadgeType { get; set; }

        [DataMember]
        public UserDataContract User { get; set; }

        [DataMember]
        public OrganizationDataContract Organization { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }
    }
}
