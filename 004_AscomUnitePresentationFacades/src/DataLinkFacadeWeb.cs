/*
 * Exposes the data-link operations of a remote service as Task-returning methods by adapting each
 * Begin/End method pair of the IDataLinkServiceAsync client. Every public method builds two
 * lambdas: one starts the call with the caller's arguments and the callback it is given, and the
 * other finishes the call with the resulting IAsyncResult. It passes both, plus the optional error
 * delegate, to the inherited FromAsync. The operations fall into add, remove and lookup groups,
 * keyed either by a platform entity id or by a foreign object type and foreign id, always together
 * with an application identifier and a server endpoint. The class keeps no state of its own apart
 * from the one shared instance created at type initialization.
 */
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// A helper class wrapping the WCF service agent for <see cref="IDataLinkServiceAsync"/>
    /// </summary>
    public class DataLinkFacadeWeb : FacadeWeb<IDataLinkServiceAsync>, IDataLinkFacade
    {
        #region constructor-region
        /// <summary>
        /// Built once, when the type is first initialized, through the public constructor, and
        /// returned by Instance; instances created with new elsewhere are separate objects and do
        /// not share it.
        /// </summary>
        private static readonly DataLinkFacadeWeb Facade = new DataLinkFacadeWeb(); //shared instance.

        /// <summary>
        /// Gives the base class only a relative path to the service host (UriKind.Relative), so the
        /// address carries no scheme or host of its own; changing this string changes the service
        /// for every method below.
        /// </summary>
        public DataLinkFacadeWeb()
            :
            base(new Uri("Services/DataLinkServiceHost.svc", UriKind.Relative))
        {
        }
        /// <summary>
        /// Gets the shared (application-wide) instance of this class
        /// </summary>
        public static DataLinkFacadeWeb Instance { get { return Facade; } }
        #endregion

        #region interface-region
        /// <summary>
        /// Starts an add call that ties the platform user with this id to the foreign object named
        /// by foreignObjectType and foreignId for the given application identifier, with linkKind
        /// passed through as is. The Begin lambda passes null as the APM state object, because the
        /// End lambda captures what it needs through closure. The error delegate defaults to null
        /// and is forwarded untouched, so how a failure is reported depends on the inherited
        /// FromAsync. The returned Task carries no value because the End call's result, if any, is
        /// not used.
        /// </summary>
        public virtual Task AddLinkToUser(int userId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToUser(userId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToUser(asyncResult),
                error);
        }
        /// <summary>
        /// Same shape as AddLinkToUser, but keyed by an organization id; only the Begin and End
        /// pair called differs.
        /// </summary>
        public virtual Task AddLinkToOrganization(int organizationId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToOrganization(organizationId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToOrganization(asyncResult),
                error);
        }
        /// <summary>
        /// Same shape as AddLinkToUser, but for a location id; the int id is passed straight
        /// through without validation here.
        /// </summary>
        public virtual Task AddLinkToLocation(int locationId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToLocation(locationId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToLocation(asyncResult),
                error);
        }
        /// <summary>
        /// Adds a link for a messaging group; the parameter is named messageGroupId but is passed
        /// as the first argument of BeginAddLinkToMessagingGroup without change.
        /// </summary>
        public virtual Task AddLinkToMessagingGroup(int messageGroupId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToMessagingGroup(messageGroupId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToMessagingGroup(asyncResult),
                error);
        }
        /// <summary>
        /// Adds a link for a device address id, using the same argument order as the other add
        /// methods: platform id, foreign type, foreign id, application identifier, link kind,
        /// endpoint.
        /// </summary>
        public virtual Task AddLinkToDeviceAddress(int deviceAddressId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToDeviceAddress(deviceAddressId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToDeviceAddress(asyncResult),
                error);
        }
        /// <summary>
        /// Unlike the int-keyed add methods, event kinds are identified by a Guid, so callers pass
        /// the event kind's Guid here rather than a numeric id.
        /// </summary>
        public virtual Task AddLinkToEventKind(Guid eventKindId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToEventKind(eventKindId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToEventKind(asyncResult),
                error);
        }
        /// <summary>
        /// Remove calls take no foreign type or foreign id, and no link kind: the link is named
        /// only by the platform user id, the application identifier and the endpoint. To remove by
        /// the foreign side instead, use RemoveLink.
        /// </summary>
        public virtual Task RemoveLinkFromUser(int userId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromUser(userId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromUser(asyncResult),
                error);
        }
        /// <summary>
        /// Removes by organization id; like every remove method, the Task completes without a value
        /// once the End call has run.
        /// </summary>
        public virtual Task RemoveLinkFromOrganization(int organizationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromOrganization(organizationId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromOrganization(asyncResult),
                error);
        }
        /// <summary>
        /// Removes the link held by a location for the given application identifier; the argument
        /// order matches the other remove methods.
        /// </summary>
        public virtual Task RemoveLinkFromLocation(int locationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromLocation(locationId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromLocation(asyncResult),
                error);
        }
        /// <summary>
        /// Removes by messaging group id, calling the MessagingGroup Begin/End pair even though the
        /// parameter is named messageGroupId.
        /// </summary>
        public virtual Task RemoveLinkFromMessagingGroup(int messageGroupId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromMessagingGroup(messageGroupId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromMessagingGroup(asyncResult),
                error);
        }
        /// <summary>
        /// Removes the link from a device address, identified by its int id.
        /// </summary>
        public virtual Task RemoveLinkFromDeviceAddress(int deviceAddressId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromDeviceAddress(deviceAddressId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromDeviceAddress(asyncResult),
                error);
        }
        /// <summary>
        /// Guid-keyed counterpart of the int remove methods, for event kinds.
        /// </summary>
        public virtual Task RemoveLinkFromEventKind(Guid eventKindId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromEventKind(eventKindId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromEventKind(asyncResult),
                error);
        }
        /// <summary>
        /// The only remove method keyed from the foreign side: it names the link by
        /// foreignObjectType and foreignId under the application identifier, with no platform id,
        /// so the caller does not need to know which platform entity type holds it.
        /// </summary>
        public virtual Task RemoveLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLink(foreignObjectType, foreignId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLink(asyncResult),
                error);
        }
        /// <summary>
        /// Lookups pass the explicit type argument UserDataContract to FromAsync, so the Task's
        /// result is whatever EndGetUserByLink returns. This method adds no null check or
        /// conversion, so a missing user surfaces exactly as the End call reports it.
        /// </summary>
        public virtual Task<UserDataContract> GetUserByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<UserDataContract>(
                (client, callback) => client.BeginGetUserByLink(foreignObjectType, foreignId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndGetUserByLink(asyncResult),
                error);
        }
        /// <summary>
        /// Resolves a foreign object to an organization contract, in the same way as GetUserByLink.
        /// </summary>
        public virtual Task<OrganizationDataContract> GetOrganizationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<OrganizationDataContract>(
                (client, callback) => client.BeginGetOrganizationByLink(foreignObjectType, foreignId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndGetOrganizationByLink(asyncResult),
                error);
        }
        /// <summary>
        /// Resolves a foreign object to the linked location contract; the result type fixes the
        /// generic argument of FromAsync.
        /// </summary>
        public virtual Task<LocationDataContract> GetLocationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<LocationDataContract>(
                (client, callback) => client.BeginGetLocationByLink(foreignObjectType, foreignId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLocationByLink(asyncResult),
                error);
        }
        /// <summary>
        /// Returns the messaging group contract linked to the foreign type and id for this
        /// application identifier.
        /// </summary>
        public virtual Task<MessagingGroupDataContract> GetMessagingGroupByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<MessagingGroupDataContract>(
                (client, callback) => client.BeginGetMessagingGroupByLink(foreignObjectType, foreignId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndGetMessagingGroupByLink(asyncResult),
                error);
        }
        /// <summary>
        /// Returns the device address contract linked to the foreign object.
        /// </summary>
        public virtual Task<DeviceAddressDataContract> GetDeviceAddressByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<DeviceAddressDataContract>(
                (client, callback) => client.BeginGetDeviceAddressByLink(foreignObjectType, foreignId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndGetDeviceAddressByLink(asyncResult),
                error);
        }
        /// <summary>
        /// Returns the event kind contract linked to the foreign object; the lookup key is the same
        /// triple used by the other lookups.
        /// </summary>
        public virtual Task<EventKindDataContract> GetEventKindByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<EventKindDataContract>(
                (client, callback) => client.BeginGetEventKindByLink(foreignObjectType, foreignId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndGetEventKindByLink(asyncResult),
                error);
        }
        /// <summary>
        /// Takes foreignObjectType before applicationIdentifier, while the GetLinkedPlatform
        /// methods below take them the other way round; callers that mix them up still compile when
        /// they use named arguments. The sequence is typed as IEnumerable, and this method does not
        /// say whether it is materialized.
        /// </summary>
        public virtual Task<IEnumerable<DataLinkDataContract>> GetBrokenLinks(string foreignObjectType, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<DataLinkDataContract>>(
                (client, callback) => client.BeginGetBrokenLinks(foreignObjectType, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndGetBrokenLinks(asyncResult),
                error);
        }
        /// <summary>
        /// Note the argument order, application identifier first and then foreign object type,
        /// which is passed to the Begin call in that same order. The result is the sequence of int
        /// platform user ids that the End call returns.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetLinkedPlatformUserIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<int>>(
                (client, callback) => client.BeginGetLinkedPlatformUserIdsByApplicationIdentifier(applicationIdentifier, foreignObjectType, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLinkedPlatformUserIdsByApplicationIdentifier(asyncResult),
                error);
        }
        /// <summary>
        /// Returns the platform location ids that are linked for the application identifier and
        /// foreign object type.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetLinkedPlatformLocationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<int>>(
                (client, callback) => client.BeginGetLinkedPlatformLocationIdsByApplicationIdentifier(applicationIdentifier, foreignObjectType, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLinkedPlatformLocationIdsByApplicationIdentifier(asyncResult),
                error);
        }
        /// <summary>
        /// Same as the user id lookup, but for organization ids.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetLinkedPlatformOrganizationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<int>>(
                (client, callback) => client.BeginGetLinkedPlatformOrganizationIdsByApplicationIdentifier(applicationIdentifier, foreignObjectType, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLinkedPlatformOrganizationIdsByApplicationIdentifier(asyncResult),
                error);
        }
        /// <summary>
        /// Returns the linked messaging group ids as ints.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetLinkedPlatformMessagingGroupIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<int>>(
                (client, callback) => client.BeginGetLinkedPlatformMessagingGroupIdsByApplicationIdentifier(applicationIdentifier, foreignObjectType, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLinkedPlatformMessagingGroupIdsByApplicationIdentifier(asyncResult),
                error);
        }
        /// <summary>
        /// Returns the linked device address ids.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetLinkedPlatformDeviceAddressIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<int>>(
                (client, callback) => client.BeginGetLinkedPlatformDeviceAddressIdsByApplicationIdentifier(applicationIdentifier, foreignObjectType, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLinkedPlatformDeviceAddressIdsByApplicationIdentifier(asyncResult),
                error);
        }
        /// <summary>
        /// Event kinds are Guid-keyed, so this lookup returns IEnumerable of Guid rather than int,
        /// matching the Guid ids used by AddLinkToEventKind and RemoveLinkFromEventKind.
        /// </summary>
        public virtual Task<IEnumerable<Guid>> GetLinkedPlatformEventKindIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<Guid>>(
                (client, callback) => client.BeginGetLinkedPlatformEventKindIdsByApplicationIdentifier(applicationIdentifier, foreignObjectType, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLinkedPlatformEventKindIdsByApplicationIdentifier(asyncResult),
                error);
        }
        /// <summary>
        /// There are no add, remove or lookup-by-link methods for assignment areas here; only this
        /// id lookup uses the AssignmentArea Begin/End pair.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetLinkedPlatformAssignmentAreaIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync<IEnumerable<int>>(
                (client, callback) => client.BeginGetLinkedPlatformAssignmentAreaIdsByApplicationIdentifier(applicationIdentifier, foreignObjectType, endpoint, callback, null),
                (client, asyncResult) => client.EndGetLinkedPlatformAssignmentAreaIdsByApplicationIdentifier(asyncResult),
                error);
        }
        /// <summary>
        /// Adds a link for an event identified by an int id, which differs from the Guid used for
        /// event kinds; the argument layout is the same as the other add methods.
        /// </summary>
        public virtual Task AddLinkToEvent(int eventId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToEvent(eventId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToEvent(asyncResult),
                error);
        }
        /// <summary>
        /// Removes an event's link for the application identifier; the event id is an int here as
        /// well.
        /// </summary>
        public virtual Task RemoveLinkFromEvent(int eventId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromEvent(eventId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromEvent(asyncResult),
                error);
        }
        /// <summary>
        /// Message templates are Guid-keyed like event kinds; otherwise this add follows the same
        /// Begin/End wrapping as every other add method.
        /// </summary>
        public virtual Task AddLinkToMessageTemplate(Guid messageTemplateId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddLinkToMessageTemplate(messageTemplateId, foreignObjectType, foreignId, applicationIdentifier, linkKind, endpoint, callback, null),
                (client, asyncResult) => client.EndAddLinkToMessageTemplate(asyncResult),
                error);
        }
        /// <summary>
        /// Removes the link held by a message template Guid for the given application identifier
        /// and endpoint; it is the last remove method and works like the others.
        /// </summary>
        public virtual Task RemoveLinkFromMessageTemplate(Guid messageTemplateId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveLinkFromMessageTemplate(messageTemplateId, applicationIdentifier, endpoint, callback, null),
                (client, asyncResult) => client.EndRemoveLinkFromMessageTemplate(asyncResult),
                error);
        }
        #endregion
    }
}
