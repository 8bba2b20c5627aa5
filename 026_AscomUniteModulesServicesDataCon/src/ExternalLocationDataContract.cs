/*
 * Carries an integer type, a string external id and a free-form data string under the wire names
 * type, externalId and data.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ExternalLocationDataContract
    {
        [DataMember(Name = "type")]
        public int Type { get; set; }

        [DataMember(Name = "externalId")]
        public string ExternalId { get; set; }

        [DataMember(Name = "data")]
        public string Data { get; set; }
    }
}
