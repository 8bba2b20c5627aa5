/*
 * Source location record. Id, parent id, type, description and location string are required, so a
 * payload that lacks any of them fails to deserialize. Event ids, host id, swing location id and
 * the service task flag are optional and keep their defaults (null, 0, 0, false) when absent.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceLocationModuleDataContract
    {
        [DataMember(Name = "id", IsRequired = true)]
        public int Id { get; set; }

        [DataMember(Name = "parentId", IsRequired = true)]
        public int ParentId { get; set; }

        [DataMember(Name = "type", IsRequired = true)]
        public int Type { get; set; }

        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; set; }

        [DataMember(Name = "locationString", IsRequired = true)]
        public string LocationString { get; set; }

        /// <summary>
        /// The plural wire name eventIds maps to the singular C# name EventId.
        /// </summary>
        [DataMember(Name = "eventIds", IsRequired = false)]
        public int[] EventId { get; set; }

        [DataMember(Name = "hostId", IsRequired = false)]
        public int HostId { get; set; }

        [DataMember(Name = "swingLocationId", IsRequired = false)]
        public int SwingLocationId { get; set; }
        
        [DataMember(Name = "supportServiceTask", IsRequired = false)]
        public bool SupportServiceTask { get; set; }
        
        /// <summary>
        /// Shows the event count, or 0 when EventId is null; for example Id 5, ParentId 2, Ward,
        /// W1, three event ids and Type 4 give SourceLocation[5/2] - Ward with locationString: W1
        /// and 3 events of Type: 4.
        /// </summary>
        public override string ToString()
        {
            return string.Format("SourceLocation[{0}/{1}] - {2} with locationString: {3} and {4} events of Type: {5}",
                                 this.Id, 
                                 this.ParentId,
                                 this.Description,
                                 this.LocationString,
                                 this.EventId != null ? this.EventId.Length : 0,
                                 this.Type);
        }
    }
}
