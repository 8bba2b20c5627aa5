/*
 * Keeps an organization tree and its location links consistent in the database, and reports which
 * device addresses, users, messaging groups or the central phonebook number already use given
 * numbers. Each public method opens its own Context, loads the entities it needs, changes them and
 * commits once with SaveChanges, so a method's changes are saved together or not at all. Moving
 * and deleting organizations repair the primary and current organization of affected locations so
 * neither keeps pointing at an unlinked or deleted organization. The location methods either
 * change the link collections directly or hand off to private helpers when cascade is requested.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.EntityFramework;
namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Reparents an organization after an optimistic concurrency check, then copies the
        /// remaining contract values onto the row and returns the saved state converted back to a
        /// contract.
        /// </summary>
        public virtual OrganizationExDataContract MoveOrganizationEx(OrganizationExDataContract organization)
        {
            using (var context = new Context(connectionString))
            {
                var databaseOrganization = context.Organizations.Single(item => item.Id == organization.Id);
                // The stored row version must match byte for byte the one the caller read; any
                // difference means another writer saved first, and the method stops before
                // changing anything.
                if (!databaseOrganization.Timestamp.SequenceEqual(organization.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Organization), organization.Id, organization.Timestamp, databaseOrganization.Timestamp);
                }
                // A ParentId of 0 means the organization becomes a root, so both the navigation
                // property and the foreign key are cleared.
                if (organization.ParentId == 0)
                {
                    databaseOrganization.Parent = null;
                    databaseOrganization.ParentId = null;
                }
                else
                {
                    // SingleOrDefault gives null when no organization has that id, which leaves
                    // the organization without a parent.
                    databaseOrganization.Parent = context.Organizations.SingleOrDefault(item => item.Id == organization.ParentId);
                }
                // CheckKind receives the organization's kind and the new parent's kind, or null
                // when there is no parent, and runs before Populate and SaveChanges.
                CheckKind((OrganizationKindDataContract)databaseOrganization.Kind, (OrganizationKindDataContract?)databaseOrganization.Parent?.Kind, true);
                OrganizationExConverter.Populate(databaseOrganization, organization);
                context.SaveChanges();
                return OrganizationExConverter.ConvertEx(databaseOrganization);
            }
        }

        /// <summary>
        /// Deletes an organization together with whatever GetOrganizationsToDelete collects from
        /// it, after the data link check for each one, and repairs the locations that pointed at
        /// them.
        /// </summary>
        public virtual void DeleteOrganization(int id)
        {
            var dataLinkRepository = new DataLinkRepository();
            // The root id is checked before any database work, so a refusal here leaves the
            // database untouched.
            dataLinkRepository.AssertAndEffectuateDataLink<OrganizationDataContract>(id);

            using (var context = new Context(connectionString))
            {
                var organizationsToDelete = new List<Organization>();
                // The whole list is built first because the fallback below must know every
                // organization being deleted, not only the ones already processed.
                GetOrganizationsToDelete(context, organizationsToDelete, id);
                foreach (var organization in organizationsToDelete)
                {
                    dataLinkRepository.AssertAndEffectuateDataLink<OrganizationDataContract>(organization.Id);
                    foreach (var location in organization.Locations)
                    {
                        // A location losing its primary organization falls back to any other
                        // linked organization not being deleted, or to null if there is none. The current
                        // organization then follows the primary, so it never points at a deleted
                        // row.
                        if (location.PrimaryOrganization == organization.Id)
                        {
                            // For example, a location linked to organizations 3, 5 and 7 with
                            // primary 3, while 3 and 5 are both being deleted, ends up with
                            // primary 7; if it were linked only to 3 and 5, its primary would
                            // become null.
                            location.PrimaryOrganization = location.Organizations.FirstOrDefault(o => o.Id != organization.Id && !organizationsToDelete.Any(d => d.Id == o.Id))?.Id;
                        }
                        if (location.CurrentOrganization == organization.Id)
                        {
                            location.CurrentOrganization = location.PrimaryOrganization;
                        }
                    }
                    // Marking the entity as Deleted only queues the delete; the single SaveChanges
                    // after the loop commits every deletion and location update together.
                    context.Entry(organization).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        #region Locations and organizations
        /// <summary>
        /// Links a location to an organization, through the cascading helper when cascade is set
        /// and directly otherwise.
        /// </summary>
        public virtual void AddLocationToOrganization(int locationId, int organizationId, bool cascade)
        {
            using (var context = new Context(connectionString))
            {
                var location = context.Locations.Single(item => item.Id == locationId);
                var organization = context.Organizations.Single(item => item.Id == organizationId);
                if (cascade)
                {
                    AddLocationToOrganization(location, organization);
                }
                else
                {
                    organization.Locations.Add(location);
                    // Existing primary and current organizations are kept; a location already
                    // primary to organization 4 that is added to 9 stays on 4, while a location
                    // with neither set takes 9 for both.
                    if (location.PrimaryOrganization == null)
                    {
                        location.PrimaryOrganization = organizationId;
                    }
                    if (location.CurrentOrganization == null)
                    {
                        location.CurrentOrganization = organizationId;
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Unlinks a location from one organization and moves its primary and current organization
        /// off it when needed.
        /// </summary>
        public virtual void RemoveLocationFromOrganization(int locationId, int organizationId)
        {
            using (var context = new Context(connectionString))
            {
                var location = context.Locations.Single(item => item.Id == locationId);
                var organization = context.Organizations.Single(item => item.Id == organizationId);
                organization.Locations.Remove(location);
                if (location.PrimaryOrganization == organizationId)
                {
                    // The filter excludes the removed organization whether or not the location's
                    // own collection already reflects the Remove above; with no other linked
                    // organization the primary becomes null.
                    location.PrimaryOrganization = location.Organizations.FirstOrDefault(o => o.Id != organizationId)?.Id;
                }
                if (location.CurrentOrganization == organizationId)
                {
                    // Current follows the new primary, which may be null, so it never names the
                    // organization just unlinked.
                    location.CurrentOrganization = location.PrimaryOrganization;
                }
                // This drops every RemoteOrganizationToLocalLocation map whose AscomId is the
                // location id as text, whichever organization it came from.
                context.RelationalMaps.RemoveRange(context.RelationalMaps.Where(a => a.AscomId == locationId.ToString() && a.Kind == MapKind.RemoteOrganizationToLocalLocation));
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Loads the location, lets the helper overload unlink it, and then commits, because the
        /// helper itself does not save.
        /// </summary>
        public virtual void ClearLocationFromOrganizations(int locationId)
        {
            using (var context = new Context(connectionString))
            {
                ClearLocationFromOrganizations(context.Locations.Single(item => item.Id == locationId));
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Replaces all of a location's organization links with a single link to the given
        /// organization.
        /// </summary>
        public virtual void ClearAndAddLocationToOrganization(int locationId, int organizationId, bool cascade)
        {
            using (var context = new Context(connectionString))
            {
                var location = context.Locations.Single(item => item.Id == locationId);
                var organization = context.Organizations.Single(item => item.Id == organizationId);
                if (cascade)
                {
                    // Clearing runs before adding so the new link is not removed by the clear
                    // step.
                    ClearLocationFromOrganization(location);
                    AddLocationToOrganization(location, organization);
                }
                else
                {
                    // Without cascade each existing link is removed from the organization's side,
                    // then the location is linked to the target and both primary and current are
                    // forced to it, even if they were already set.
                    foreach (var org in location.Organizations)
                    {
                        org.Locations.Remove(location);
                    }

                    organization.Locations.Add(location);
                    location.PrimaryOrganization = organizationId;
                    location.CurrentOrganization = organizationId;
                }
                context.SaveChanges();
            }
        }
        #endregion

        #region GetUserByDeviceAddress
        /// <summary>
        /// Single throws when no device address has the id; a device address without a user gives
        /// null instead of a contract.
        /// </summary>
        public virtual UserDataContract GetUserByDeviceAddress(int deviceAddressId)
        {
            using (var context = new Context(connectionString))
            {
                var deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);
                return deviceAddress.User == null ? null : UserConverter.Convert(deviceAddress.User);
            }
        }
        #endregion

        /// <summary>
        /// Indicates if any of device addresses, users or messaging groups uses any of given device addresses' number addresses.
        /// </summary>
        /// <param name="numbers">Numbers to check for.</param>
        /// <param name="moduleId">The module ID to which the checked device address is attached.</param>
        /// <param name="busyDeviceAddresses">Device addresses using any of given device addresses' number.</param>
        /// <param name="busyMessagingGroups">Messaging groups using any of given device addresses' number.</param>
        /// <param name="busyUsers">Users using any of given device addresses' number.</param>
        /// <param name="busyCentralPhonebookNumber">The number in case of CentralPhonebook setting's MobilePhonebookNumber setting's value.</param>
        /// <param name="checkCallIds">Indicates if CallIds should be checked.</param>
        /// <returns>True is phone number is busy, false otherwise.</returns>
        public virtual bool DeviceAddressesBusy(IEnumerable<string> numbers, int moduleId, out ICollection<DeviceAddressDataContract> busyDeviceAddresses,
            out ICollection<MessagingGroupDataContract> busyMessagingGroups, out ICollection<UserDataContract> busyUsers, out string busyCentralPhonebookNumber, bool checkCallIds)
        {
            // The out collections are created up front so every path returns them assigned, and
            // the later casts to List hold because these are the instances being filled.
            busyDeviceAddresses = new List<DeviceAddressDataContract>();
            busyMessagingGroups = new List<MessagingGroupDataContract>();
            busyUsers = new List<UserDataContract>();
            busyCentralPhonebookNumber = null;

            using (var context = new Context(connectionString))
            {
                var module = context.Modules.Single(m => m.Id == moduleId);
                var siteId = module.Site.Id;
                // A null prefix is treated as empty, so the module query matches siblings whose
                // prefix is either null or empty.
                var prefix = module.Prefix ?? string.Empty;

                // Numbers are compared only within modules of the same site that share the prefix;
                // a module with prefix null on site 2 matches site 2 modules with prefix null or
                // empty, but not those with a different prefix.
                var moduleIds = context.Modules.Where(m => (m.Prefix == prefix || (m.Prefix == null && prefix == string.Empty))
                                                        && m.Site.Id == siteId).Select(m => m.Id).ToList();

                // Check if numbers are being used by CentralPhonebook number
                var centralPhonebookSettingsElement = context.ApplicationSettings.AsNoTracking()
                    .FirstOrDefault(x => x.ApplicationIdentifier.Equals(Constants.PlatformApplicationIdentifierGuid)
                                         && x.CategoryKey == "CentralContacts"
                                         && x.SettingKey == "MobilePhonebookNumber");
                var centralPhonebookNumber = centralPhonebookSettingsElement?.StringValue;
                // An empty or missing setting value is never reported as busy.
                if (!string.IsNullOrEmpty(centralPhonebookNumber)
                    && numbers.Contains(centralPhonebookNumber))
                {
                    busyCentralPhonebookNumber = centralPhonebookNumber;
                }

                // Find all device addresses using at least one of given addresses
                if (context.DeviceAddresses.AsNoTracking().Any(
                    deviceAddress => numbers.Contains(deviceAddress.NumberAddress) &&
                        moduleIds.Contains(deviceAddress.DeviceTypeWithCategory.Category.Module.Id)))
                {
                    // The cheap Any query above runs first, so the query with all its includes
                    // runs only when there is at least one match; ToList materializes the rows
                    // before the converter runs in memory.
                    var busyDeviceAddressesList =
                        AddDefaultIncludes(context.DeviceAddresses.AsQueryable())
                            .Include(da => da.DeviceTypeWithCategory)
                            .Include(da => da.Organization)
                            .Include(da => da.User).Include(da => da.Modules)
                            .Where(deviceAddress => numbers.Contains(deviceAddress.NumberAddress) && moduleIds.Contains(deviceAddress.DeviceTypeWithCategory.Category.Module.Id)).ToList()
                            .Select(deviceAddress => DeviceAddressConverter.ConvertWithoutImages(deviceAddress)).ToList();
                    ((List<DeviceAddressDataContract>)busyDeviceAddresses).AddRange(busyDeviceAddressesList);
                }

                // Find all users using at least one of given addresses
                if (checkCallIds)
                {
                    // Users and messaging groups are checked only when checkCallIds is true, so
                    // with it false only device addresses and the central number can make the
                    // result true.
                    if (context.Users.AsNoTracking().Any(
                        user => numbers.Contains(user.CallId) && user.Site.Id == siteId &&
                            user.DeviceAddresses.Any(da => da.IsUserMainDeviceAddress && da.Modules.Any(item => moduleIds.Contains(item.Id)))))
                    {
                        // The matched users are converted to contracts holding only id, name and
                        // call id.
                        var busyUsersList =
                            context.Users
                                .Where(user => user.Site.Id == siteId && user.DeviceAddresses.Any(da => da.IsUserMainDeviceAddress && moduleIds.Contains(da.DeviceTypeWithCategory.Category.Module.Id)))
                                .Where(user => numbers.Contains(user.CallId)).ToList()
                                .Select(user => UserConverter.ConvertIdNameAndCallIdOnly(user)).ToList();
                        ((List<UserDataContract>)busyUsers).AddRange(busyUsersList);
                    }

                    // Find all messaging groups using at least one of given addresses
                    if (context.MessagingGroups.AsNoTracking().Any(
                        group => numbers.Contains(group.CallId) && group.Module.Site.Id == siteId &&
                            moduleIds.Contains(group.Module.Id)))
                    {
                        // Messaging groups whose call id matches are kept only when their module
                        // is on the same site and in the prefix group computed above.
                        var busyMessagingGroupsList =
                            context.MessagingGroups.Where(messagingGroup => moduleIds.Contains(messagingGroup.Module.Id))
                                .Where(messagingGroup => numbers.Contains(messagingGroup.CallId) && siteId == messagingGroup.Module.Site.Id).ToList()
                                .Select(messagingGroup => MessagingGroupConverter.Convert(messagingGroup)).ToList();
                        ((List<MessagingGroupDataContract>)busyMessagingGroups).AddRange(busyMessagingGroupsList);
                    }
                }

                // Any single hit is enough, and a matched central phonebook number counts even
                // when every collection is empty.
                return busyDeviceAddresses.Any() || busyUsers.Any() || busyMessagingGroups.Any() || busyCentralPhonebookNumber != null;
            }
        }
    }
}
