/*
 * Describes a competence title with its name, abbreviation, optional level, in-use flag and its
 * site and server endpoint.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class CompetenceTitleContract : IDataContract
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public byte[] Timestamp { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Abbreviation { get; set; }
        [DataMember]
        public int? Level { get; set; }

        [DataMember]
        public bool IsInUse { get; set; }
      
        [DataMember]
        public SiteDataContract Site { get; set; }
        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }

        public override string ToString()
        {
            // A missing name prints as the text "null", so Id 5 with no name gives "5, null".
            return string.Format("{0}, {1}", Id, Name ?? "null");
        }
    }
}
