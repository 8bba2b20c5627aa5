/*
 * Exposes the system setup service's organization and device-address calls to the presentation
 * layer as Tasks. Each method gives FromAsync two delegates. The begin delegate converts model
 * arguments (site, organizations, filters) to service contracts and starts the call. The end
 * delegate finishes the call and converts the returned contracts back into models. Methods that
 * take an error callback hand it to FromAsync as a third argument; the others call FromAsync with
 * only the two delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public partial class SystemSetupFacadeWeb : FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade, IFacadeBase
    {
        /// <summary>
        /// The returned model is built from the contract the service sends back, not from the
        /// argument, so the caller sees the service's own version of the updated organization.
        /// </summary>
        public virtual Task<OrganizationExModel> UpdateOrganizationEx(OrganizationExModel organization, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateOrganizationEx(OrganizationExConverter.Convert(organization), callback, null),
                (client, asyncResult) => OrganizationExConverter.Convert(client.EndUpdateOrganizationEx(asyncResult)),
                error);
        }

        /// <summary>
        /// Uses the same begin/convert/end pattern as the update, with OrganizationConverter rather
        /// than the Ex converter, so it works on the plain organization model.
        /// </summary>
        public virtual Task<OrganizationModel> MoveOrganization(OrganizationModel organization, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginMoveOrganization(OrganizationConverter.Convert(organization), callback, null),
                (client, asyncResult) => OrganizationConverter.Convert(client.EndMoveOrganization(asyncResult)),
                error);
        }

        /// <summary>
        /// This is the Ex counterpart of MoveOrganization: both directions go through
        /// OrganizationExConverter.
        /// </summary>
        public virtual Task<OrganizationExModel> MoveOrganizationEx(OrganizationExModel organization, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginMoveOrganizationEx(OrganizationExConverter.Convert(organization), callback, null),
                (client, asyncResult) => OrganizationExConverter.Convert(client.EndMoveOrganizationEx(asyncResult)),
                error);
        }

        /// <summary>
        /// The xml string and parentId reach the service unchanged, and only the site is converted.
        /// The Select is deferred, so each organization is converted when the caller enumerates the
        /// result, not when the task completes.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationModel>> ImportOrganizationsFromXmlToParent(string xml, SiteModel site, int parentId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginImportOrganizationsFromXmlToParent(xml, SiteConverter.Convert(site), parentId, callback, null),
                (client, asyncResult) => client.EndImportOrganizationsFromXmlToParent(asyncResult).Select(item => OrganizationConverter.Convert(item)),
                error);
        }

        /// <summary>
        /// Mirrors ImportOrganizationsFromXmlToParent, but requests and converts the Ex
        /// organization contracts.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationExModel>> ImportOrganizationsExFromXmlToParent(string xml, SiteModel site, int parentId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginImportOrganizationsExFromXmlToParent(xml, SiteConverter.Convert(site), parentId, callback, null),
                (client, asyncResult) => client.EndImportOrganizationsExFromXmlToParent(asyncResult).Select(item => OrganizationExConverter.Convert(item)),
                error);
        }

        /// <summary>
        /// Has no error parameter, so FromAsync gets only the two delegates. orgIds goes to the
        /// service as given.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationModel>> GetOrganizationsByIds(ICollection<int> orgIds, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationsByIds(orgIds, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndGetOrganizationsByIds(asyncResult).Select(item => OrganizationConverter.Convert(item)));
        }

        /// <summary>
        /// Mirrors GetOrganizationsByIds, converting each returned item with
        /// OrganizationExConverter.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationExModel>> GetOrganizationsExByIds(ICollection<int> orgIds, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationsExByIds(orgIds, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndGetOrganizationsExByIds(asyncResult).Select(item => OrganizationExConverter.Convert(item)));
        }

        /// <summary>
        /// The numeric arguments 0 and int.MaxValue span the whole non-negative int range. The end
        /// call returns a wrapper, and only its Result items are converted to models.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationModel>> GetOrganizations(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizations(SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetOrganizations(asyncResult).Result.Select(item => OrganizationConverter.Convert(item)));
        }

        /// <summary>
        /// Uses the same 0 and int.MaxValue arguments and Result unwrapping as GetOrganizations,
        /// but for Ex organizations.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationExModel>> GetOrganizationsEx(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationsEx(SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetOrganizationsEx(asyncResult).Result.Select(item => OrganizationExConverter.Convert(item)));
        }

        /// <summary>
        /// The returned ids are passed through with no conversion. When capturedConsoleIds is
        /// omitted, null is forwarded to the service as is.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetOrganizationIdsByDeviceGuidAndConsoleIds(SiteModel site, Guid deviceId, string consoleId, IEnumerable<string> capturedConsoleIds = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationIdsByDeviceGuidAndConsoleIds(SiteConverter.Convert(site), deviceId, consoleId, capturedConsoleIds, callback, null),
                (client, asyncResult) => client.EndGetOrganizationIdsByDeviceGuidAndConsoleIds(asyncResult));
        }

        /// <summary>
        /// Takes the same arguments as the id lookup above, but returns converted organization
        /// models instead of bare ids.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationModel>> GetOrganizationsByDeviceGuidAndConsoleIds(SiteModel site, Guid deviceId, string consoleId, IEnumerable<string> capturedConsoleIds = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationsByDeviceGuidAndConsoleIds(SiteConverter.Convert(site), deviceId, consoleId, capturedConsoleIds, callback, null),
                (client, asyncResult) => client.EndGetOrganizationsByDeviceGuidAndConsoleIds(asyncResult).Select(item => OrganizationConverter.Convert(item)));
        }

        /// <summary>
        /// Mapping goes through AutoMapper's static Mapper.Map method group instead of a converter
        /// class. It therefore needs a map from the returned contract type to
        /// OrganizationWithParentLightModel in AutoMapper's static configuration.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationWithParentLightModel>> GetOrganizationsUsingUniteAssignApplication(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationsUsingUniteAssignApplication(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndGetOrganizationsUsingUniteAssignApplication(asyncResult).Select(AutoMapper.Mapper.Map<OrganizationWithParentLightModel>));
        }

        /// <summary>
        /// Returns the service's int sequence directly, with no conversion step.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetOrganizationalRights(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationalRights(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndGetOrganizationalRights(asyncResult));
        }

        /// <summary>
        /// Works like the ToParent import but sends no parent id.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationModel>> ImportOrganizationsFromXml(string xml, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginImportOrganizationsFromXml(xml, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndImportOrganizationsFromXml(asyncResult).Select(item => OrganizationConverter.Convert(item)),
                error);
        }

        /// <summary>
        /// Converts the single returned contract with DeviceAddressConverter.
        /// </summary>
        public virtual Task<DeviceAddressModel> GetDeviceAddress(int deviceAddressId, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetDeviceAddress(deviceAddressId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => DeviceAddressConverter.Convert(client.EndGetDeviceAddress(asyncResult)));
        }

        /// <summary>
        /// deviceAddressIds is forwarded untouched, and each returned contract is converted lazily
        /// through Select.
        /// </summary>
        public virtual Task<IEnumerable<DeviceAddressModel>> GetDeviceAddresses(IEnumerable<int> deviceAddressIds, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetDeviceAddresses(deviceAddressIds, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndGetDeviceAddresses(asyncResult).Select(da => DeviceAddressConverter.Convert(da)));
        }

        /// <summary>
        /// state must not be null, because its Index and BatchCount are read when the begin
        /// delegate runs. For example, Index 0 and BatchCount 20 are sent as those two numbers.
        /// When filters is null, null is sent; otherwise each filter is converted into a new
        /// ObservableCollection. excludeBusyNumbers defaults to false.
        /// </summary>
        public virtual Task<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>> SearchDeviceAddresses(string pattern, SearchStateModel state, IEnumerable<DeviceAddressSearchFilterModel> filters, bool excludeBusyNumbers = false)
        {
            return FromAsync(
                (client, callback) => client.BeginSearchDeviceAddresses(pattern, state.Index, state.BatchCount, filters != null ? new System.Collections.ObjectModel.ObservableCollection<DeviceAddressSearchFilterDataContract>(filters.Select(filter => DeviceAddressSearchFilterConverter.Convert(filter))) : null, excludeBusyNumbers, callback, null),
                (client, asyncResult) =>
                {
                    // The whole response is kept because both parts of the tuple are built from
                    // it.
                    var result = client.EndSearchDeviceAddresses(asyncResult);
                    // SearchStateConverter reads the full response right away, giving the state
                    // the caller can pass into the next search. The device-address conversion
                    // stays deferred until the first item is enumerated.
                    return new Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>(result.Result.Select(deviceAddress => DeviceAddressConverter.Convert(deviceAddress)), SearchStateConverter.Convert(result));
                });
        }
    }
}
