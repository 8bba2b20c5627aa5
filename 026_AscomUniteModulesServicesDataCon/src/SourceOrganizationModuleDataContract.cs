/*
 * Organization with a required id, description and location id array, and an optional event id
 * array.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceOrganizationModuleDataContract
    {
        [DataMember(Name = "id", IsRequired = true)]
        public int Id { get; set; }

        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; set; }

        [DataMember(Name = "locationIds", IsRequired = true)]
        public int[] LocationId { get; set; }

        [DataMember(Name = "eventIds", IsRequired = false)]
        public int[] EventId { get; set; }

        /// <summary>
        /// The null checks keep ToString working when an array is null; for example Id 1, ICU, two
        /// location ids and a null EventId give SourceOrganization[1] - ICU with 2 locations, 0
        /// events.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "SourceOrganization[{0}] - {1} with {2} locations, {3} events",
                this.Id,
                this.Description,
                this.LocationId != null ? this.LocationId.Length : 0,
                this.EventId != null ? this.EventId.Length : 0);
        }
    }
}
