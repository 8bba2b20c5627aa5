/*
 * Named association, with a Guid id, between a set of roles and the organization scopes they apply
 * to.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class RoleAssociationDataContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IEnumerable<RoleDataContract> Roles { get; set; }

        [DataMember]
        public IEnumerable<OrganizationScopeDataContract> OrganizationScopes { get; set; }
    }
}
