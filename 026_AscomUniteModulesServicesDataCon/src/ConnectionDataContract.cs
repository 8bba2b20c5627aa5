/*
 * Top-level connection payload that joins the per-area API version lists (wire name APIs) with the
 * url and secret sent as accessToUniteAM.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ConnectionDataContract
    {
        [DataMember(Name = "APIs")]
        public ModuleApiDataContract ModuleApi { get; set; }

        [DataMember(Name = "accessToUniteAM")]
        public AccessToUniteAmDataContract AccessToUniteAm { get; set; }
    }
}
