/*
 * Adapts the EHR management WCF service, reached through a relative service path, into
 * task-returning facade calls. Each method hands FromAsync a pair of delegates. The first starts
 * the Begin call on the service client. The second completes it with the matching End call and
 * turns the returned data contract into a presentation model, through either a converter class or
 * AutoMapper.
 */
namespace Ascom.Unite.Presentation.Facades
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    using AutoMapper;

    public class EhrManagementFacadeWeb : FacadeWeb<IEhrManagementServiceAsync>, IEhrManagementFacade
    {
        /// <summary>
        /// The relative path goes to the base constructor, and FacadeWeb decides how it becomes a
        /// full address.
        /// </summary>
        public EhrManagementFacadeWeb() : base(new Uri("Services/EhrManagementServiceHost.svc", UriKind.Relative))
        {
        }

        public virtual Task<IEnumerable<MessageFieldModel>> GetMessageFields()
        {
            // Select is lazy, so each item is converted only when the result is enumerated, and
            // converted again on every enumeration.
            return FromAsync(
                (client, callback) => client.BeginGetMessageFields(callback, null),
                (client, asyncResult) => client.EndGetMessageFields(asyncResult).Select(item => MessageFieldConverter.Convert(item)));
        }

        public virtual Task<MessageFieldModel> GetMessageField(int id)
        {
            // Unlike the other calls, this one maps the contract onto a new MessageFieldModel
            // through AutoMapper instead of MessageFieldConverter.
            return FromAsync(
                (client, callback) => client.BeginGetMessageField(id, callback, null),
                (client, asyncResult) => Mapper.Map(client.EndGetMessageField(asyncResult), new MessageFieldModel()));
        }

        public virtual Task DeleteMessageField(int id)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteMessageField(id, callback, null),
                (client, asyncResult) => client.EndDeleteMessageField(asyncResult));
        }

        public virtual Task<MessageFieldModel> AddMessageField(MessageFieldModel messageFieldModel, int parentId)
        {
            // The model is converted to a contract before the Begin call, and the task's result is
            // the field the service returns, not the argument.
            return FromAsync(
                (client, callback) => client.BeginAddMessageField(MessageFieldConverter.Convert(messageFieldModel), parentId, callback, null),
                (client, asyncResult) => MessageFieldConverter.Convert(client.EndAddMessageField(asyncResult)));
        }

        public virtual Task<MessageFieldModel> UpdateMessageField(MessageFieldModel messageFieldModel)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateMessageField(MessageFieldConverter.Convert(messageFieldModel), callback, null),
                (client, asyncResult) => MessageFieldConverter.Convert(client.EndUpdateMessageField(asyncResult)));
        }

        public virtual Task<EhrIntegrationModel> GetIntegration(int id)
        {
            return FromAsync(
                (client, callback) => client.BeginGetIntegration(id, callback, null),
                (client, asyncResult) => EhrIntegrationConverter.Convert(client.EndGetIntegration(asyncResult)));
        }

        public virtual Task<EhrElementModel> SaveEhrElement(EhrElementModel itemToSave, Func<Exception, bool> error = null)
        {
            // The optional error delegate is passed on to FromAsync, so passing null leaves error
            // handling to whatever FromAsync does by default.
            return this.FromAsync(
                (client, callback) => client.BeginSave(Mapper.Map(itemToSave, new EhrElementDataContract()), callback, null),
                (client, asyncResult) => EhrElementConverter.Convert(client.EndSave(asyncResult)),
                error);
        }

        public Task<bool> IsIntegrationMappedToAnEhrSystem(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginIsIntegrationMappedToAnEhrSystem(integrationId, callback, null),
                (client, asyncResult) => client.EndIsIntegrationMappedToAnEhrSystem(asyncResult));
        }

        public Task ClearMappings(int integrationId, Func<Exception, bool> error = null)
        {
            // The generic argument is given as bool because EndClearMappings returns bool, but the
            // method exposes a plain Task, so callers never see that value.
            return FromAsync<bool>(
                (client, callback) => client.BeginClearMappings(integrationId, callback, null),
                (client, asyncResult) => client.EndClearMappings(asyncResult),
                error);
        }
    }
}
