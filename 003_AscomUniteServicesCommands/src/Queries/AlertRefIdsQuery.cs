/*
 * Serializable query holding an optional alert id, a ref id string and a flag restricting the
 * lookup to non-completed ref ids.
 */
namespace Ascom.Unite.Services.Commands.Queries
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AlertRefIdsQuery : Query
    {
        public AlertRefIdsQuery()
        { }

        [DataMember]
        public int? AlertId { get; set; }

        [DataMember]
        public string RefId { get; set; }

        [DataMember]
        public bool OnlyNonCompletedRefIds { get; set; }
    }
}
