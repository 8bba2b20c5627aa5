/*
 * A flattened organization record with only its id, its name, its parent's id and name, and a
 * work-shift strategy. It has no Timestamp, Site or Children, so it cannot rebuild the tree.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class OrganizationWithParentLightDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int ParentId { get; set; }

        [DataMember]
        public string ParentName { get; set; }

        [DataMember]
        public WorkShiftStrategyV2DataContract Strategy { get; set; }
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
