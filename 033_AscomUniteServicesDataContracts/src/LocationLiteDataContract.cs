/*
 * Cut-down location that carries only its id and kind.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationLiteDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public LocationKindDataContract Kind { get; set; }
    }
}
