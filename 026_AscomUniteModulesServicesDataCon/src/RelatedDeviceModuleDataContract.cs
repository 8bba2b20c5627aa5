/*
 * Related device record with an id, a description, its own location id and the ids of the
 * locations it covers.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RelatedDeviceModuleDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "locId")]
        public int LocId { get; set; }

        [DataMember(Name = "coveringLocIds")]
        public int[] CoveringLocIds { get; set; }

        /// <summary>
        /// Builds a label from id and description only; for example Id 3 and Description Pump give
        /// RelatedDevice[3] - Pump.
        /// </summary>
        public override string ToString()
        {
            return string.Format("RelatedDevice[{0}] - {1}", this.Id, this.Description);
        }
    }
}
