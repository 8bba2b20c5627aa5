/*
 * Serializable RTLS user with an integer id, first and last name, badge id, external id, title and
 * an integer level.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RtlsUserDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }

        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        [DataMember(Name = "badgeId")]
        public string BadgeId { get; set; }

        [DataMember(Name = "externalId")]
        public string ExternalId { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Level and Id read 0 when their members are absent, so a missing value cannot be told
        /// apart from a sent 0.
        /// </summary>
        [DataMember(Name = "level")]
        public int Level { get; set; }
    }
}
