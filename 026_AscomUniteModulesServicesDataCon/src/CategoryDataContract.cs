/*
 * Serializable category with an integer id, a name, the ip, service and service extension strings,
 * and flags for broadcast, multicast and composite use.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CategoryDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "ip")]
        public string Ip { get; set; }

        [DataMember(Name = "service")]
        public string Service { get; set; }

        [DataMember(Name = "serviceExtension")]
        public string ServiceExtension { get; set; }

        [DataMember(Name = "broadcast")]
        public bool Broadcast { get; set; }

        [DataMember(Name = "multicast")]
        public bool Multicast { get; set; }

        /// <summary>
        /// IsComposite and compositeArray are separate members, so each is read as sent.
        /// </summary>
        [DataMember(Name = "isComposite")]
        public bool IsComposite { get; set; }

        /// <summary>
        /// Optional; it stays null when compositeArray is absent, so readers must check for null
        /// before iterating.
        /// </summary>
        [DataMember(Name = "compositeArray", IsRequired = false)]
        public CategoryCompositePartDataContract[] CompositeParts { get; set; }
    }
}
