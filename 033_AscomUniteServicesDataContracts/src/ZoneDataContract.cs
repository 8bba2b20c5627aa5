/*
 * WCF contract for a zone of an assignment area, with a colour held as an int, a sort order and
 * the ids of its locations.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ZoneDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Color { get; set; }

        [DataMember]
        public int SortOrder { get; set; }

        [DataMember]
        public int AssignmentAreaId { get; set; }

        /// <summary>
        /// Carries only location ids, not location objects.
        /// </summary>
        [DataMember]
        public IEnumerable<int> ZoneLocations { get; set; }
    }
}
