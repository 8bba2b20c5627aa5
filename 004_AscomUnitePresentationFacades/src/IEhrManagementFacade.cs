using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Contract for message fields, EHR integrations and their mappings. Only SaveEhrElement and
    /// ClearMappings accept an error callback. The other members have no such hook, so their
    /// failures reach the awaiting caller unless it catches them. A parentId of zero in
    /// AddMessageField places the field at the root level.
    /// </summary>
    public interface IEhrManagementFacade
    {
        /// <summary>
        /// Retrieves a list of message fields
        /// </summary>
        /// <returns>messageFields</returns>
        Task<IEnumerable<MessageFieldModel>> GetMessageFields();

        /// <summary>
        /// Retrieves a message field by id
        /// </summary>
        /// <param name="id">message field id </param>
        /// <returns>messageField</returns>
        Task<MessageFieldModel> GetMessageField(int id);

        /// <summary>
        /// Deletes a message field
        /// </summary>
        /// <param name="id">message field id to delete</param>
        Task DeleteMessageField(int id);

        /// <summary>
        /// Adds a message field to the parentId message field
        /// if parentId =0 then its a root level field
        /// </summary>
        /// <param name="messageFieldModel">messageFieldModel to be added</param>
        /// <param name="parentId">parentId to be added messageFieldModel</param>
        /// <returns>messageField added</returns>
        Task<MessageFieldModel> AddMessageField(MessageFieldModel messageFieldModel, int parentId = 0);

        /// <summary>
        /// Updates a message field
        /// </summary>
        /// <param name="messageFieldModel">messageField to be updated</param>
        /// <returns>messageField updated</returns>
        Task<MessageFieldModel> UpdateMessageField(MessageFieldModel messageFieldModel);

        /// <summary>
        /// Declared here and again on IFacadeBase with the same signature. This interface does not
        /// inherit IFacadeBase, so an implementation of both satisfies the two declarations with
        /// one method.
        /// </summary>
        FacadeExceptionInformation CheckForKnownExceptions(Exception exception);


        /// <summary>
        /// Get a single integration
        /// </summary>
        /// <param name="id">id of integration</param>
        /// <returns>integration in EhrIntegrationModel</returns>
        Task<EhrIntegrationModel> GetIntegration(int id);

        /// <summary>
        /// Updates an EHR Element if it exists, or creates a new one it if did not in the system
        /// </summary>
        /// <param name="itemToSave">EhrElementModel to save</param>
        /// <returns>Saved EhrElementModel</returns>
        Task<EhrElementModel> SaveEhrElement(EhrElementModel itemToSave, Func<Exception, bool> error = null);

        /// <summary>
        /// Returns whether the integration is used in the mapping of an Ehr system or not
        /// </summary>
        /// <param name="integrationId">integrationId to determine if it's mapped</param>
        Task<bool> IsIntegrationMappedToAnEhrSystem(int integrationId);

        /// <summary>
        /// Clears the mappings associated to this integration
        /// </summary>
        /// <param name="integrationId">integrationId to clear the mapping</param>
        Task ClearMappings(int integrationId, Func<Exception, bool> error = null);
    }
}
