/*
 * A numbering plan identified by Id and Timestamp and covering a set of sites. Sites is null
 * unless assigned, and the contract does not filter repeated sites.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class NumberPlanDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public IEnumerable<SiteDataContract> Sites { get; set; }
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
