/*
 * Stages records reported by a module in Entity Framework tables and imports them into the live
 * Users, DeviceAddresses and MessagingGroups tables. The staged records are sync users with their
 * sync devices, plus sequential, multicast and broadcast sync messaging groups with their members.
 * Each public method opens and disposes its own Context from the shared connection string, makes
 * at most one SaveChanges call and returns data contracts built by the converters, so no tracked
 * entity outlives a call. Imports of sync users, sequential groups and multicast groups create the
 * live row and set IsImported in the same save, and the search and remaining-category queries
 * filter on that flag. The Assert methods only read and throw domain exceptions, so they can gate
 * an import when called before it. Searches compose LinqKit predicates, cap the page size with
 * maxBatchCount and return the next index with a total count for paging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using LinqKit;
using LinqKit.Core;
using Ascom.Unite.Services.Exceptions;
using System.Configuration;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <remarks>
    /// Inherit from this class if this repository needs to combine multiple API's.
    /// </remarks>
    public class SynchronizationRepository : Repository
    {
        /// <summary>
        /// Upper bound on page size for every search method; LimitBatchCount takes the smaller of
        /// this and the caller's batchCount. It is set once in the constructor and never changed
        /// afterwards.
        /// </summary>
        private readonly int maxBatchCount;

        /// <summary>
        /// Reads the connection string named "Context" from the application configuration and caps
        /// pages at 100 rows. If no such entry exists, the indexer returns null and reading
        /// ConnectionString throws NullReferenceException.
        /// </summary>
        public SynchronizationRepository()
            : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString, 100)
        {
        }

        /// <summary>
        /// Uses the given connection string with the same default cap of 100 rows per search page.
        /// </summary>
        public SynchronizationRepository(string connectionString)
            : this(connectionString, 100)
        {
        }

        /// <summary>
        /// The other constructors chain here. The connection string goes to the base Repository,
        /// and each method reads it back through this.connectionString to open a fresh Context. A
        /// maxBatchCount of zero makes every search return an empty page, because Take(0) yields
        /// nothing.
        /// </summary>
        public SynchronizationRepository(string connectionString, int maxBatchCount)
            : base(connectionString)
        {
            this.maxBatchCount = maxBatchCount;
        }

        /// <summary>
        /// Read-only view of the page-size cap, so callers can tell the largest batch a search will
        /// return.
        /// </summary>
        public int MaxBatchCount => maxBatchCount;

        //
        // SYNCUSER
        //

        public virtual SyncUserDataContract GetSyncUser(int id)
        {
            // The context is disposed at the end of each method, so entities loaded here are not
            // tracked across calls, and callers only ever see converter-built contracts.
            using (var context = new Context(this.connectionString))
            {
                // Single throws InvalidOperationException when no sync user has this id, so a
                // missing row surfaces as an exception rather than null.
                return SyncUserConverter.Convert(context.SyncUsers.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Matches a live user by UusId, the module user id written by UpdateUserUusIdAndCallId.
        /// The user must also belong to the module, either through a device address whose category
        /// lives in the module or through a shared device type of that module. SingleOrDefault
        /// gives false when nothing matches, but throws InvalidOperationException if two users
        /// qualify.
        /// </summary>
        public virtual bool GetDoesUserExistByModuleUserId(int moduleUserId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.Users
                    .Where(item => item.UusId == moduleUserId)
                    .SingleOrDefault(item =>
                        item.DeviceAddresses.Any(deviceAddress => deviceAddress.DeviceTypeWithCategory.Category.Module.Id == moduleId) ||
                        item.SharedDeviceTypeWithCategories.Any(dtwc => dtwc.Category.Module.Id == moduleId)
                    ) != null;
            }
        }

        /// <summary>
        /// Uses the same filter as GetDoesUserExistByModuleUserId but with Single, so it throws
        /// when no user matches. The Include calls eager-load device addresses, organizations and
        /// shared device types while the context is still open, before the converter reads them.
        /// </summary>
        public virtual UserDataContract GetUserByModuleUserId(int moduleUserId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return UserConverter.ConvertWithoutImage(context.Users
                    .Where(item => item.UusId == moduleUserId)
                    .Include(u => u.DeviceAddresses)
                    .Include(u => u.Organizations)
                    .Include(u => u.SharedDeviceTypeWithCategories)
                    .Single(item =>
                        item.DeviceAddresses.Any(deviceAddress => deviceAddress.DeviceTypeWithCategory.Category.Module.Id == moduleId) ||
                        item.SharedDeviceTypeWithCategories.Any(dtwc => dtwc.Category.Module.Id == moduleId)
                    ));
            }
        }

        /// <summary>
        /// Checks the live MessagingGroups table rather than the sync tables, for a group of the
        /// given send kind in the module. The enum is cast to int because SendKind is stored as an
        /// integer. It throws if two groups of that kind in the module share the id.
        /// </summary>
        public virtual bool GetDoesMessagingGroupExistByModuleMessagingGroupId(string moduleMessagingGroupId, MessagingGroupSendKindDataContract sendKind, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.MessagingGroups
                    .Where(item => item.Module.Id == moduleId && item.SendKind == (int)sendKind)
                    .SingleOrDefault(item =>
                        item.ModuleMessagingGroupId == moduleMessagingGroupId) != null;
            }
        }

        /// <summary>
        /// Existence test for a staged sync user keyed by the pair (module, ModuleUserId); it gives
        /// false on no match and throws if the pair is duplicated.
        /// </summary>
        public virtual bool GetDoesSyncUserExistByModuleUserId(int moduleUserId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.SyncUsers
                    .SingleOrDefault(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleUserId == moduleUserId) != null;
            }
        }

        /// <summary>
        /// Fetch counterpart of GetDoesSyncUserExistByModuleUserId; Single throws when the pair is
        /// absent, so callers that may face absence use the existence check first.
        /// </summary>
        public virtual SyncUserDataContract GetSyncUserByModuleUserId(int moduleUserId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return SyncUserConverter.Convert(context.SyncUsers
                    .Single(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleUserId == moduleUserId));
            }
        }

        /// <summary>
        /// Populate copies the contract onto a new entity. The module is then loaded in this same
        /// context and attached, so Entity Framework links the existing row instead of treating it
        /// as new. The result is converted after SaveChanges, so it includes any values set during
        /// the save.
        /// </summary>
        public virtual SyncUserDataContract AddSyncUser(SyncUserDataContract syncUser, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = new SyncUser();
                SyncUserConverter.Populate(model, syncUser);

                var module = context.Modules.Single(item => item.Id == moduleId);
                model.Module = module;

                context.SyncUsers.Add(model);
                context.SaveChanges();

                return SyncUserConverter.Convert(model);
            }
        }

        /// <summary>
        /// Loads the tracked row by the contract's Id and overwrites it via Populate; nothing is
        /// saved if Single throws for an unknown Id, and the module link is left as it was.
        /// </summary>
        public virtual SyncUserDataContract UpdateSyncUser(SyncUserDataContract syncUser)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncUsers.Single(item => item.Id == syncUser.Id);
                SyncUserConverter.Populate(model, syncUser);
                context.SaveChanges();

                return SyncUserConverter.Convert(model);
            }
        }

        /// <summary>
        /// The device ids are read into a list before the loop, so the deletions run over a fixed
        /// snapshot of ids. Each device is then marked Deleted, and all deletions reach the
        /// database in one SaveChanges. The sync user itself stays, and a user without devices
        /// leads to a save with no changes.
        /// </summary>
        public virtual void DeleteSyncUserSyncDevices(int syncUserId)
        {
            using (var context = new Context(this.connectionString))
            {
                foreach (var syncDeviceId in context.SyncUsers.Single(item => item.Id == syncUserId).SyncDevices.Select(item => item.Id).ToList())
                {
                    var syncDecice = context.SyncDevices.Single(item => item.Id == syncDeviceId);
                    context.Entry(syncDecice).State = EntityState.Deleted;
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Single throws for an unknown id, so deleting the same device twice fails on the second
        /// call.
        /// </summary>
        public virtual void DeleteSyncDevice(int syncDeviceId)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncDevices.Single(item => item.Id == syncDeviceId);
                context.Entry(model).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Marks only the sync user as Deleted; DeleteSyncUserSyncDevices is the method here that
        /// removes its devices explicitly.
        /// </summary>
        public virtual void DeleteSyncUser(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncUsers.Single(item => item.Id == id);
                context.Entry(model).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        //
        // SYNCDEVICE
        //

        public virtual SyncDeviceDataContract GetSyncDevice(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Fetch by key; throws InvalidOperationException for an unknown id.
                return SyncDeviceConverter.Convert(context.SyncDevices.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Mirrors AddSyncUser: populate a new entity, attach the owning sync user loaded from this
        /// context, insert, and convert after the save.
        /// </summary>
        public virtual SyncDeviceDataContract AddSyncDevice(SyncDeviceDataContract syncDevice, int syncUserId)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = new SyncDevice();
                SyncDeviceConverter.Populate(model, syncDevice);

                var syncUser = context.SyncUsers.Single(item => item.Id == syncUserId);
                model.SyncUser = syncUser;

                context.SyncDevices.Add(model);
                context.SaveChanges();

                return SyncDeviceConverter.Convert(model);
            }
        }

        /// <summary>
        /// Determines whether users exist for a sycn site
        /// </summary>
        /// <param name="siteId">
        /// The id of the site
        /// </param>
        /// <returns>
        /// True if there are any uses for the sync site, false otherwise
        /// </returns>
        public virtual bool UsersExist(int siteId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Runs against the live Users table; an unknown site id gives false rather than an
                // exception.
                return context.Users.Any(item => item.Site.Id == siteId);
            }
        }

        /// <summary>
        /// Determines whether device addresses exist for a site
        /// </summary>
        /// <param name="siteId">
        /// The id of the site
        /// </param>
        /// <returns>
        /// True if there are any device addresses for the site, false otherwise
        /// </returns>
        public virtual bool DeviceAddressesExist(int siteId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Any stops at the first match and loads no entities; an unknown site id gives
                // false.
                return context.DeviceAddresses.Any(item => item.Site.Id == siteId);
            }
        }

        /// <summary>
        /// Determines whether messaging groups exist for a syncsite
        /// </summary>
        /// <param name="sendKind">
        /// The kind of messaging group
        /// </param>
        /// <param name="siteId">
        /// The id of the sync site
        /// </param>
        /// <returns>
        /// True if there are any messaging groups for the sync site, false otherwise
        /// </returns>
        public virtual bool MessagingGroupsExist(MessagingGroupSendKindDataContract sendKind, int siteId)
        {
            using (var context = new Context(this.connectionString))
            {
                // The site is reached through each group's module, so groups from every module on
                // the site count; SendKind is stored as an int, hence the cast.
                return context.MessagingGroups.Where(item => item.Module.Site.Id == siteId).Any(item => item.SendKind == (int)sendKind);
            }
        }

        public virtual bool UserHasExistingDevices(int syncUserId)
        {
            using (var context = new Context(this.connectionString))
            {
                // The ModuleCategoryId values of all categories, from every module, are loaded
                // into memory. The sync user's devices are then compared in memory, and the result
                // is true when at least one device's ModuleCategoryId appears in that list.
                // Example: known values 3 and 8 with devices in 8 and 12 give true; devices only
                // in 12 give false; a user with no devices gives false.
                var existingCategories = context.Categories.Select(c => c.ModuleCategoryId).ToList();
                var syncUser = context.SyncUsers.Single(u => u.Id == syncUserId);
                return syncUser.SyncDevices.Select(c => c.ModuleCategoryId).Any(existingCategories.Contains);
            }
        }

        public virtual void AssertModuleSynchronizationFaults(int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Only ModuleFaults rows of kind Synchronization for this module count. The query
                // is not materialized, so Any and Count each run against the database, and the
                // number in the message comes from the second query.
                var faults = context.ModuleFaults.Where(item => item.Module.Id == moduleId).Where(item => item.Kind == (int)ModuleFaultKindDataContract.Synchronization);
                if (faults.Any())
                {
                    throw new Exceptions.ModuleFaultedException(string.Format(CultureInfo.InvariantCulture, "Import is not permitted when the module ({0}) contains {1} synchronization faults.", moduleId, faults.Count()));
                }
            }
        }

        /// <summary>
        /// Builds a live user from a staged sync user and sets IsImported on the sync user. Both
        /// changes are committed by one SaveChanges, which Entity Framework runs in a single
        /// transaction, so a failure leaves neither change behind.
        /// </summary>
        public virtual UserDataContract ImportUser(int syncUserId, bool isHidden)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncUser = context.SyncUsers.Single(item => item.Id == syncUserId);

                // Blank or whitespace UserName and NumericalUserId become null rather than empty
                // strings. The sync user's Password and Pin are copied unchanged into
                // PasswordHash2 and PinHash, and ExistsOnModule is set to true.
                var user = new User
                {
                    Firstname = syncUser.FirstName,
                    Lastname = syncUser.LastName,
                    Title = syncUser.Title,
                    Username = string.IsNullOrWhiteSpace(syncUser.UserName) ? null : syncUser.UserName,
                    IsHidden = isHidden,
                    PasswordHash2 = syncUser.Password,
                    PinHash = syncUser.Pin,
                    ExistsOnModule = true,
                    SipId = syncUser.SipId,
                    SipPassword = syncUser.SipPassword,
                    NumericalUserId = string.IsNullOrWhiteSpace(syncUser.NumericalUserId) ? null : syncUser.NumericalUserId
                };

                // Hidden users never receive shared device types. SharedServices is a
                // comma-separated list of category service names, and the entries are not trimmed,
                // so "A, B" yields " B", which would not equal a service named "B". Only device
                // types with ShareKind NotSharedIfAllSharedObserveSync whose category service is
                // listed get attached.
                if (!string.IsNullOrEmpty(syncUser.SharedServices) && !isHidden)
                {
                    var sharedServices = syncUser.SharedServices.Split(',');
                    foreach (var dataContract in context.DeviceTypeWithCategories
                        .Where(dtc => dtc.ShareKind == (int)ShareKindDataContract.NotSharedIfAllSharedObserveSync && sharedServices.Contains(dtc.Category.Service)))
                    {
                        user.SharedDeviceTypeWithCategories.Add(dataContract);
                    }
                }

                // The site is fetched by id from this context before it is assigned. Because the
                // id comes through syncUser.Module.Site, the sync user must have a module with a
                // site.
                user.Site = context.Sites.Single(item => item.Id == syncUser.Module.Site.Id);
                syncUser.IsImported = true;
                context.Users.Add(user);
                context.SaveChanges();

                return UserConverter.Convert(user);
            }
        }

        /// <summary>
        /// Creates a live device address for an imported user from one staged sync device. Three
        /// checks run before anything is built, and each throws InvalidOperationException. The sync
        /// user's module must equal the module of the target category, the device's
        /// ModuleCategoryId must equal the category's, and the requested kind must agree with the
        /// device type's shared flag. Nothing is saved if any check fails.
        /// </summary>
        public virtual DeviceAddressDataContract ImportDeviceAddress(int syncDeviceId, int syncUserId, int userId, int deviceTypeWithCategoryId, DeviceAddressKindDataContract deviceAddressKind)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncDevice = context.SyncDevices.Single(item => item.Id == syncDeviceId);
                var syncUser = context.SyncUsers.Single(item => item.Id == syncUserId);
                var deviceTypeWithCategory = context.DeviceTypeWithCategories.Single(item => item.Id == deviceTypeWithCategoryId);

                if (syncUser.Module.Id != deviceTypeWithCategory.Category.Module.Id)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Importing a device address with differing modules is not valid for sync device {0} (with module {1}) and device type with category {2} (with module {3}).", syncUser.Id, syncUser.Module.Id, deviceTypeWithCategory.Id, deviceTypeWithCategory.Category.Module.Id));
                }

                if (syncDevice.ModuleCategoryId != deviceTypeWithCategory.Category.ModuleCategoryId)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Importing a device address with differing module category ids is not valid for sync device {0} (with module category id {1}) and device type with category {2} (with module category id {3}).", syncDevice.Id, syncDevice.ModuleCategoryId, deviceTypeWithCategory.Id, deviceTypeWithCategory.Category.ModuleCategoryId));
                }

                // The left side is true only for a Shared address on a device type with ShareKind
                // SharedIfAllSharedObserveSynq, or for an Additional address on one with
                // NotSharedIfAllSharedObserveSync. It must equal IsShared. Example: a Regular
                // address makes the left side false, so it is accepted only for a non-shared
                // device type. A Shared address on a SharedIfAllSharedObserveSynq type is accepted
                // only if that type IsShared.
                if (((deviceAddressKind == DeviceAddressKindDataContract.Shared && deviceTypeWithCategory.ShareKind == (int)ShareKindDataContract.SharedIfAllSharedObserveSynq) ||
                    (deviceAddressKind == DeviceAddressKindDataContract.Additional && deviceTypeWithCategory.ShareKind == (int)ShareKindDataContract.NotSharedIfAllSharedObserveSync))
                    != deviceTypeWithCategory.IsShared)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Device address configuration is invalid with regards to its shared status for sync device {0} ({1}) with device type category {2} ({3}, share kind {4}).", syncDevice.Id, deviceAddressKind, deviceTypeWithCategory.Id, deviceTypeWithCategory.IsShared ? "shared" : "non shared", deviceTypeWithCategory.ShareKind));
                }

                // InputNumber and NumberAddress both take the device's SubAddress, and the kind
                // enum is stored as its int value.
                var deviceAddress = new DeviceAddress
                {
                    CallId = syncDevice.CallId,
                    InputNumber = syncDevice.SubAddress,
                    NumberAddress = syncDevice.SubAddress,
                    Kind = (int)deviceAddressKind
                };

                // InputNumberFormat is split on commas, with at most one space allowed on either
                // side, and the second part decides whether LocalNumber is filled. Example: "X ,
                // #" splits into "X" and "#", so LocalNumber gets the SubAddress, while "X,Y"
                // leaves it unset. A format with no comma has no second part, and ElementAt(1)
                // throws ArgumentOutOfRangeException.
                var localNumberFormat = Regex.Split(deviceTypeWithCategory.DeviceType.InputNumberFormat, "[ ]?,[ ]?").Select(item => item.Trim()).ElementAt(1);
                if (localNumberFormat == "#")
                {
                    deviceAddress.LocalNumber = syncDevice.SubAddress;
                }

                // Exactly one number plan must include the sync user's site; Single throws if none
                // or several do. Site and module come from the sync user rather than from
                // parameters.
                var user = context.Users.Single(item => item.Id == userId);
                var site = syncUser.Module.Site;
                var module = syncUser.Module;
                var numberPlan = context.NumberPlans.Single(item => item.Sites.Any(innerItem => innerItem.Id == site.Id));

                deviceAddress.Site = site;
                deviceAddress.DeviceTypeWithCategory = deviceTypeWithCategory;
                deviceAddress.NumberPlan = numberPlan;
                deviceAddress.User = user;
                // Only the device whose CallId equals the sync user's MainDeviceCallId becomes the
                // user's main device address, and every other imported device gets false. The
                // address is also linked to the sync user's module.
                deviceAddress.IsUserMainDeviceAddress = syncUser.MainDeviceCallId == syncDevice.CallId;
                deviceAddress.Modules.Add(module);

                // The address and all its links are inserted by one SaveChanges, and the contract
                // is converted after the save.
                context.DeviceAddresses.Add(deviceAddress);
                context.SaveChanges();

                return DeviceAddressConverter.Convert(deviceAddress);
            }
        }

        /// <summary>
        /// Copies the module's user id into UusId and the sync user's CallId onto the live user.
        /// UusId is the field that GetDoesUserExistByModuleUserId and GetUserByModuleUserId match
        /// on, so those lookups cannot find a user whose UusId was never set.
        /// </summary>
        public virtual UserDataContract UpdateUserUusIdAndCallId(int userId, int syncUserId)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncUser = context.SyncUsers.Single(item => item.Id == syncUserId);
                var user = context.Users.Single(item => item.Id == userId);

                user.UusId = syncUser.ModuleUserId;
                user.CallId = syncUser.CallId;

                context.SaveChanges();

                return UserConverter.Convert(user);
            }
        }

        /// <summary>
        /// Stores the given value as passed into Pin, a different field from the PinHash that
        /// ImportUser fills.
        /// </summary>
        public virtual UserDataContract UpdateUserPin(int userId, string pin)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = context.Users.Single(item => item.Id == userId);
                user.Pin = pin;

                context.SaveChanges();

                return UserConverter.Convert(user);
            }
        }

        /// <summary>
        /// Besides copying the contract, this reassigns the device to the given sync user, so the
        /// same call can move a device between staged users.
        /// </summary>
        public virtual SyncDeviceDataContract UpdateSyncDevice(SyncDeviceDataContract syncDevice, int syncUserId)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncDevices.Single(item => item.Id == syncDevice.Id);
                SyncDeviceConverter.Populate(model, syncDevice);

                var syncUser = context.SyncUsers.Single(item => item.Id == syncUserId);
                model.SyncUser = syncUser;

                context.SaveChanges();

                return SyncDeviceConverter.Convert(model);
            }
        }

        /// <summary>
        /// Only flips IsImported and creates no live user. That alone hides the sync user from
        /// SearchSyncUsersByModule and GetRemainingDeviceModuleCategoryIdsByModule, and lets
        /// SearchSyncUsersWithAdditionalDeviceByModule find it.
        /// </summary>
        public virtual SyncUserDataContract SetIsImported(int syncUserId)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncUser = context.SyncUsers.Single(item => item.Id == syncUserId);
                syncUser.IsImported = true;
                context.SaveChanges();

                return SyncUserConverter.Convert(syncUser);
            }
        }

        /// <summary>
        /// Changes the device type of a free-standing device address. It throws
        /// InvalidOperationException in four cases, checked in this order: the address belongs to a
        /// user; it is linked to any module; the new category's service differs from the current
        /// one; or the kind does not fit the new type's shared flag.
        /// </summary>
        public virtual DeviceAddressDataContract UpdateDeviceAddressDeviceTypeWithCategory(int deviceAddressId, int deviceTypeWithCategoryId)
        {
            using (var context = new Context(this.connectionString))
            {
                var deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);
                if (deviceAddress.User != null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "A device address device type with category can not be updated for device address {0} belonging to user {1}.", deviceAddressId, deviceAddress.User.Id));
                }

                if (deviceAddress.Modules.Any())
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "A device address device type with category can not be updated for device address {0} belonging to module {1}.", deviceAddressId, deviceAddress.Modules.First().Id));
                }

                var deviceTypeWithCategory = context.DeviceTypeWithCategories.Single(item => item.Id == deviceTypeWithCategoryId);
                var localDeviceType = deviceAddress.DeviceTypeWithCategory.Category.Service == deviceTypeWithCategory.Category.Service;
                if (!localDeviceType)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Updating a device type with category for a device address ({0}) is only supported if the service of the category corresponds.", deviceAddressId));
                }

                // && binds tighter than ||, so the check rejects two combinations: a Shared
                // address moving to a non-shared type, and a Regular address moving to a shared
                // type. Any other kind, such as Additional, passes whatever the target's IsShared
                // value.
                var localKind = !(deviceAddress.Kind == (int)DeviceAddressKindDataContract.Shared && !deviceTypeWithCategory.IsShared ||
                                  deviceAddress.Kind == (int)DeviceAddressKindDataContract.Regular && deviceTypeWithCategory.IsShared);

                if (!localKind)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Updating a device type with category for a device address ({0}) is only supported if the kind of the device type with category corresponds to the device kind.", deviceAddressId));
                }

                deviceAddress.DeviceTypeWithCategory = deviceTypeWithCategory;
                context.SaveChanges();

                return DeviceAddressConverter.Convert(deviceAddress);
            }
        }

        /// <summary>
        /// Runs four separate count queries, one per staged table, each filtered by module; rows
        /// count whether they are imported or not.
        /// </summary>
        public virtual SyncStatusDataContract GetSyncStatusByModule(int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return new SyncStatusDataContract
                {
                    SyncUserCount = context.SyncUsers.Count(item => item.Module.Id == moduleId),
                    SyncBroadcastMessagingGroupCount = context.SyncBroadcastMessagingGroups.Count(item => item.Module.Id == moduleId),
                    SyncMulticastMessagingGroupCount = context.SyncMulticastMessagingGroups.Count(item => item.Module.Id == moduleId),
                    SyncSequentialMessagingGroupCount = context.SyncSequentialMessagingGroups.Count(item => item.Module.Id == moduleId)
                };
            }
        }

        public virtual int[] GetRemainingDeviceModuleCategoryIdsByModule(int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Returns the distinct ModuleCategoryId values of main devices (CallId equal to
                // the owner's MainDeviceCallId) whose sync users in this module are not yet
                // imported. Example: two unimported users with main devices in category 4, plus an
                // imported one in 7, give [4]. An empty array means no unimported main device is
                // left.
                return context.SyncDevices
                    .Where(item => item.SyncUser.MainDeviceCallId == item.CallId && item.SyncUser.Module.Id == moduleId && !item.SyncUser.IsImported)
                    .Select(item => item.ModuleCategoryId)
                    .Distinct()
                    .ToArray();
            }
        }

        public virtual int[] GetRemainingAdditionalDeviceModuleCategoryIdsByModule(int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Covers non-main devices of every sync user in the module, imported or not, since
                // no IsImported filter applies here.
                return context.SyncDevices
                    .Where(item => item.SyncUser.MainDeviceCallId != item.CallId && item.SyncUser.Module.Id == moduleId)
                    .Select(item => item.ModuleCategoryId)
                    .Distinct()
                    .ToArray();
            }
        }

        public virtual int GetNumberOfSyncUsersWithoutDeviceByModule(int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Category ids are limited to this module and loaded into a list, which Entity
                // Framework turns into an IN list for Contains. A sync user counts if it has no
                // devices, or if at least one of its devices has a ModuleCategoryId not among
                // those ids. Example: module categories 1 and 2 with users holding devices [1], []
                // and [1, 5] give a count of 2.
                var categoryIds = context.Categories.Where(c => c.Module.Id == moduleId).Select(c => c.ModuleCategoryId).ToList();
                return context.SyncUsers.Count(item => item.Module.Id == moduleId && (item.SyncDevices.Count == 0 || item.SyncDevices.Select(c => c.ModuleCategoryId).Any(c => !categoryIds.Contains(c))));
            }
        }

        /// <summary>
        /// Pages through staged users of the module that are not yet imported.
        /// moduleCategoryIdFilter picks the category condition. 0 applies none, and -1 keeps users
        /// without devices or with a device in an unknown category. Any other value keeps users
        /// whose main device has that ModuleCategoryId.
        /// </summary>
        public virtual SyncUserSearchResultDataContract SearchSyncUsersByModule(int moduleId, string pattern, int index = 0, int batchCount = 10, int moduleCategoryIdFilter = 0)
        {
            SetSearchSyncUserPredicates(pattern, out var searchPattern, out var patternPredicate, out var orderBy);

            Expression<Func<SyncUser, bool>> categoryPredicate;
            if (moduleCategoryIdFilter == 0)
            {
                categoryPredicate = PredicateBuilder.True<SyncUser>();
            }
            else if (moduleCategoryIdFilter == -1)
            {
                // For -1 the known ids come from a short separate context and from the categories
                // of every module, unlike GetNumberOfSyncUsersWithoutDeviceByModule, which limits
                // them to this module.
                List<int> ids;
                using (var context = new Context(this.connectionString))
                {
                    ids = context.Categories.Select(c => c.ModuleCategoryId).ToList();
                }

                // Starting from False and OR-ing makes the result exactly the OR of the added
                // clauses, because False OR x equals x.
                categoryPredicate = PredicateBuilder.False<SyncUser>();
                categoryPredicate = PredicateBuilder.Or(categoryPredicate, user => user.SyncDevices.Count == 0);
                categoryPredicate = PredicateBuilder.Or(categoryPredicate, user => user.SyncDevices.Select(c => c.ModuleCategoryId).Any(c => !ids.Contains(c)));
            }
            else
            {
                // False OR "has a main device", then AND "main device category equals the filter",
                // reduces to the second clause with the first as a guard. Users whose
                // MainDeviceCallId matches none of their devices are left out.
                categoryPredicate = PredicateBuilder.False<SyncUser>();
                categoryPredicate = PredicateBuilder.Or(categoryPredicate, user => user.SyncDevices.Any(item => item.CallId == user.MainDeviceCallId));
                categoryPredicate = PredicateBuilder.And(categoryPredicate, user => user.SyncDevices.FirstOrDefault(item => item.CallId == user.MainDeviceCallId).ModuleCategoryId == moduleCategoryIdFilter);
            }

            using (var context = new Context(this.connectionString))
            {
                // Example: a batchCount of 250 with maxBatchCount 100 gives 100, while a
                // batchCount of 10 stays 10.
                var localBatchCount = this.LimitBatchCount(batchCount);

                // AsExpandable lets LinqKit expand the composed predicates before Entity Framework
                // translates them, since the invocation expressions produced by PredicateBuilder
                // are not translatable on their own. It has to come before the Where calls that
                // use those predicates.
                var users = context.SyncUsers
                    .Where(syncUser => syncUser.Module.Id == moduleId && !syncUser.IsImported)
                    .AsExpandable()
                    .Where(patternPredicate)
                    .Where(categoryPredicate);

                // Ordering comes before Skip and Take, which Entity Framework needs for paging. No
                // query runs yet; the database is hit at the Count and ToList calls below.
                var localUsers = searchPattern.OrderByDescending
                    ? users.OrderByDescending(orderBy).Skip(index).Take(localBatchCount)
                    : users.OrderBy(orderBy).Skip(index).Take(localBatchCount);

                // Index is where the next page starts: with index 20 and 7 rows returned it
                // becomes 27. TotalCount counts all matches and ignores paging. The page count,
                // the total and the page rows are each fetched by their own query.
                return new SyncUserSearchResultDataContract
                {
                    Index = index + localUsers.Count(),
                    TotalCount = users.Count(),
                    BatchCount = localBatchCount,
                    Result = localUsers
                        .ToList()
                        .Select(user => SyncUserConverter.Convert(user))
                        .ToList()
                };
            }
        }

        /// <summary>
        /// Uses the same paging as SearchSyncUsersByModule, but over sync users that are already
        /// imported. With filter 0 no category condition applies, -1 keeps users with no devices at
        /// all, and any other value keeps users owning at least one non-main device with that
        /// ModuleCategoryId.
        /// </summary>
        public virtual SyncUserSearchResultDataContract SearchSyncUsersWithAdditionalDeviceByModule(int moduleId, string pattern, int index = 0, int batchCount = 10, int moduleCategoryIdFilter = 0)
        {
            SetSearchSyncUserPredicates(pattern, out var searchPattern, out var patternPredicate, out var orderBy);

            Expression<Func<SyncUser, bool>> categoryPredicate;
            if (moduleCategoryIdFilter == 0)
            {
                categoryPredicate = PredicateBuilder.True<SyncUser>();
            }
            else if (moduleCategoryIdFilter == -1)
            {
                categoryPredicate = PredicateBuilder.False<SyncUser>();
                categoryPredicate = PredicateBuilder.Or(categoryPredicate, user => user.SyncDevices.Count == 0);
            }
            else
            {
                // The OR clause "has a non-main device" is implied by the AND clause, so the
                // combined predicate equals the second clause alone.
                categoryPredicate = PredicateBuilder.False<SyncUser>();
                categoryPredicate = PredicateBuilder.Or(categoryPredicate, user => user.SyncDevices.Any(item => item.CallId != user.MainDeviceCallId));
                categoryPredicate = PredicateBuilder.And(categoryPredicate, user => user.SyncDevices.Any(item => item.CallId != user.MainDeviceCallId && item.ModuleCategoryId == moduleCategoryIdFilter));
            }

            using (var context = new Context(this.connectionString))
            {
                var localBatchCount = this.LimitBatchCount(batchCount);

                var users = context.SyncUsers
                    .Where(syncUser => syncUser.Module.Id == moduleId && syncUser.IsImported)
                    .AsExpandable()
                    .Where(patternPredicate)
                    .Where(categoryPredicate);

                var localUsers = searchPattern.OrderByDescending
                    ? users.OrderByDescending(orderBy).Skip(index).Take(localBatchCount)
                    : users.OrderBy(orderBy).Skip(index).Take(localBatchCount);

                return new SyncUserSearchResultDataContract
                {
                    Index = index + localUsers.Count(),
                    TotalCount = users.Count(),
                    BatchCount = localBatchCount,
                    Result = localUsers
                        .ToList()
                        .Select(user => SyncUserConverter.Convert(user, moduleCategoryIdFilter))
                        .ToList()
                };
            }
        }

        /// <summary>
        /// Broadcast groups are searched by Description and CallId, and the pattern parts that are
        /// present are OR-ed. With no pattern, every group in the module matches. Unlike the
        /// sequential and multicast searches, there is no option to leave out imported groups.
        /// </summary>
        public virtual SyncBroadcastMessagingGroupSearchResultDataContract SearchSyncBroadcastMessagingGroupsByModule(int moduleId, string pattern, int index = 0, int batchCount = 10)
        {
            var searchPattern = new UserServiceSearchPattern(pattern);
            Expression<Func<SyncBroadcastMessagingGroup, bool>> patternPredicate;
            if (searchPattern.AllPatternsAreNullOrEmpty)
            {
                patternPredicate = PredicateBuilder.True<SyncBroadcastMessagingGroup>();
            }
            else
            {
                patternPredicate = PredicateBuilder.False<SyncBroadcastMessagingGroup>();
                if (!string.IsNullOrWhiteSpace(searchPattern.NamePattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.Description.Contains(searchPattern.NamePattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.CallIdPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.CallId.Contains(searchPattern.CallIdPattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.GenericPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.Description.Contains(searchPattern.GenericPattern) || messagingGroup.CallId.Contains(searchPattern.GenericPattern));
                }
            }

            // The sort defaults to Description. OrderByPattern is compared in upper case, so
            // "callid" and "CallId" both pick CallId, and any unrecognised value keeps
            // Description.
            Expression<Func<SyncBroadcastMessagingGroup, string>> orderBy = messagingGroup => messagingGroup.Description;
            if (!string.IsNullOrWhiteSpace(searchPattern.OrderByPattern))
            {
                switch (searchPattern.OrderByPattern.ToUpperInvariant())
                {
                    case "NAME":
                        orderBy = messagingGroup => messagingGroup.Description;
                        break;
                    case "CALLID":
                        orderBy = messagingGroup => messagingGroup.CallId;
                        break;
                }
            }

            using (var context = new Context(this.connectionString))
            {
                var localBatchCount = this.LimitBatchCount(batchCount);

                // The module filter and the pattern are written out separately for the page query
                // and for the TotalCount query, so a change to the filter has to be made in both.
                var localMessagingGroups =
                    searchPattern.OrderByDescending ?
                    context.SyncBroadcastMessagingGroups.AsExpandable().Where(item => item.Module.Id == moduleId).Where(patternPredicate).OrderByDescending(orderBy).Skip(index).Take(localBatchCount) :
                    context.SyncBroadcastMessagingGroups.AsExpandable().Where(item => item.Module.Id == moduleId).Where(patternPredicate).OrderBy(orderBy).Skip(index).Take(localBatchCount);

                return new SyncBroadcastMessagingGroupSearchResultDataContract
                {
                    Index = index + localMessagingGroups.Count(),
                    TotalCount = context.SyncBroadcastMessagingGroups.AsExpandable().Where(item => item.Module.Id == moduleId).Where(patternPredicate).Count(),
                    BatchCount = localBatchCount,
                    Result = localMessagingGroups
                        .ToList()
                        .Select(messagingGroup => SyncBroadcastMessagingGroupConverter.Convert(messagingGroup))
                        .ToList()
                };
            }
        }

        //
        // SyncSequentialMessagingGroup
        //

        public virtual SyncSequentialMessagingGroupDataContract GetSyncSequentialMessagingGroup(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Fetch by key; throws InvalidOperationException for an unknown id.
                return SyncSequentialMessagingGroupConverter.Convert(context.SyncSequentialMessagingGroups.Single(item => item.Id == id));
            }
        }

        public virtual SyncSequentialMessagingGroupMemberDataContract GetSyncSequentialMessagingGroupMember(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                return SyncSequentialMessagingGroupMemberConverter.Convert(context.SyncSequentialMessagingGroupMembers.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Matches members by CallId across the staged sequential groups of every module. Entities
        /// are listed before conversion so the converter runs in memory, and the final ToList fixes
        /// the result before the context is disposed.
        /// </summary>
        public virtual IEnumerable<SyncSequentialMessagingGroupMemberDataContract> GetSyncSequentialMessagingGroupMembersByCallId(string callId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.SyncSequentialMessagingGroupMembers.Where(x => x.CallId == callId).ToList().Select(x => SyncSequentialMessagingGroupMemberConverter.Convert(x)).ToList();
            }
        }

        /// <summary>
        /// New staged groups always start with IsImported false, whatever Populate copied from the
        /// contract.
        /// </summary>
        public virtual SyncSequentialMessagingGroupDataContract AddSyncSequentialMessagingGroup(SyncSequentialMessagingGroupDataContract syncSequentialMessagingGroup, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = new SyncSequentialMessagingGroup();
                SyncSequentialMessagingGroupConverter.Populate(model, syncSequentialMessagingGroup);
                model.IsImported = false;

                var module = context.Modules.Single(item => item.Id == moduleId);
                model.Module = module;

                context.SyncSequentialMessagingGroups.Add(model);
                context.SaveChanges();

                return SyncSequentialMessagingGroupConverter.Convert(model);
            }
        }

        /// <summary>
        /// Rejects a member whose ModuleMessagingGroupMemberId or CallId already appears in the
        /// group, throwing ArgumentException that names syncSequentialMessagingGroupId. The
        /// multicast counterpart throws InvalidOperationException for the same cases. Both checks
        /// run in memory over the group's members.
        /// </summary>
        public virtual SyncSequentialMessagingGroupMemberDataContract AddSyncSequentialMessagingGroupMember(SyncSequentialMessagingGroupMemberDataContract syncSequentialMessagingGroupMember, int syncSequentialMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                var group = context.SyncSequentialMessagingGroups.Single(item => item.Id == syncSequentialMessagingGroupId);

                if (group.MessagingGroupMembers.Any(item => item.ModuleMessagingGroupMemberId == syncSequentialMessagingGroupMember.ModuleMessagingGroupMemberId))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Messaging group with id {0} already contains a messaging group member with ModuleMessagingGroupMemberId {1}.", syncSequentialMessagingGroupId, syncSequentialMessagingGroupMember.ModuleMessagingGroupMemberId), nameof(syncSequentialMessagingGroupId));
                }

                if (group.MessagingGroupMembers.Any(item => item.CallId == syncSequentialMessagingGroupMember.CallId))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Messaging group with id {0} already contains a messaging group member with CallId {1}.", syncSequentialMessagingGroupId, syncSequentialMessagingGroupMember.CallId), nameof(syncSequentialMessagingGroupId));
                }

                var model = new SyncSequentialMessagingGroupMember();
                SyncSequentialMessagingGroupMemberConverter.Populate(model, syncSequentialMessagingGroupMember);

                // Add returns the entity it was given, and adding it to the group's collection
                // sets the relationship, so one SaveChanges inserts the member already linked.
                model = context.SyncSequentialMessagingGroupMembers.Add(model);
                group.MessagingGroupMembers.Add(model);

                context.SaveChanges();

                return SyncSequentialMessagingGroupMemberConverter.Convert(model);
            }
        }

        /// <summary>
        /// Deletes the multicast group memberships of every user who owns a device address in the
        /// category with this id, and returns the removed rows per group. Example: users 5 and 9
        /// have addresses in the category and group 3 holds rows 11 and 12 for them, giving {3:
        /// [11, 12]}. With no matches the dictionary is empty.
        /// </summary>
        public virtual Dictionary<int, List<int>> RemoveMulticastGroupUsersByCategory(int id)
        {
            var syncCategoryUsers = new Dictionary<int, List<int>>();
            using (var context = new Context(this.connectionString))
            {
                // Addresses without a category or without a user are skipped. A user with several
                // addresses in the category appears more than once in the array, which Contains
                // tolerates.
                var users = context.DeviceAddresses.Where(da => da.DeviceTypeWithCategory.Category != null && da.DeviceTypeWithCategory.Category.Id == id && da.User != null).Select(da => da.User.Id).ToArray();
                foreach (var messagingGroupUser in context.MessagingGroupUsers.Where(mgu => mgu.MessagingGroup.SendKind == (int)MessagingGroupSendKindDataContract.Multicast && users.Contains(mgu.User.Id)))
                {
                    // Each membership id is recorded before its entity is marked Deleted, and all
                    // deletions are saved together after the loop.
                    if (!syncCategoryUsers.ContainsKey(messagingGroupUser.MessagingGroup.Id))
                    {
                        syncCategoryUsers.Add(messagingGroupUser.MessagingGroup.Id, new List<int>());
                    }

                    syncCategoryUsers[messagingGroupUser.MessagingGroup.Id].Add(messagingGroupUser.Id);
                    context.Entry(messagingGroupUser).State = EntityState.Deleted;
                }

                context.SaveChanges();
            }

            return syncCategoryUsers;
        }

        /// <summary>
        /// Marks every member of the group Deleted as the query streams, then saves once. An
        /// unknown group id deletes nothing, and the group row itself is kept.
        /// </summary>
        public virtual void RemoveAllMembersFromSyncSequentialMessagingGroup(int groupId)
        {
            using (var context = new Context(this.connectionString))
            {
                foreach (var item in context.SyncSequentialMessagingGroupMembers.Where(item => item.SyncSequentialMessagingGroup.Id == groupId))
                {
                    context.Entry(item).State = EntityState.Deleted;
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Loads the row by the contract's Id and overwrites it with Populate; Single throws for an
        /// unknown Id before anything changes.
        /// </summary>
        public virtual SyncSequentialMessagingGroupDataContract UpdateSyncSequentialMessagingGroup(SyncSequentialMessagingGroupDataContract syncSequentialMessagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncSequentialMessagingGroups.Single(item => item.Id == syncSequentialMessagingGroup.Id);
                SyncSequentialMessagingGroupConverter.Populate(model, syncSequentialMessagingGroup);
                context.SaveChanges();

                return SyncSequentialMessagingGroupConverter.Convert(model);
            }
        }

        public virtual void DeleteSyncSequentialMessagingGroup(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws for an unknown id, so nothing is marked Deleted in that case.
                var model = context.SyncSequentialMessagingGroups.Single(item => item.Id == id);
                context.Entry(model).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        public virtual void DeleteSyncSequentialMessagingGroupMember(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Same pattern as the other deletes: load by key, mark Deleted, save once.
                var model = context.SyncSequentialMessagingGroupMembers.Single(item => item.Id == id);
                context.Entry(model).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Determines whether any sequential messaging groups exist for a module
        /// </summary>
        /// <param name="moduleId">
        /// The module id of the module
        /// </param>
        /// <returns>
        /// True if messaging groups exist, false otherwise
        /// </returns>
        public virtual bool SequentialMessagingGroupsExist(int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Looks at live imported groups in MessagingGroups, not at
                // SyncSequentialMessagingGroups.
                return context.MessagingGroups.Any(item => item.Module.Id == moduleId && item.SendKind == (int)MessagingGroupSendKindDataContract.Sequential);
            }
        }

        /// <summary>
        /// Existence test over staged sequential groups keyed by module and module group id; it
        /// gives false on no match and throws if two rows share the pair.
        /// </summary>
        public virtual bool GetDoesSyncSequentialMessagingGroupExistByModuleIdAndModuleMessagingGroupId(int moduleId, string moduleSequentialMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.SyncSequentialMessagingGroups
                    .SingleOrDefault(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleMessagingGroupId == moduleSequentialMessagingGroupId) != null;
            }
        }

        public virtual SyncSequentialMessagingGroupDataContract GetSyncSequentialMessagingGroupByModuleIdAndModuleMessagingGroupId(int moduleId, string moduleSequentialMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Fetch counterpart of the existence test above; Single throws when the pair is
                // missing.
                return SyncSequentialMessagingGroupConverter.Convert(context.SyncSequentialMessagingGroups
                    .Single(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleMessagingGroupId == moduleSequentialMessagingGroupId));
            }
        }

        /// <summary>
        /// Works like the broadcast search, plus excludeImportedGroups. That filter is appended
        /// before ordering, so TotalCount also leaves imported groups out.
        /// </summary>
        public virtual SyncSequentialMessagingGroupSearchResultDataContract SearchSyncSequentialMessagingGroupsByModule(int moduleId, string pattern, int index = 0, int batchCount = 10, bool excludeImportedGroups = false)
        {
            var searchPattern = new UserServiceSearchPattern(pattern);
            Expression<Func<SyncSequentialMessagingGroup, bool>> patternPredicate;
            if (searchPattern.AllPatternsAreNullOrEmpty)
            {
                patternPredicate = PredicateBuilder.True<SyncSequentialMessagingGroup>();
            }
            else
            {
                patternPredicate = PredicateBuilder.False<SyncSequentialMessagingGroup>();
                if (!string.IsNullOrWhiteSpace(searchPattern.NamePattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.Description.Contains(searchPattern.NamePattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.CallIdPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.CallId.Contains(searchPattern.CallIdPattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.GenericPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.Description.Contains(searchPattern.GenericPattern) || messagingGroup.CallId.Contains(searchPattern.GenericPattern));
                }
            }

            Expression<Func<SyncSequentialMessagingGroup, string>> orderBy = messagingGroup => messagingGroup.Description;
            if (!string.IsNullOrWhiteSpace(searchPattern.OrderByPattern))
            {
                switch (searchPattern.OrderByPattern.ToUpperInvariant())
                {
                    case "NAME":
                        orderBy = messagingGroup => messagingGroup.Description;
                        break;
                    case "CALLID":
                        orderBy = messagingGroup => messagingGroup.CallId;
                        break;
                }
            }

            using (var context = new Context(this.connectionString))
            {
                var localBatchCount = this.LimitBatchCount(batchCount);

                var messagingGroups = context.SyncSequentialMessagingGroups
                    .AsExpandable()
                    .Where(item => item.Module.Id == moduleId)
                    .Where(patternPredicate);

                if (excludeImportedGroups)
                {
                    messagingGroups = messagingGroups.Where(item => !item.IsImported);
                }

                var localMessagingGroups =
                    searchPattern.OrderByDescending
                        ? messagingGroups.OrderByDescending(orderBy).Skip(index).Take(localBatchCount)
                        : messagingGroups.OrderBy(orderBy).Skip(index).Take(localBatchCount);

                return new SyncSequentialMessagingGroupSearchResultDataContract
                {
                    Index = index + localMessagingGroups.Count(),
                    TotalCount = messagingGroups.Count(),
                    BatchCount = localBatchCount,
                    Result = localMessagingGroups
                        .ToList()
                        .Select(messagingGroup => SyncSequentialMessagingGroupConverter.Convert(messagingGroup))
                        .ToList()
                };
            }
        }

        /// <summary>
        /// Creates a live sequential group that takes CallId, Description as Name, the module group
        /// id, the module and PermitDiversion from the staged one. The staged group is marked
        /// imported in the same save, and members are not copied here.
        /// </summary>
        public virtual MessagingGroupDataContract ImportSequentialMessagingGroup(int syncSequentialMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncSequentialMessagingGroup = context.SyncSequentialMessagingGroups.Single(item => item.Id == syncSequentialMessagingGroupId);

                var created = new MessagingGroup
                {
                    CallId = syncSequentialMessagingGroup.CallId,
                    Name = syncSequentialMessagingGroup.Description,
                    ModuleMessagingGroupId = syncSequentialMessagingGroup.ModuleMessagingGroupId,
                    Module = syncSequentialMessagingGroup.Module,
                    PermitDiversion = syncSequentialMessagingGroup.PermitDiversion,
                    SendKind = (int)MessagingGroupSendKindDataContract.Sequential
                };

                context.MessagingGroups.Add(created);
                syncSequentialMessagingGroup.IsImported = true;
                context.SaveChanges();

                return MessagingGroupConverter.Convert(created);
            }
        }

        /// <summary>
        /// The out list is created before the context opens, so callers always get a list. It is
        /// empty when every listed category is a broadcast category or when no ids are stored. Name
        /// falls back to the staged Description only when it is null; an empty name is kept.
        /// </summary>
        public virtual MessagingGroupDataContract ImportBroadcastMessagingGroup(int syncBroadcastMessagingGroupId, string name, out List<CategoryDataContract> nonBroadcastCategoriesInSyncBroadcastMessagingGroup)
        {
            nonBroadcastCategoriesInSyncBroadcastMessagingGroup = new List<CategoryDataContract>();
            using (var context = new Context(this.connectionString))
            {
                var syncBroadcastMessagingGroup = context.SyncBroadcastMessagingGroups.Single(item => item.Id == syncBroadcastMessagingGroupId);
                var created = new MessagingGroup
                {
                    CallId = syncBroadcastMessagingGroup.CallId,
                    Name = name == null ? syncBroadcastMessagingGroup.Description : name,
                    ModuleMessagingGroupId = syncBroadcastMessagingGroup.ModuleMessagingGroupId,
                    Module = syncBroadcastMessagingGroup.Module,
                    PermitDiversion = true,
                    SendKind = (int)MessagingGroupSendKindDataContract.Broadcast
                };

                // Add returns the tracked entity, so categories added to its BroadcastCategories
                // below are saved together with the group.
                var messagingGroup = context.MessagingGroups.Add(created);

                // Add all existing categories which are marked as broadcast, do not exist as new categories are not marked for broadcast
                if (!string.IsNullOrWhiteSpace(syncBroadcastMessagingGroup.ModuleCategoryIds))
                {
                    foreach (var moduleCategoryId in syncBroadcastMessagingGroup.ModuleCategoryIds.Split(new[] { ';' }))
                    {
                        // int.Parse throws FormatException for any segment that is not a number,
                        // including the empty segment left by a trailing ';'. Example: for "3;8",
                        // where category 3 is broadcast and 8 is not, 3 gets linked and 8 is
                        // reported in the out list.
                        var id = int.Parse(moduleCategoryId);
                        // The category must exist exactly once within the group's module; Single
                        // throws otherwise, and nothing is saved.
                        var category = context.Categories.Single(item => item.ModuleCategoryId == id && item.Module.Id == created.Module.Id);

                        if (category.Broadcast)
                        {
                            messagingGroup.BroadcastCategories.Add(category);
                        }
                        else
                        {
                            nonBroadcastCategoriesInSyncBroadcastMessagingGroup.Add(CategoryConverter.Convert(category));
                        }
                    }
                }

                // The group and its category links are saved in one call, so either all of them
                // persist or none do. A sync broadcast group has no IsImported flag.
                context.SaveChanges();

                return MessagingGroupConverter.Convert(created);
            }
        }

        /// <summary>
        /// Like the sequential add: IsImported is forced to false, and the module is attached from
        /// this context.
        /// </summary>
        public virtual SyncMulticastMessagingGroupDataContract AddSyncMulticastMessagingGroup(SyncMulticastMessagingGroupDataContract syncMulticastMessagingGroup, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = new SyncMulticastMessagingGroup();
                SyncMulticastMessagingGroupConverter.Populate(model, syncMulticastMessagingGroup);
                model.IsImported = false;

                var module = context.Modules.Single(item => item.Id == moduleId);
                model.Module = module;

                context.SyncMulticastMessagingGroups.Add(model);
                context.SaveChanges();

                return SyncMulticastMessagingGroupConverter.Convert(model);
            }
        }

        public virtual SyncMulticastMessagingGroupDataContract UpdateSyncMulticastMessagingGroup(SyncMulticastMessagingGroupDataContract syncMulticastMessagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                // Loads the row by the contract's Id and overwrites it with Populate; Single
                // throws for an unknown Id.
                var model = context.SyncMulticastMessagingGroups.Single(item => item.Id == syncMulticastMessagingGroup.Id);
                SyncMulticastMessagingGroupConverter.Populate(model, syncMulticastMessagingGroup);
                context.SaveChanges();

                return SyncMulticastMessagingGroupConverter.Convert(model);
            }
        }

        public virtual SyncMulticastMessagingGroupDataContract GetSyncMulticastMessagingGroup(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                return SyncMulticastMessagingGroupConverter.Convert(context.SyncMulticastMessagingGroups.Single(item => item.Id == id));
            }
        }

        public virtual void DeleteSyncMulticastMessagingGroup(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncMulticastMessagingGroups.Single(item => item.Id == id);
                context.Entry(model).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Rejects members that duplicate a ModuleMessagingGroupMemberId or CallId within the
        /// group, throwing InvalidOperationException. The new member is linked by setting its
        /// SyncMulticastMessagingGroup reference rather than through the group's collection.
        /// </summary>
        public virtual SyncMulticastMessagingGroupMemberDataContract AddSyncMulticastMessagingGroupMember(SyncMulticastMessagingGroupMemberDataContract syncMulticastMessagingGroupMember, int syncMulticastMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                var group = context.SyncMulticastMessagingGroups.Single(item => item.Id == syncMulticastMessagingGroupId);

                if (group.MessagingGroupMembers.Any(item => item.ModuleMessagingGroupMemberId == syncMulticastMessagingGroupMember.ModuleMessagingGroupMemberId))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Messaging group with id {0} already contains a messaging group member with ModuleMessagingGroupMemberId {1}.", syncMulticastMessagingGroupId, syncMulticastMessagingGroupMember.ModuleMessagingGroupMemberId));
                }

                if (group.MessagingGroupMembers.Any(item => item.CallId == syncMulticastMessagingGroupMember.CallId))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Messaging group with id {0} already contains a messaging group member with CallId {1}.", syncMulticastMessagingGroupId, syncMulticastMessagingGroupMember.CallId));
                }

                var model = new SyncMulticastMessagingGroupMember();
                SyncMulticastMessaingGroupMemberConverter.Populate(model, syncMulticastMessagingGroupMember);
                model.SyncMulticastMessagingGroup = group;

                context.SyncMulticastMessagingGroupMembers.Add(model);
                context.SaveChanges();

                return SyncMulticastMessaingGroupMemberConverter.Convert(model);
            }
        }

        public virtual SyncMulticastMessagingGroupMemberDataContract UpdateSyncMulticastMessagingGroupMember(SyncMulticastMessagingGroupMemberDataContract syncMulticastMessagingGroupMember)
        {
            using (var context = new Context(this.connectionString))
            {
                // Updates a member in place by Id and does not repeat the duplicate checks of the
                // add method.
                var model = context.SyncMulticastMessagingGroupMembers.Single(item => item.Id == syncMulticastMessagingGroupMember.Id);
                SyncMulticastMessaingGroupMemberConverter.Populate(model, syncMulticastMessagingGroupMember);
                context.SaveChanges();

                return SyncMulticastMessaingGroupMemberConverter.Convert(model);
            }
        }

        public virtual SyncSequentialMessagingGroupMemberDataContract UpdateSyncSequentialMessagingGroupMember(SyncSequentialMessagingGroupMemberDataContract syncSequentialMessagingGroupMember)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncSequentialMessagingGroupMembers.Single(item => item.Id == syncSequentialMessagingGroupMember.Id);
                SyncSequentialMessagingGroupMemberConverter.Populate(model, syncSequentialMessagingGroupMember);
                context.SaveChanges();

                return SyncSequentialMessagingGroupMemberConverter.Convert(model);
            }
        }

        public virtual SyncMulticastMessagingGroupMemberDataContract GetSyncMulticastMessagingGroupMember(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                return SyncMulticastMessaingGroupMemberConverter.Convert(context.SyncMulticastMessagingGroupMembers.Single(item => item.Id == id));
            }
        }

        public virtual void DeleteSyncMulticastMessagingGroupMember(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncMulticastMessagingGroupMembers.Single(item => item.Id == id);
                context.Entry(model).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Existence test over staged multicast groups keyed by module and module group id; it
        /// throws if the pair is duplicated.
        /// </summary>
        public virtual bool GetDoesSyncMulticastMessagingGroupExistByModuleMessagingGroupId(string moduleMessagingGroupId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.SyncMulticastMessagingGroups
                    .SingleOrDefault(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleMessagingGroupId == moduleMessagingGroupId) != null;
            }
        }

        public virtual SyncMulticastMessagingGroupDataContract GetSyncMulticastMessagingGroupByModuleMessagingGroupId(string moduleMessagingGroupId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return SyncMulticastMessagingGroupConverter.Convert(context.SyncMulticastMessagingGroups
                    .Single(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleMessagingGroupId == moduleMessagingGroupId));
            }
        }

        /// <summary>
        /// Try pattern: returns false and sets the out value to null when no group in the module
        /// has this module group id, but still throws if two do.
        /// </summary>
        public virtual bool TryGetSyncMulticastMessagingGroupByModuleMessagingGroupId(string moduleMessagingGroupId, int moduleId, out SyncMulticastMessagingGroupDataContract syncMulticastMessagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncMulticastMessagingGroupModel = context.SyncMulticastMessagingGroups
                    .Where(item => item.Module.Id == moduleId)
                    .SingleOrDefault(item => item.ModuleMessagingGroupId == moduleMessagingGroupId);

                syncMulticastMessagingGroup = syncMulticastMessagingGroupModel != null ? SyncMulticastMessagingGroupConverter.Convert(syncMulticastMessagingGroupModel) : null;
                return syncMulticastMessagingGroupModel != null;
            }
        }

        /// <summary>
        /// Same try pattern for staged sequential groups.
        /// </summary>
        public virtual bool TryGetSyncSequentialMessagingGroupByModuleMessagingGroupId(string moduleMessagingGroupId, int moduleId, out SyncSequentialMessagingGroupDataContract syncSequentialMessagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncSequentialMessagingGroupModel = context.SyncSequentialMessagingGroups
                    .Where(item => item.Module.Id == moduleId)
                    .SingleOrDefault(item => item.ModuleMessagingGroupId == moduleMessagingGroupId);

                syncSequentialMessagingGroup = syncSequentialMessagingGroupModel != null ? SyncSequentialMessagingGroupConverter.Convert(syncSequentialMessagingGroupModel) : null;
                return syncSequentialMessagingGroupModel != null;
            }
        }

        /// <summary>
        /// Refuses groups whose SendKind is not Multicast, throwing InvalidOperationException.
        /// Otherwise the group is loaded again and its MessagingGroupUsers collection is filtered
        /// in memory, with null member ids dropped.
        /// </summary>
        public virtual IEnumerable<string> GetMulticastMessagingGroupUserModuleMessagingGroupMemberIds(int messagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                var messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);
                if (messagingGroup.SendKind != (int)MessagingGroupSendKindDataContract.Multicast)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Retriveing module messaging group ids for a multicast messaging group is not supported for messsaging group {0} with kind {1}", messagingGroup.Id, messagingGroup.SendKind));
                }
                else
                {
                    return context.MessagingGroups
                        .Single(item => item.Id == messagingGroupId)
                        .MessagingGroupUsers
                        .Where(item => item.ModuleMessagingGroupMemberId != null)
                        .Select(item => item.ModuleMessagingGroupMemberId)
                        .ToList();
                }
            }
        }

        /// <summary>
        /// Unlike the multicast variant, there is no send-kind check, and null member ids stay in
        /// the list.
        /// </summary>
        public virtual IEnumerable<string> GetMessagingGroupUserModuleMessagingGroupMemberIds(int messagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.MessagingGroups
                    .Single(item => item.Id == messagingGroupId)
                    .MessagingGroupUsers
                    .Select(item => item.ModuleMessagingGroupMemberId)
                    .ToList();
            }
        }

        /// <summary>
        /// Returns the ids of groups that are members of this group, taken from
        /// RelatedMessagingGroups; the list is built before the context is disposed.
        /// </summary>
        public virtual IEnumerable<string> GetMessagingGroupMessagingGroupModuleMessagingGroupMemberIds(int messagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.MessagingGroups
                    .Single(item => item.Id == messagingGroupId)
                    .RelatedMessagingGroups
                    .Select(item => item.ModuleMessagingGroupMemberId)
                    .ToList();
            }
        }

        public virtual bool GetDoesSyncMulticastMessagingGroupMemberExistByModuleMessagingGroupMemberId(string moduleMessagingGroupMemberId, int syncMulticastMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.SyncMulticastMessagingGroupMembers
                    .SingleOrDefault(item =>
                        item.SyncMulticastMessagingGroup.Id == syncMulticastMessagingGroupId &&
                        item.ModuleMessagingGroupMemberId == moduleMessagingGroupMemberId) != null;
            }
        }

        public virtual SyncMulticastMessagingGroupMemberDataContract GetSyncMulticastMessagingGroupMemberByModuleMessagingGroupMemberId(string moduleMessagingGroupMemberId, int syncMulticastMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Uses SingleOrDefault, so a missing member reaches the converter as null instead
                // of throwing here.
                return SyncMulticastMessaingGroupMemberConverter.Convert(context.SyncMulticastMessagingGroupMembers
                    .SingleOrDefault(item =>
                        item.SyncMulticastMessagingGroup.Id == syncMulticastMessagingGroupId &&
                        item.ModuleMessagingGroupMemberId == moduleMessagingGroupMemberId));
            }
        }

        public virtual SyncSequentialMessagingGroupMemberDataContract GetSyncSequentialMessagingGroupMemberByModuleMessagingGroupMemberId(string moduleMessagingGroupMemberId, int syncMulticastMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Filters on the sequential group with the given id, and hands null to the
                // converter when no member matches.
                return SyncSequentialMessagingGroupMemberConverter.Convert(context.SyncSequentialMessagingGroupMembers
                    .SingleOrDefault(item =>
                        item.SyncSequentialMessagingGroup.Id == syncMulticastMessagingGroupId &&
                        item.ModuleMessagingGroupMemberId == moduleMessagingGroupMemberId));
            }
        }

        /// <summary>
        /// Also copies GroupNumber into MulticastMessagingGroupNumber. PermitDiversion is always
        /// true, and the staged group is flagged imported in the same save.
        /// </summary>
        public virtual MessagingGroupDataContract ImportMulticastMessagingGroup(int syncMulticastMessagingGroupId, string name)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncMulticastMessagingGroup = context.SyncMulticastMessagingGroups.Single(item => item.Id == syncMulticastMessagingGroupId);
                var created = new MessagingGroup
                {
                    CallId = syncMulticastMessagingGroup.CallId,
                    Name = name == null ? syncMulticastMessagingGroup.Description : name,
                    ModuleMessagingGroupId = syncMulticastMessagingGroup.ModuleMessagingGroupId,
                    MulticastMessagingGroupNumber = syncMulticastMessagingGroup.GroupNumber,
                    Module = syncMulticastMessagingGroup.Module,
                    PermitDiversion = true,
                    SendKind = (int)MessagingGroupSendKindDataContract.Multicast
                };

                context.MessagingGroups.Add(created);

                syncMulticastMessagingGroup.IsImported = true;
                context.SaveChanges();

                return MessagingGroupConverter.Convert(created);
            }
        }

        /// <summary>
        /// Throws InvalidMemberCategoryForMulticastGroupException unless the category of the user's
        /// main device address is among the group's categories. The main device is found with
        /// Single, so a user with no main device address, or with several, fails earlier with
        /// InvalidOperationException.
        /// </summary>
        public virtual void AssertUserCategoryForSyncMulticastGroup(int userId, int syncMulticastMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = context.Users.Single(item => item.Id == userId);
                var syncMulticastMessagingGroup = context.SyncMulticastMessagingGroups.Single(item => item.Id == syncMulticastMessagingGroupId);

                var userCategoryId = user.DeviceAddresses.Single(device => device.IsUserMainDeviceAddress).DeviceTypeWithCategory.Category.Id;
                var syncMulticastMessagingGroupModuleCategoryIds = SyncMulticastMessagingGroupConverter.Convert(syncMulticastMessagingGroup).ModuleCategoryIds;

                // The group's ModuleCategoryIds are first mapped to local category Ids within the
                // group's module, because the user side is a local Category.Id rather than a
                // module category id.
                if (!context.Categories
                    .Where(item => item.Module.Id == syncMulticastMessagingGroup.Module.Id)
                    .Where(item => syncMulticastMessagingGroupModuleCategoryIds.Any(moduleCategoryId => moduleCategoryId == item.ModuleCategoryId))
                    .Select(item => item.Id)
                    .Any(categoryId => categoryId == userCategoryId))
                {
                    throw new InvalidMemberCategoryForMulticastGroupException(string.Format(CultureInfo.InvariantCulture, "The sync multicast messaging group ({0}) needs to have the category ({1}) of the user ({2}) for the member import to be valid.", syncMulticastMessagingGroup.Id, userCategoryId, user.Id), user.Id, userCategoryId, syncMulticastMessagingGroup.Id);
                }
            }
        }

        /// <summary>
        /// Requires the users' main-device categories, sorted, to equal the group's S900
        /// categories, sorted. Example: group categories 4 and 7 accept users in 7 and 4, but
        /// reject users in 4, 4 and 7, or in 4 alone, so exactly one user per paging category
        /// passes. An empty userIds passes only when the group has no S900 categories.
        /// </summary>
        public virtual void AssertUserPagingCategories(int syncMulticastMessagingGroupId, IEnumerable<int> userIds)
        {
            using (var context = new Context(this.connectionString))
            {
                var syncMulticastMessagingGroup = context.SyncMulticastMessagingGroups.Single(item => item.Id == syncMulticastMessagingGroupId);
                var syncMulticastMessagingGroupModuleCategoryIds = SyncMulticastMessagingGroupConverter.Convert(syncMulticastMessagingGroup).ModuleCategoryIds;

                // Only categories with Service "S900" that belong to the group's module and are
                // listed by the group count. The query runs when SequenceEqual enumerates it.
                var groupPagingCategories = context.Categories
                    .Where(item => item.Module.Id == syncMulticastMessagingGroup.Module.Id)
                    .Where(item => item.Service == "S900")
                    .Where(item => syncMulticastMessagingGroupModuleCategoryIds.Any(moduleCategoryId => moduleCategoryId == item.ModuleCategoryId))
                    .Select(item => item.Id)
                    .OrderBy(item => item);

                var userPagingCategories = new List<int>();
                foreach (var userId in userIds)
                {
                    // Each user is loaded separately. An unknown user id, or a user without
                    // exactly one main device address, throws InvalidOperationException.
                    userPagingCategories.Add(context.Users.Single(item => item.Id == userId).DeviceAddresses.Single(device => device.IsUserMainDeviceAddress).DeviceTypeWithCategory.Category.Id);
                }

                var orderedUserPagingCategories = userPagingCategories.OrderBy(item => item);
                if (!orderedUserPagingCategories.SequenceEqual(groupPagingCategories))
                {
                    throw new InvalidPagingCategoriesForMulticastMessagingGroupException(string.Format(CultureInfo.InvariantCulture, "Invalid paging categories for users for sync multicast messaging group {0} for module {1}.", syncMulticastMessagingGroup.Id, syncMulticastMessagingGroup.Module.Id), orderedUserPagingCategories, groupPagingCategories);
                }
            }
        }

        /// <summary>
        /// Works like the sequential search, including the excludeImportedGroups filter that also
        /// applies to TotalCount.
        /// </summary>
        public virtual SyncMulticastMessagingGroupSearchResultDataContract SearchSyncMulticastMessagingGroupsByModule(int moduleId, string pattern, int index = 0, int batchCount = 10, bool excludeImportedGroups = false)
        {
            var searchPattern = new UserServiceSearchPattern(pattern);
            Expression<Func<SyncMulticastMessagingGroup, bool>> patternPredicate;
            if (searchPattern.AllPatternsAreNullOrEmpty)
            {
                patternPredicate = PredicateBuilder.True<SyncMulticastMessagingGroup>();
            }
            else
            {
                patternPredicate = PredicateBuilder.False<SyncMulticastMessagingGroup>();
                if (!string.IsNullOrWhiteSpace(searchPattern.NamePattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.Description.Contains(searchPattern.NamePattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.CallIdPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.CallId.Contains(searchPattern.CallIdPattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.GenericPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, messagingGroup => messagingGroup.Description.Contains(searchPattern.GenericPattern) || messagingGroup.CallId.Contains(searchPattern.GenericPattern));
                }
            }

            Expression<Func<SyncMulticastMessagingGroup, string>> orderBy = messagingGroup => messagingGroup.Description;
            if (!string.IsNullOrWhiteSpace(searchPattern.OrderByPattern))
            {
                switch (searchPattern.OrderByPattern.ToUpperInvariant())
                {
                    case "NAME":
                        orderBy = messagingGroup => messagingGroup.Description;
                        break;
                    case "CALLID":
                        orderBy = messagingGroup => messagingGroup.CallId;
                        break;
                }
            }

            using (var context = new Context(this.connectionString))
            {
                var localBatchCount = this.LimitBatchCount(batchCount);

                var messagingGroups = context.SyncMulticastMessagingGroups
                    .AsExpandable()
                    .Where(item => item.Module.Id == moduleId)
                    .Where(patternPredicate);

                if (excludeImportedGroups)
                {
                    messagingGroups = messagingGroups.Where(item => !item.IsImported);
                }

                var localMessagingGroups =
                    searchPattern.OrderByDescending
                        ? messagingGroups.OrderByDescending(orderBy).Skip(index).Take(localBatchCount)
                        : messagingGroups.OrderBy(orderBy).Skip(index).Take(localBatchCount);

                return new SyncMulticastMessagingGroupSearchResultDataContract
                {
                    Index = index + localMessagingGroups.Count(),
                    TotalCount = messagingGroups.Count(),
                    BatchCount = localBatchCount,
                    Result = localMessagingGroups
                        .ToList()
                        .Select(messagingGroup => SyncMulticastMessagingGroupConverter.Convert(messagingGroup))
                        .ToList()
                };
            }
        }

        //
        // SyncBroadcastMessagingGroup
        //

        public virtual SyncBroadcastMessagingGroupDataContract GetSyncBroadcastMessagingGroup(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Fetch by key; throws InvalidOperationException for an unknown id.
                return SyncBroadcastMessagingGroupConverter.Convert(context.SyncBroadcastMessagingGroups.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Only populates the new entity and attaches the module; unlike the sequential and
        /// multicast adds, no field is forced here.
        /// </summary>
        public virtual SyncBroadcastMessagingGroupDataContract AddSyncBroadcastMessagingGroup(SyncBroadcastMessagingGroupDataContract syncBroadcastMessagingGroup, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = new SyncBroadcastMessagingGroup();
                SyncBroadcastMessagingGroupConverter.Populate(model, syncBroadcastMessagingGroup);

                var module = context.Modules.Single(item => item.Id == moduleId);
                model.Module = module;

                context.SyncBroadcastMessagingGroups.Add(model);
                context.SaveChanges();

                return SyncBroadcastMessagingGroupConverter.Convert(model);
            }
        }

        public virtual SyncBroadcastMessagingGroupDataContract UpdateSyncBroadcastMessagingGroup(SyncBroadcastMessagingGroupDataContract syncBroadcastMessagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                // Loads the row by the contract's Id and overwrites it with Populate; Single
                // throws for an unknown Id.
                var model = context.SyncBroadcastMessagingGroups.Single(item => item.Id == syncBroadcastMessagingGroup.Id);
                SyncBroadcastMessagingGroupConverter.Populate(model, syncBroadcastMessagingGroup);
                context.SaveChanges();

                return SyncBroadcastMessagingGroupConverter.Convert(model);
            }
        }

        public virtual void DeleteSyncBroadcastMessagingGroup(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var model = context.SyncBroadcastMessagingGroups.Single(item => item.Id == id);
                context.Entry(model).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Determines whether any broadcast messaging groups exist for a module
        /// </summary>
        /// <param name="moduleId">
        /// The module id of the module
        /// </param>
        /// <returns>
        /// True if messaging groups exist, false otherwise
        /// </returns>
        public virtual bool BroadcastMessagingGroupsExist(int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Counts live imported groups in MessagingGroups, not staged broadcast groups.
                return context.MessagingGroups.Any(item => item.Module.Id == moduleId && item.SendKind == (int)MessagingGroupSendKindDataContract.Broadcast);
            }
        }

        public virtual bool GetDoesSyncBroadcastMessagingGroupExistByModuleIdAndModuleMessagingGroupId(int moduleId, string moduleBroadcastMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Existence test keyed by module and module group id; it throws if the pair is
                // duplicated.
                return context.SyncBroadcastMessagingGroups
                    .SingleOrDefault(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleMessagingGroupId == moduleBroadcastMessagingGroupId) != null;
            }
        }

        public virtual SyncBroadcastMessagingGroupDataContract GetSyncBroadcastMessagingGroupByModuleIdAndModuleMessagingGroupId(int moduleId, string moduleBroadcastMessagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                return SyncBroadcastMessagingGroupConverter.Convert(context.SyncBroadcastMessagingGroups
                    .Single(item =>
                        item.Module.Id == moduleId &&
                        item.ModuleMessagingGroupId == moduleBroadcastMessagingGroupId));
            }
        }

        public virtual bool TryGetDeviceAddressByCallId(string callId, int moduleId, out DeviceAddressDataContract deviceAddress)
        {
            using (var context = new Context(this.connectionString))
            {
                // Looks for a device address whose category belongs to the module and whose CallId
                // matches. It is converted with ConvertSmall rather than Convert, and the lookup
                // throws if two addresses in the module share the CallId.
                var deviceAddressknownWithCategory = context.DeviceAddresses
                    .Where(item => item.DeviceTypeWithCategory.Category.Module.Id == moduleId)
                    .SingleOrDefault(item => item.CallId == callId);

                if (deviceAddressknownWithCategory != null)
                {
                    deviceAddress = DeviceAddressConverter.ConvertSmall(deviceAddressknownWithCategory);
                    return true;
                }
                else
                {
                    deviceAddress = null;
                    return false;
                }
            }
        }

        public virtual bool TryGetDeviceAddressByNumberAddressAndCategoryName(string numberAddress, string categoryName, int moduleId, out DeviceAddressDataContract deviceAddress)
        {
            using (var context = new Context(this.connectionString))
            {
                // Matches on NumberAddress and category name within the module, and throws if
                // several addresses fit.
                var deviceAddressknownWithCategory = context.DeviceAddresses
                    .Where(item => item.DeviceTypeWithCategory.Category.Module.Id == moduleId)
                    .Where(item => item.NumberAddress == numberAddress)
                    .SingleOrDefault(item => item.DeviceTypeWithCategory.Category.Name == categoryName);

                if (deviceAddressknownWithCategory != null)
                {
                    deviceAddress = DeviceAddressConverter.Convert(deviceAddressknownWithCategory);
                    return true;
                }
                else
                {
                    deviceAddress = null;
                    return false;
                }
            }
        }

        public virtual bool TryGetUserByCallId(string callId, int moduleId, out UserDataContract user)
        {
            using (var context = new Context(this.connectionString))
            {
                // A user qualifies only if one of its main device addresses is in the module; the
                // CallId must match exactly.
                var userModel = context.Users.Where(item => item.DeviceAddresses.Any(x => x.IsUserMainDeviceAddress && x.DeviceTypeWithCategory.Category.Module.Id == moduleId)).SingleOrDefault(item => item.CallId == callId);
                if (userModel != null)
                {
                    user = UserConverter.Convert(userModel);
                    return true;
                }
                else
                {
                    user = null;
                    return false;
                }
            }
        }

        public virtual bool TryGetUserByCallIdFromSequentialMessagingGroupMember(string callId, int moduleId, out UserDataContract user)
        {
            using (var context = new Context(this.connectionString))
            {
                // First tries users of this module. If none match, the fallback looks at other
                // modules on the same site. If some of them have a non-empty Prefix that starts
                // callId, that prefix is removed and the rest is searched among users whose main
                // device is in those modules. Otherwise the full callId is searched among the
                // prefix-less modules. Example: callId "81234" with a sibling module prefixed "8"
                // searches for "1234".
                var userModel = context.Users.Where(item => item.CallId == callId).Where(item => item.DeviceAddresses.Any(x => x.IsUserMainDeviceAddress && x.DeviceTypeWithCategory.Category.Module.Id == moduleId)).SingleOrDefault();
                if (userModel == null)
                {
                    // As a last resort try the mapping based on prefixes
                    var moduleList = context.Modules.ToList();
                    // All modules are loaded into memory, and the site is taken from the module
                    // with moduleId; the module itself is excluded from the siblings.
                    var siteId = moduleList.SingleOrDefault(x => x.Id == moduleId).Site.Id;
                    var allModulesInSite = moduleList.Where(x => x.Site.Id == siteId && x.Id != moduleId);
                    var modulesWithPrefix = allModulesInSite.Where(x => !string.IsNullOrEmpty(x.Prefix) && callId.StartsWith(x.Prefix));
                    if (modulesWithPrefix.Any())
                    {
                        var moduleIds = modulesWithPrefix.Select(x => x.Id);
                        // All modules whose prefix matched are searched, but only the first
                        // matching module's prefix length is stripped from callId.
                        var callIdWithoutPrefix = callId.Substring(modulesWithPrefix.First().Prefix.Length);
                        userModel = context.Users.Where(item => item.CallId == callIdWithoutPrefix).Where(item => item.DeviceAddresses.Any(x => x.IsUserMainDeviceAddress && moduleIds.Contains(x.DeviceTypeWithCategory.Category.Module.Id))).SingleOrDefault();
                    }
                    else
                    {
                        var moduleIds = allModulesInSite.Where(x => string.IsNullOrEmpty(x.Prefix)).Select(x => x.Id);
                        userModel = context.Users.Where(item => item.CallId == callId).Where(item => item.DeviceAddresses.Any(x => x.IsUserMainDeviceAddress && moduleIds.Contains(x.DeviceTypeWithCategory.Category.Module.Id))).SingleOrDefault();
                    }
                }

                if (userModel != null)
                {
                    user = UserConverter.Convert(userModel);
                    return true;
                }
                else
                {
                    user = null;
                    return false;
                }
            }
        }

        public virtual bool TryGetSyncUserByCallId(string callId, int moduleId, out SyncUserDataContract user)
        {
            using (var context = new Context(this.connectionString))
            {
                // Matches staged users by module and exact CallId; it throws if two staged users
                // share them.
                var userModel = context.SyncUsers.SingleOrDefault(item => item.Module.Id == moduleId && item.CallId == callId);
                if (userModel != null)
                {
                    user = SyncUserConverter.Convert(userModel);
                    return true;
                }
                else
                {
                    user = null;
                    return false;
                }
            }
        }

        public virtual bool TryGetMessagingGroupByCallId(string callId, int moduleId, out MessagingGroupDataContract messagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                // Matches live messaging groups by module and exact CallId.
                var messagingGroupModel = context.MessagingGroups.Where(item => item.Module.Id == moduleId).SingleOrDefault(item => item.CallId == callId);
                if (messagingGroupModel != null)
                {
                    messagingGroup = MessagingGroupConverter.Convert(messagingGroupModel);
                    return true;
                }
                else
                {
                    messagingGroup = null;
                    return false;
                }
            }
        }

        public virtual bool TryGetMessagingGroupByCallIdFromSequentialMessagingGroupMember(string callId, int moduleId, out MessagingGroupDataContract messagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                // Same prefix fallback as TryGetUserByCallIdFromSequentialMessagingGroupMember,
                // applied to live messaging groups of sibling modules on the site.
                var messagingGroupModel = context.MessagingGroups.Where(x => x.Module.Id == moduleId).SingleOrDefault(x => x.CallId == callId);
                if (messagingGroupModel == null)
                {
                    // As a last resort try the mapping based on prefixes
                    var moduleList = context.Modules.ToList();
                    var siteId = moduleList.SingleOrDefault(x => x.Id == moduleId).Site.Id;
                    var allModulesInSite = moduleList.Where(x => x.Site.Id == siteId && x.Id != moduleId);
                    var modulesWithPrefix = allModulesInSite.Where(x => !string.IsNullOrEmpty(x.Prefix) && callId.StartsWith(x.Prefix));
                    if (modulesWithPrefix.Any())
                    {
                        var moduleIds = modulesWithPrefix.Select(x => x.Id);
                        var callIdWithoutPrefix = callId.Substring(modulesWithPrefix.First().Prefix.Length);
                        messagingGroupModel = context.MessagingGroups.Where(x => moduleIds.Contains(x.Module.Id)).SingleOrDefault(x => x.CallId == callIdWithoutPrefix);
                    }
                    else
                    {
                        var moduleIds = allModulesInSite.Where(x => string.IsNullOrEmpty(x.Prefix)).Select(x => x.Id);
                        messagingGroupModel = context.MessagingGroups.Where(x => moduleIds.Contains(x.Module.Id)).SingleOrDefault(x => x.CallId == callId);
                    }
                }

                if (messagingGroupModel != null)
                {
                    messagingGroup = MessagingGroupConverter.Convert(messagingGroupModel);
                    return true;
                }
                else
                {
                    messagingGroup = null;
                    return false;
                }
            }
        }

        public virtual bool TryGetMessagingGroupByModuleMessagingGroupId(string moduleMessagingGroupId, MessagingGroupSendKindDataContract sendKind, int moduleId, out MessagingGroupDataContract messagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                // Keyed by module, send kind and module group id together; it throws if that
                // triple is duplicated.
                var messagingGroupModel = context.MessagingGroups.Where(item => item.Module.Id == moduleId).Where(item => item.SendKind == (int)sendKind).SingleOrDefault(item => item.ModuleMessagingGroupId == moduleMessagingGroupId);
                messagingGroup = messagingGroupModel != null ? MessagingGroupConverter.Convert(messagingGroupModel) : null;
                return messagingGroupModel != null;
            }
        }

        public virtual UserDataContract GetMessagingGroupUserMemberByModuleMessagingGroupMemberId(string moduleMessagingGroupMemberId, int messagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws if the group has no membership with this member id; the returned
                // contract is that membership's user.
                return UserConverter.Convert(context.MessagingGroupUsers
                    .Where(item => item.MessagingGroup.Id == messagingGroupId)
                    .Single(item => item.ModuleMessagingGroupMemberId == moduleMessagingGroupMemberId)
                    .User);
            }
        }

        public virtual MessagingGroupDataContract GetMessagingGroupMessagingGroupMemberByModuleMessagingGroupMemberId(string moduleMessagingGroupMemberId, int messagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Each RelatedMessagingGroups row links a group to a member group, and the member
                // group of the matching row is returned.
                return MessagingGroupConverter.Convert(context.RelatedMessagingGroups
                    .Where(item => item.MessagingGroup.Id == messagingGroupId)
                    .Single(item => item.ModuleMessagingGroupMemberId == moduleMessagingGroupMemberId)
                    .MessagingGroupMember);
            }
        }

        /// <summary>
        /// Checks that a call id is free in the number plan of the module's site, across device
        /// addresses, users and messaging groups. A clash throws a different exception for each
        /// kind, and the kinds are checked in that order.
        /// </summary>
        public virtual void AssertCallIdDoesNotExistsInNumberPlan(int moduleId, string callId)
        {
            // Surrounding whitespace is removed before every comparison, so " 123 " is checked as
            // "123"; a null callId throws NullReferenceException here.
            callId = callId.Trim();
            if (string.IsNullOrWhiteSpace(callId))
            {
                throw new CallIdIsWhitespaceOrEmptyException(string.Format(CultureInfo.InvariantCulture, "Assert of CallId ({0}) failed for module ({1}), since the CallId contains only whitespace or is empty.", callId, moduleId));
            }

            using (var context = new Context(this.connectionString))
            {
                var module = context.Modules.Single(item => item.Id == moduleId);
                // The plan is the single one that includes the module's site, and the checks below
                // cover every site that shares it, not just this module.
                var moduleNumberPlan = context.NumberPlans.Single(item => item.Sites.Any(site => site.Id == module.Site.Id));
                if (context.DeviceAddresses.Any(deviceAdress => deviceAdress.NumberPlan.Id == moduleNumberPlan.Id && deviceAdress.CallId == callId))
                {
                    throw new CallIdOccupiedByDeviceAddressException(callId, moduleNumberPlan.Id);
                }

                // A user clashes only when some of its device addresses lie in the plan and its
                // own CallId equals the id.
                if (context.Users.Any(user => user.DeviceAddresses.Any(deviceAdress => deviceAdress.NumberPlan.Id == moduleNumberPlan.Id) && user.CallId == callId))
                {
                    throw new CallIdOccupiedByUserException(callId, moduleNumberPlan.Id);
                }

                var moduleNumberPlanExistsOnSite = false;
                // Messaging groups are checked site by site over all sites in the plan, and the
                // loop stops at the first site with a group using the id.
                foreach (var site in moduleNumberPlan.Sites)
                {
                    moduleNumberPlanExistsOnSite = context.MessagingGroups.Any(messagingGroup => messagingGroup.Module.Site.Id == site.Id && messagingGroup.CallId == callId);
                    if (moduleNumberPlanExistsOnSite)
                    {
                        break;
                    }
                }

                if (moduleNumberPlanExistsOnSite)
                {
                    throw new CallIdOccupiedByMessagingGroupException(callId, moduleNumberPlan.Id);
                }
            }
        }

        /// <summary>
        /// Builds the pattern predicate and sort key shared by both sync-user searches. The
        /// first-name, last-name, call-id and generic parts present in the pattern are OR-ed, so
        /// first name "an" and call id "12" match users satisfying either. The sort defaults to
        /// LastName; FIRSTNAME, LASTNAME or CALLID, in any case, picks another key.
        /// </summary>
        private static void SetSearchSyncUserPredicates(string pattern, out UserServiceSearchPattern searchPattern, out Expression<Func<SyncUser, bool>> patternPredicate, out Expression<Func<SyncUser, string>> orderBy)
        {
            searchPattern = new UserServiceSearchPattern(pattern);
            // A second pattern object is needed because C# lambdas cannot capture out parameters
            // such as searchPattern, so the predicate expressions reference this local copy
            // instead.
            var localSearchPattern = new UserServiceSearchPattern(pattern);
            if (searchPattern.AllPatternsAreNullOrEmpty)
            {
                patternPredicate = PredicateBuilder.True<SyncUser>();
            }
            else
            {
                patternPredicate = PredicateBuilder.False<SyncUser>();
                if (!string.IsNullOrWhiteSpace(searchPattern.FirstNamePattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, user => user.FirstName.Contains(localSearchPattern.FirstNamePattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.LastNamePattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, user => user.LastName.Contains(localSearchPattern.LastNamePattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.CallIdPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, user => user.CallId.Contains(localSearchPattern.CallIdPattern));
                }

                if (!string.IsNullOrWhiteSpace(searchPattern.GenericPattern))
                {
                    patternPredicate = PredicateBuilder.Or(patternPredicate, user => user.FirstName.Contains(localSearchPattern.GenericPattern) || user.LastName.Contains(localSearchPattern.GenericPattern) || user.CallId.Contains(localSearchPattern.GenericPattern));
                }
            }

            orderBy = user => user.LastName;
            if (!string.IsNullOrWhiteSpace(searchPattern.OrderByPattern))
            {
                switch (searchPattern.OrderByPattern.ToUpperInvariant())
                {
                    case "FIRSTNAME":
                        orderBy = user => user.FirstName;
                        break;
                    case "LASTNAME":
                        orderBy = user => user.LastName;
                        break;
                    case "CALLID":
                        orderBy = user => user.CallId;
                        break;
                }
            }
        }

        /// <summary>
        /// Math.Min only caps the value and never raises it: a batchCount of 0 or less passes
        /// through unchanged.
        /// </summary>
        private int LimitBatchCount(int batchCount)
        {
            return Math.Min(this.maxBatchCount, batchCount);
        }
    }
}
