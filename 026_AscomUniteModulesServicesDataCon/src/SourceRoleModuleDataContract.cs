/*
 * Role with an id, a description, an integer level and an array of organization ids, the same
 * shape as SourceNeedModuleDataContract plus the level.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceRoleModuleDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "level")]
        public int Level { get; set; }

        [DataMember(Name = "orgId")]
        public int[] OrgId { get; set; }
    }
}
