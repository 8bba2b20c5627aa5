/*
 * Lighter integration record that carries the module, event manager and integration kind together
 * with event state server address and version details, while organizations are given only as
 * integer ids.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public class IntegrationLiteWithModuleDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string EventStateServerIp { get; set; }

        [DataMember]
        public int EventStateServerVersion { get; set; }

        [DataMember]
        public int ERUPInstanceId { get; set; }

        [DataMember]
        public ModuleDataContract Module { get; set; }

        [DataMember]
        public EventManagerDataContract EventManager { get; set; }

        [DataMember]
        public IntegrationKindDataContract IntegrationKind { get; set; }

        /// <summary>
        /// Organizations travel as bare integer ids; no organization contract is nested in this
        /// record.
        /// </summary>
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }
}
