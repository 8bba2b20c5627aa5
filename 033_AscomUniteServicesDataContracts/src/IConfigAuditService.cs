using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// WCF service interface to the configuration audit database table
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IConfigAuditService : IServiceMetadata, IServiceBase
    {
        /// <summary>
        /// Gets all entires in the configuration audit
        /// </summary>
        /// <returns>configuration audit entries</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsRead", false)]
        List<ConfigAuditDataContract> GetAllConfigAudit(int batchSize);

        /// <summary>
        /// Updates configuration audit entry with the added response time
        /// </summary>
        /// <param name="configAuditDataContract">configuration audit entry to update</param>
        /// <returns>updated configuration audit entry</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsUpdate", false)]
        ConfigAuditDataContract UpdateConfigAudit(ConfigAuditDataContract configAuditDataContract);

        /// <summary>
        /// Deletes configuration audit entry at specified index
        /// </summary>
        /// <param name="configAuditDataContract">configuration audit entry to delete</param>
        /// <returns>index of deleted configuration audit entry</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsUpdate", false)]
        int DeleteConfigAudit(ConfigAuditDataContract configAuditDataContract);

        /// <summary>
        /// Inserts a new configuration audit entry
        /// </summary>
        /// <param name="configAuditDataContract">new configuration audit entry</param>
        /// <returns>inserted configuration audit entry</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsCreate", false)]
        ConfigAuditDataContract CreateConfigAudit(ConfigAuditDataContract configAuditDataContract);
    }
}
