using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// WCF service interface to the audit trail database table
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IAuditTrailService : IServiceMetadata, IServiceBase
    {
        /// <summary>
        /// Gets the entry in the audit trail by specifying the AuditTrailId
        /// </summary>
        /// <param name="id">AuditTrailId</param>
        /// <returns>audit trail entry</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsRead", false)]
        AuditTrailDataContract GetAuditTrail(int id);

        /// <summary>
        /// Gets all entires in the audit trail
        /// </summary>
        /// <returns>audit trail entries</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsRead", false)]
        IEnumerable<AuditTrailDataContract> GetAuditTrails();

        /// <summary>
        /// Gets entires in the audit trail created by an application, by specifying the applications AuditId
        /// </summary>
        /// <param name="auditId">Application AuditId</param>
        /// <returns>audit trail entries</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsRead", false)]
        IEnumerable<AuditTrailDataContract> GetAuditTrailsByAuditId(string auditId);

        /// <summary>
        /// Gets all entires in the audit trail created by a specific audit trail operation, by specifying the operation
        /// </summary>
        /// <param name="operation">The operation type</param>
        /// <returns>audit trail entries</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AccessRightsRead", false)]
        IEnumerable<AuditTrailDataContract> GetAuditTrailsByOperation(char operation);
    }
}
