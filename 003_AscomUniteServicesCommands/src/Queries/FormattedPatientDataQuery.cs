/*
 * A non-paginated query whose serialized fields identify a user, patient, location, badge and
 * service; the integer ids default to 0 when unset.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class FormattedPatientDataQuery : Query
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string PatientId { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public string BadgeId { get; set; }

        [DataMember]
        public string Service { get; set; }
    }
}
