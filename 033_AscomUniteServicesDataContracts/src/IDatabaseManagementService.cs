using System;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines service methods that can be used for database management operations.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IDatabaseManagementService : IServiceMetadata
    {
        /// <summary>
        /// Creates a backup to the configured data store and optionally pushes the produced
        /// file to a given UNC path. The contents of existing files will be overwritten.
        /// </summary>
        /// <param name="path">If not null, represents a UNC path to which to push the produced backup file.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SiteCreate", false)]
        void BackupDatabase(string path);
    }

    /// <summary>
    /// Defines async service methods that can be used for database management operations.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IDatabaseManagementService")]
    public interface IDatabaseManagementServiceAsync : IServiceMetadataAsync
    {
        /// <summary>
        /// Begin async version of the <see cref="IDatabaseManagementService.BackupDatabase(string)"/> service method.
        /// </summary>
        /// <param name="path">If not null, represents a UNC path to which to push the produced backup file.</param>
        /// <param name="callback">The AsyncCallback delegate.</param>
        /// <param name="asyncState">An object holding state information for this asynchronous request.</param>
        /// <returns>IAsyncResult.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginBackupDatabase(string path, AsyncCallback callback, object asyncState);

        /// <summary>
        /// End an async version of the <see cref="IDatabaseManagementService.BackupDatabase(string)"/> service method.        
        /// </summary>
        /// <param name="result">The IAsyncResult.</param>
        void EndBackupDatabase(IAsyncResult result);
    }
}
