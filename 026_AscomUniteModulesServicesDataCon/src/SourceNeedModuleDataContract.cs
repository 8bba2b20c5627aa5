/*
 * Need record with an id, a description and an array of organization ids under the singular C#
 * name OrgId.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceNeedModuleDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "orgId")]
        public int[] OrgId { get; set; }
    }
}
