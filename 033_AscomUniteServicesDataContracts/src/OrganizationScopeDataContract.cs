/*
 * A named scope identified by a Guid, unlike the int ids of the organization contracts. It
 * combines the Self and All flags with an explicit organization list and a server endpoint.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class OrganizationScopeDataContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Self, All and Organizations are independent members, so nothing here forbids All being
        /// true while Organizations also lists entries.
        /// </summary>
        [DataMember]
        public bool Self { get; set; }

        [DataMember]
        public bool All { get; set; }

        [DataMember]
        public IEnumerable<OrganizationDataContract> Organizations { get; set; }

        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }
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
