/*
 * Describes an upgrade request for an event, identified by USP id, integration id and log id at a
 * location, along with the operator user and an action id.
 */
using System;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class UpgradeEventDataContract
    {
        [DataMember]
        public int UspId { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public string UpgradeRequest { get; set; }

        [DataMember]
        public string LogId { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public UserDataContract OperatorUser { get; set; }

        /// <summary>
        /// Not nullable, unlike TaskDataContract.OrigActionId, so an unset value goes out as
        /// Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid OrigActionId { get; set; }
    }
}
