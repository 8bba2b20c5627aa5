/*
 * Carries a URL and a secret string as a serializable contract under the wire names url and
 * secret.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AccessToUniteAmDataContract
    {
        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "secret")]
        public string Secret { get; set; }
    }
}
