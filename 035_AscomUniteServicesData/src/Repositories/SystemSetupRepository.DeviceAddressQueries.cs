/*
 * Reads device addresses for the repository: one method predicts which addresses would collide if
 * a module's prefix changed, and the others fetch one address by id or call id, a timestamp, a
 * paged batch for a site, or a set by ids. Each method opens its own Context on connectionString
 * and disposes it before returning. Each query is therefore materialized with ToList, Single or
 * similar, and converted to data contracts inside the using block.
 */
using System.Collections.Generic;

using System.Linq;

using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Collects the other modules in the same site that already use newPrefix. It then compares
        /// what this module and those modules address on two levels: user main-address and group
        /// call ids, and Unite addresses built from device addresses and reduced to sub-addresses.
        /// Values found on both sides are returned.
        /// </summary>
        public virtual IEnumerable<string> GetConflictingDeviceAddressesIfPrefixIsChangedForModule(int moduleId, string newPrefix)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws when moduleId does not exist.
                var module = context.Modules.Single(m => m.Id == moduleId);
                var siteId = module.Site.Id;
                // A null prefix is treated as empty, so the filter below also matches modules
                // whose stored Prefix is null.
                newPrefix = newPrefix ?? string.Empty;
                // The module itself is always included whatever its prefix, so its IP lands in the
                // dictionary. ToList comes before GetModuleIp so that the IP lookup runs in memory
                // on the fetched Url values.
                var moduleWithNewPrefixOrModuleToChange = context.Modules.Where(m => m.Id == moduleId || ((m.Prefix == newPrefix || (m.Prefix == null && newPrefix == string.Empty)) && m.Site.Id == siteId))
                                                                         .Select(m => new { m.Id, Url = m.Url })
                                                                         .ToList()
                                                                         .Select(m => new { m.Id, Ip = GetModuleIp(m.Url) });

                // Maps module id to IP; ToUniteAddress uses it to build addresses for both sides.
                var modulesWithIp = moduleWithNewPrefixOrModuleToChange.ToDictionary(item => item.Id, item => item.Ip);
                // Example: module 5 moving to prefix "A" while modules 7 and 9 of the site already
                // use "A" gives keys {5, 7, 9} and otherModuleIds [7, 9].
                var otherModuleIds = modulesWithIp.Where(m => m.Key != moduleId).Select(item => item.Key).ToList();

                // With no other module on the prefix nothing can collide, so the remaining queries
                // are skipped.
                if (!otherModuleIds.Any())
                {
                    return Enumerable.Empty<string>();
                }

                // Addresses of the other modules, converted after ToList because ToUniteAddress
                // needs the IP dictionary.
                var siteDeviceAdresses = context.DeviceAddresses.Where(da => da.Site.Id == siteId && otherModuleIds.Contains(da.DeviceTypeWithCategory.Category.Module.Id))
                                                                .Select(da => new {
                                                                       da.NumberAddress,
                                                                       ModuleId = da.DeviceTypeWithCategory.Category.Module.Id,
                                                                       da.DeviceTypeWithCategory.Category.Ip,
                                                                       da.DeviceTypeWithCategory.Category.Service
                                                                       })
                                                                .ToList()
                                                                .Select(item => ToUniteAddress(item.NumberAddress, item.Ip, item.Service, item.ModuleId, modulesWithIp));

                // Call ids of site users whose main device address belongs to one of the other
                // modules. The query stays deferred until the final ToList.
                var managementCallIdsOfUsers = context.Users.Where(user => user.Site.Id == siteId &&
                                                                           user.DeviceAddresses.Any(da => da.IsUserMainDeviceAddress &&
                                                                                                          otherModuleIds.Contains(da.DeviceTypeWithCategory.Category.Module.Id)))
                                                            .Select(user => user.CallId);

                var managementCallIdOfGroups = context.MessagingGroups.Where(group => group.Module.Site.Id == siteId && otherModuleIds.Contains(group.Module.Id))
                                                                      .Select(group => group.CallId);

                // Union also removes duplicate call ids between users and groups.
                var managementCallIdsAffectedByChange = managementCallIdsOfUsers.Union(managementCallIdOfGroups);

                // Same projection as above, but for the module whose prefix changes.
                var moduleDeviceAddresses = context.DeviceAddresses.Where(da => da.Site.Id == siteId && moduleId == da.DeviceTypeWithCategory.Category.Module.Id)
                                                                   .Select(da => new {
                                                                          da.NumberAddress,
                                                                          ModuleId = da.DeviceTypeWithCategory.Category.Module.Id,
                                                                          da.DeviceTypeWithCategory.Category.Ip,
                                                                          da.DeviceTypeWithCategory.Category.Service
                                                                          })
                                                                   .ToList()
                                                                   .Select(item => ToUniteAddress(item.NumberAddress, item.Ip, item.Service, item.ModuleId, modulesWithIp));

                var mainDeviceAddressesOfUsers = context.Users.Where(user => user.Site.Id == siteId &&
                                                                     user.DeviceAddresses.Any(da => da.IsUserMainDeviceAddress && moduleId == da.DeviceTypeWithCategory.Category.Module.Id))
                                                              .Select(user => user.CallId);

                var callIdOfgroups = context.MessagingGroups.Where(group => group.Module.Site.Id == siteId && moduleId == group.Module.Id)
                                                            .Select(group => group.CallId);

                var mainDeviceAddressesAffectedByChange = mainDeviceAddressesOfUsers.Union(callIdOfgroups);

                // A conflict is either a call id present on both sides or a Unite address present
                // on both sides, reported by its sub-address. ToList runs every deferred query
                // while the context is still open.
                var conflictingAddresses = managementCallIdsAffectedByChange.Intersect(mainDeviceAddressesAffectedByChange)
                                                                               .Union(siteDeviceAdresses.Intersect(moduleDeviceAddresses).Select(GetSubAddressFromUniteAddress))
                                                                               .ToList();
                return conflictingAddresses;
            }
        }

        public virtual DeviceAddressDataContract GetDeviceAddress(int id)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws when no address has this id; GetDeviceAddressIfExist returns null
                // instead.
                return DeviceAddressConverter.Convert(AddDefaultIncludes(context.DeviceAddresses).Single(item => item.Id == id));
            }
        }

        public virtual byte[] GetDeviceAddressTimestamp(int id)
        {
            using (var context = new Context(connectionString))
            {
                // Loads the entity without default includes and returns only its Timestamp bytes.
                return context.DeviceAddresses.Single(item => item.Id == id).Timestamp;
            }
        }

        public virtual DeviceAddressDataContract GetDeviceAddressByCallId(string callId)
        {
            using (var context = new Context(connectionString))
            {
                // Returns null when no address has this call id, but throws if several share it.
                var deviceAddress = AddDefaultIncludes(context.DeviceAddresses).SingleOrDefault(item => item.CallId == callId);
                return deviceAddress == null ? null : DeviceAddressConverter.Convert(deviceAddress);
            }
        }

        public virtual DeviceAddressDataContract GetDeviceAddressIfExist(int id)
        {
            using (var context = new Context(connectionString))
            {
                // FirstOrDefault yields null for a missing id rather than throwing.
                var deviceAddress = AddDefaultIncludes(context.DeviceAddresses).FirstOrDefault(item => item.Id == id);
                return deviceAddress == null ? null : DeviceAddressConverter.Convert(deviceAddress);
            }
        }

        public virtual DeviceAddressSearchResultDataContract GetDeviceAddresses(int siteId, int index, int batchCount)
        {
            // The requested batch size passes through LimitBatchCount before paging.
            var boundedBatchCount = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var deviceAddressesOfSite = AddDefaultIncludes(context.DeviceAddresses.AsQueryable())
                    .Where(da => da.Site.Id == siteId);

                // Ordering by Id keeps Skip/Take pages stable between calls.
                var deviceAddresses = deviceAddressesOfSite
                    .OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(boundedBatchCount);

                // Index is where the next page starts: index 20 with 15 rows returned gives 35.
                // The page query runs twice, once for Count and once for ToList, and TotalCount
                // counts all of the site's addresses.
                var result = new DeviceAddressSearchResultDataContract
                {
                    Index = index + deviceAddresses.Count(),
                    TotalCount = deviceAddressesOfSite.Count(),
                    BatchCount = boundedBatchCount,
                    Result = deviceAddresses.ToList().Select(item => DeviceAddressConverter.Convert(item)).ToList()
                };
                return result;
            }
        }

        public virtual IEnumerable<DeviceAddressDataContract> GetDeviceAddresses(IEnumerable<int> ids)
        {
            using (var context = new Context(connectionString))
            {
                // Ids with no matching row are skipped silently, so the result may be shorter than
                // ids. Its order follows the database, not the input.
                var deviceAddresses = AddDefaultIncludes(context.DeviceAddresses)
                    .Where(da => ids.Contains(da.Id))
                    .ToList()
                    .Select(da => DeviceAddressConverter.Convert(da))
                    .ToList();
                return deviceAddresses;
            }
        }
    }
}
