/*
 * Wraps the asynchronous system setup service client so callers work with presentation models and
 * Tasks instead of Begin/End call pairs. Each method hands the inherited FromAsync two delegates.
 * The begin delegate converts model arguments to service data contracts through the Converters
 * classes and starts the Begin operation with a null state object. The end delegate completes the
 * call and converts any returned contract back into a model. Where a method takes an error
 * callback, it is passed to FromAsync unchanged, and the methods here read no shared fields.
 */
namespace Ascom.Unite.Presentation.Facades
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public partial class SystemSetupFacadeWeb : FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade
    {

        #region Methods
        /// <summary>
        /// Reads a TimeSpan setting for one application. defaultValue is sent to the service
        /// alongside the key, and this method never substitutes it locally.
        /// </summary>
        public virtual Task<TimeSpan> GetApplicationTimeSpanSetting(Guid applicationIdentifier, String settingKey, TimeSpan defaultValue, ServerEndpointModel serverEndpoint, Func<Exception, bool> error = null)
        {
            // The server endpoint model is converted inside the begin delegate, so the conversion
            // runs each time FromAsync invokes that delegate rather than when this method is
            // entered.
            return this.FromAsync(
                (client, callback) => client.BeginGetApplicationTimeSpanSetting(
                    applicationIdentifier,
                    settingKey,
                    defaultValue,
                    ServerEndpointConverter.Convert(serverEndpoint),
                    callback,
                    null),
                (client, asyncResult) => client.EndGetApplicationTimeSpanSetting(asyncResult),
                error);
        }

        /// <summary>
        /// String counterpart of GetApplicationTimeSpanSetting, with the same argument order; the
        /// default is passed through unchanged, including null.
        /// </summary>
        public virtual Task<String> GetApplicationStringSetting(Guid applicationIdentifier, String settingKey, String defaultValue, ServerEndpointModel serverEndpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetApplicationStringSetting(
                    applicationIdentifier,
                    settingKey,
                    defaultValue,
                    ServerEndpointConverter.Convert(serverEndpoint),
                    callback,
                    null),
                (client, asyncResult) => client.EndGetApplicationStringSetting(asyncResult),
                error);
        }

        /// <summary>
        /// Asks only for the description text attached to the key. No default value is sent, so the
        /// service decides what comes back for an unknown key.
        /// </summary>
        public virtual Task<String> GetApplicationSettingDescription(Guid applicationIdentifier, String settingKey, ServerEndpointModel serverEndpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetApplicationSettingDescription(
                    applicationIdentifier,
                    settingKey,
                    ServerEndpointConverter.Convert(serverEndpoint),
                    callback,
                    null),
                (client, asyncResult) => client.EndGetApplicationSettingDescription(asyncResult),
                error);
        }

        /// <summary>
        /// Returns a plain Task because the end call yields no value, so awaiting it reports only
        /// completion or failure.
        /// </summary>
        public virtual Task DeleteApplicationSetting(Guid applicationIdentifier, String settingKey, ServerEndpointModel serverEndpoint, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteApplicationSetting(
                    applicationIdentifier,
                    settingKey,
                    ServerEndpointConverter.Convert(serverEndpoint),
                    callback,
                    null),
                (client, asyncResult) => client.EndDeleteApplicationSetting(asyncResult),
                error);
        }

        /// <summary>
        /// The returned model is built from the service's reply, not from the argument, so any
        /// values the service sets on the added badge appear only in the result.
        /// </summary>
        public virtual Task<RtlsBadgeModel> AddRtlsBadge(RtlsBadgeModel badge, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddRtlsBadge(
                    RtlsBadgeConverter.Convert(badge), 
                    callback,
                    null),
                (client, asyncResult) => RtlsBadgeConverter.Convert(client.EndAddRtlsBadge(asyncResult)),
                error);
        }

        /// <summary>
        /// Same round trip as AddRtlsBadge: use the returned model, which is converted from the
        /// service's reply.
        /// </summary>
        public virtual Task<RtlsBadgeModel> UpdateRtlsBadge(RtlsBadgeModel badge, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginUpdateRtlsBadge(
                    RtlsBadgeConverter.Convert(badge),
                    callback,
                    null),
                (client, asyncResult) => RtlsBadgeConverter.Convert(client.EndUpdateRtlsBadge(asyncResult)),
                error);
        }

        /// <summary>
        /// Identifies the badge by its integer id plus its site; only the site goes through a
        /// converter.
        /// </summary>
        public virtual Task DeleteRtlsBadge(int badgeId, SiteModel site, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteRtlsBadge(
                    badgeId,
                    SiteConverter.Convert(site),
                    callback,
                    null),
                (client, asyncResult) => client.EndDeleteRtlsBadge(asyncResult),
                error);
        }

        /// <summary>
        /// Fetches every badge for a site in one request. The begin call passes 0 and
        /// Int32.MaxValue in the same positions that SearchRtlsBadges fills from Index and
        /// BatchCount. No error callback is accepted here.
        /// </summary>
        public virtual Task<IEnumerable<RtlsBadgeModel>> GetRtlsBadges(SiteModel site)
        {
            // The query over the reply's Result collection is deferred. RtlsBadgeConverter runs
            // when the caller enumerates the sequence, and runs again on every further
            // enumeration.
            return this.FromAsync(
                (client, callback) => client.BeginGetRtlsBadges(SiteConverter.Convert(site), 0, Int32.MaxValue, callback, null),
                (client, asyncResult) => from a in client.EndGetRtlsBadges(asyncResult).Result select RtlsBadgeConverter.Convert(a));
        }
        /// <summary>
        /// Single-badge lookup by id and site; the reply is converted once inside the end delegate.
        /// </summary>
        public virtual Task<RtlsBadgeModel> GetRtlsBadge(int badgeId, SiteModel site)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetRtlsBadge(badgeId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => RtlsBadgeConverter.Convert(client.EndGetRtlsBadge(asyncResult)));
        }

        /// <summary>
        /// Lists badges linked to one user. The conversion is a deferred query, as in
        /// GetRtlsBadges, but it runs over the end call's return value directly rather than over a
        /// Result property.
        /// </summary>
        public virtual Task<IEnumerable<RtlsBadgeModel>> GetRtlsBadgesByUser(UserModel user)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetRtlsBadgesByUser(UserConverter.Convert(user), callback, null),
                (client, asyncResult) => (from item in client.EndGetRtlsBadgesByUser(asyncResult) select RtlsBadgeConverter.Convert(item)));
        }
        /// <summary>
        /// Links a badge to a user by sending both as converted contracts; nothing is returned.
        /// </summary>
        public virtual Task AddRtlsBadgeToUser(RtlsBadgeModel rtlsBadge, UserModel user, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddRtlsBadgeToUser(
                    RtlsBadgeConverter.Convert(rtlsBadge),
                    UserConverter.Convert(user),
                    callback,
                    null),
                (client, asyncResult) => client.EndAddRtlsBadgeToUser(asyncResult),
                error);
        }
        /// <summary>
        /// Sends the whole list in one request. Select and ToList build a new list of contracts
        /// inside the begin delegate. If rtlsBadgeList is null, Select throws ArgumentNullException
        /// when that delegate runs.
        /// </summary>
        public virtual Task AddOrUpdateRtlsUsers(List<RtlsBadgeModel> rtlsBadgeList, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddOrUpdateRtlsUsers(
                    rtlsBadgeList.Select(x => RtlsBadgeConverter.Convert(x)).ToList(),
                    callback,
                    null),
                (client, asyncResult) => client.EndAddOrUpdateRtlsUsers(asyncResult),
                error);
        }
        /// <summary>
        /// Removal counterpart of AddOrUpdateRtlsUsers, with the same eager ToList copy and the
        /// same behaviour on a null list.
        /// </summary>
        public virtual Task DeleteRtlsUsers(List<RtlsBadgeModel> rtlsBadgeList, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteRtlsUsers(
                    rtlsBadgeList.Select(x => RtlsBadgeConverter.Convert(x)).ToList(),
                    callback,
                    null),
                (client, asyncResult) => client.EndDeleteRtlsUsers(asyncResult),
                error);
        }

        /// <summary>
        /// Unlike the other site-scoped methods, this one takes a SiteDataContract and passes it as
        /// is, with no SiteConverter step; only the battery condition is converted.
        /// </summary>
        public virtual Task SetRtlsBatteryCondition(BatteryConditionModel batteryCondition, SiteDataContract site, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginSetRtlsBatteryCondition(
                    BatteryConditionConverter.Convert(batteryCondition),
                    site,
                    callback,
                    null),
                (client, asyncResult) => client.EndSetRtlsBatteryCondition(asyncResult),
                error);
        }
        /// <summary>
        /// Reads the battery condition for one integration id, again with a raw SiteDataContract,
        /// and converts the reply to a BatteryConditionModel.
        /// </summary>
        public virtual Task<BatteryConditionModel> GetRtlsBatteryCondition(Int32 integrationId, SiteDataContract site, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetRtlsBatteryCondition(integrationId, site, callback, null),
                (client, asyncResult) => BatteryConditionConverter.Convert(client.EndGetRtlsBatteryCondition(asyncResult)),
                error);
        }
        /// <summary>
        /// Organization counterpart of AddRtlsBadgeToUser.
        /// </summary>
        public virtual Task AddRtlsBadgeToOrganization(RtlsBadgeModel rtlsBadge, OrganizationModel organization, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddRtlsBadgeToOrganization(
                    RtlsBadgeConverter.Convert(rtlsBadge),
                    OrganizationConverter.Convert(organization),
                    callback,
                    null),
                (client, asyncResult) => client.EndAddRtlsBadgeToOrganization(asyncResult),
                error);
        }
        /// <summary>
        /// Reverses AddRtlsBadgeToUser, sending the same pair of converted contracts.
        /// </summary>
        public virtual Task RemoveRtlsBadgeFromUser(RtlsBadgeModel rtlsBadge, UserModel user, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveRtlsBadgeFromUser(
                    RtlsBadgeConverter.Convert(rtlsBadge),
                    UserConverter.Convert(user),
                    callback,
                    null),
                (client, asyncResult) => client.EndRemoveRtlsBadgeFromUser(asyncResult),
                error);
        }
        /// <summary>
        /// Reverses AddRtlsBadgeToOrganization.
        /// </summary>
        public virtual Task RemoveRtlsBadgeFromOrganization(RtlsBadgeModel rtlsBadge, OrganizationModel organization, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRemoveRtlsBadgeFromOrganization(
                    RtlsBadgeConverter.Convert(rtlsBadge),
                    OrganizationConverter.Convert(organization),
                    callback,
                    null),
                (client, asyncResult) => client.EndRemoveRtlsBadgeFromOrganization(asyncResult),
                error);
        }

        /// <summary>
        /// The organization id list goes to the service without conversion. The returned badges are
        /// converted by a deferred query, as in GetRtlsBadgesByUser.
        /// </summary>
        public virtual Task<IEnumerable<RtlsBadgeModel>> GetRtlsBadgesByOrganizations(SiteModel site, List<Int32> organizationIds)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetRtlsBadgesByOrganizations(SiteConverter.Convert(site), organizationIds, callback, null),
                (client, asyncResult) => (from item in client.EndGetRtlsBadgesByOrganizations(asyncResult) select RtlsBadgeConverter.Convert(item)));
        }

        /// <summary>
        /// Pages through badges matching pattern. state must not be null, because its Index and
        /// BatchCount are read to choose the page; with Index 0 and BatchCount 20, the service
        /// receives 0 and 20. excludeBadgesInUse is forwarded unchanged.
        /// </summary>
        public virtual Task<Tuple<IEnumerable<RtlsBadgeModel>, SearchStateModel>> SearchRtlsBadges(String pattern, SiteModel site, SearchStateModel state, Boolean excludeBadgesInUse)
        {
            return this.FromAsync(
                (client, callback) => client.BeginSearchRtlsBadges(pattern, SiteConverter.Convert(site), state.Index, state.BatchCount, excludeBadgesInUse, callback, null),
                (client, asyncResult) =>
                {
                    // The reply is kept in a local because it feeds both parts of the result: its
                    // Result items and the paging state read from the whole reply.
                    var result = client.EndSearchRtlsBadges(asyncResult);

                    // Item1 is a deferred projection of the matched badges. Item2 is a new
                    // SearchStateModel converted from the reply, which can be passed back as state
                    // in a following call.
                    return new Tuple<IEnumerable<RtlsBadgeModel>, SearchStateModel>(from badge in result.Result select RtlsBadgeConverter.Convert(badge), SearchStateConverter.Convert(result));
                });
        }

        /// <summary>
        /// Not virtual, unlike most methods here, so subclasses cannot override it. It takes no
        /// error callback and returns no value.
        /// </summary>
        public Task SetWorkshiftRtlsBadges(WorkShiftModel workshift, SiteModel site)
        {
            return this.FromAsync(
                (client, callback) => client.BeginSetWorkshiftRtlsBadges(WorkShiftConverter.Convert(workshift), SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndSetWorkshiftRtlsBadges(asyncResult));
        }

        /// <summary>
        /// Also not virtual. It returns the service's VerifyNumbersResultDataContract directly
        /// instead of a model, and numbers and checkCallIds are forwarded without conversion.
        /// </summary>
        public Task<VerifyNumbersResultDataContract> VerifyNumbers(SiteModel site, IEnumerable<string> numbers, bool checkCallIds, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginVerifyNumbers(SiteConverter.Convert(site), numbers, checkCallIds, callback, null),
                (client, asyncResult) => client.EndVerifyNumbers(asyncResult),
                error);
        }
        #endregion Methods
    }
}
