/*
 * The extended organization node. It has every member of OrganizationDataContract, plus a custom
 * kind and an external identifier. Children is typed as this extended contract, so every level of
 * the tree carries the extra fields.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class OrganizationExDataContract : IDataContract, IDataExtension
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

        /// <summary>
        /// Nullable, so "no custom kind" is sent as null and stays distinct from an id of 0.
        /// </summary>
        [DataMember]
        public int? CustomKindId { get; set; }

        [DataMember]
        public string CustomKind { get; set; }

        /// <summary>
        /// A free string with no format or uniqueness rule in this contract.
        /// </summary>
        [DataMember]
        public string ExternalIdentifier { get; set; }

        [DataMember]
        public bool IsSyncedFromAup { get; set; }

        [DataMember]
        public IEnumerable<OrganizationExDataContract> Children { get; set; }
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
