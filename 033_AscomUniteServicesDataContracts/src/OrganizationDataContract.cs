/*
 * One node of an organization tree. Children nests more nodes of the same type, and ParentId with
 * ParentName repeat the parent's identity on the child. Nothing here checks that a child's
 * ParentId matches the node that actually holds it in Children.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class OrganizationDataContract : IDataContract, IDataExtension
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public int ParentId { get; set; }

        [DataMember]
        public string ParentName { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public OrganizationKindDataContract Kind { get; set; }

        [DataMember]
        public bool IsSyncedFromAup { get; set; }

        /// <summary>
        /// Serializing a node writes its whole subtree, so the message grows with every level. Null
        /// means no children were supplied.
        /// </summary>
        [DataMember]
        public IEnumerable<OrganizationDataContract> Children { get; set; }
    }
    #endregion

    #region Additional

    #endregion

    #endregion

    #region Services


    #endregion

    #region Helper

    #endregion
}
