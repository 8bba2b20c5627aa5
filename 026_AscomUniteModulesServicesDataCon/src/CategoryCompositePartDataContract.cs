/*
 * One part of a composite category, pairing an ip string with a service extension;
 * CategoryDataContract holds an array of these.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CategoryCompositePartDataContract
    {
        [DataMember(Name = "ip")]
        public string Ip { get; set; }

        [DataMember(Name = "serviceExtension")]
        public string ServiceExtension { get; set; }
    }
}
