/*
 * Looks up users by call id, user name, SID, module, organization or missing site, and checks
 * whether user names, numerical user ids and call ids are still free. Call ids are checked against
 * module prefixes, users, messaging groups and device addresses. Users are added one at a time
 * with hashed passwords, or in bulk from XML. Most methods open their own Context from
 * connectionString and convert entities to data contracts with UserConverter before that context
 * is disposed. Every call-id uniqueness check goes through one private helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.UtilityLibrary.Extensions;
using LinqKit;
using System.Data.Entity;
using System.Xml.Linq;
using System.Globalization;
using System.DirectoryServices.AccountManagement;
using Ascom.Unite.UtilityLibrary;

namespace Ascom.Unite.Services.Data.Repositories
{
    using Extension.Interfaces;

    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Demands exactly one user with the call id, loaded with its device addresses: no match
        /// throws ItemNotFoundException and two or more throw ItemNotUniqueException, so callers
        /// can tell a missing user from an ambiguous call id.
        /// </summary>
        public virtual UserDataContract GetUserByCallId(string callId)
        {
            using (var context = new Context(connectionString))
            {
                var users = context.Users.Include("DeviceAddresses").Where(u => u.CallId == callId).ToList();
                if (users.Count == 1)
                    return UserConverter.Convert(users[0]);

                if (users.Count == 0)
                    throw new ItemNotFoundException("User with callid " + callId + " not found");

                throw new ItemNotUniqueException("Multiple users with callid " + callId + " was found");
            }
        }

        /// <summary>
        /// Keeps users whose call id is in callIds and who have at least one device address. The
        /// deciding address must have a Kind other than 3; that address is the one flagged as main
        /// when one exists, otherwise the first address. An empty callIds sequence matches nobody
        /// and yields an empty list.
        /// </summary>
        public virtual IEnumerable<UserDataContract> GetUsersByCallId(IEnumerable<string> callIds)
        {
            using (var context = new Context(connectionString))
            {
                var users = context.Users
                    .Where(user => callIds.Contains(user.CallId) && user.DeviceAddresses.Count > 0 && (
                            (user.DeviceAddresses.Any(da => da.IsUserMainDeviceAddress) && user.DeviceAddresses.FirstOrDefault(da => da.IsUserMainDeviceAddress).Kind != 3) ||
                            (user.DeviceAddresses.All(da => !da.IsUserMainDeviceAddress) && user.DeviceAddresses.FirstOrDefault().Kind != 3)
                        ))
                    .ToList();

                // Conversion runs over the materialized list while the context is still open.
                return users.Select(user => UserConverter.Convert(user)).ToList();
            }
        }

        /// <summary>
        /// True when no stored user name equals userName under the ordinal, case-sensitive
        /// comparison written here.
        /// </summary>
        public virtual bool IsUserNameUnique(string userName)
        {
            using (var context = new Context(connectionString))
                return !context.Users.Any(x => x.Username.Equals(userName, StringComparison.Ordinal));
        }

        /// <summary>
        /// Same check as IsUserNameUnique, applied to the numerical user id.
        /// </summary>
        public virtual bool IsNumericalUserIdUnique(string numericalUserId)
        {
            using (var context = new Context(connectionString))
                return !context.Users.Any(x => x.NumericalUserId.Equals(numericalUserId, StringComparison.Ordinal));
        }

        /// <summary>
        /// True when a module on siteId has a non-empty prefix that begins any of the callIds. For
        /// example, prefix "9" with call ids {"912", "300"} gives true because "912" starts with
        /// "9". A module with prefix "" never counts.
        /// </summary>
        public virtual bool DoCallIdsCollideWithPrefix(int siteId, params string[] callIds)
        {
            using (var context = new Context(connectionString))
                return context.Modules.Any(m => callIds.Any(c => c.StartsWith(m.Prefix)) && m.Prefix != string.Empty && m.Site.Id == siteId);
        }

        /// <summary>
        /// A null or empty prefix returns false before any query runs. Otherwise this is true if
        /// any user or messaging group call id on any site begins with prefix; for prefix "45", a
        /// user with call id "4501" makes it true.
        /// </summary>
        public virtual bool DoPrefixCollideWithCallIds(string prefix)
        {
            using (var context = new Context(connectionString))
                return !string.IsNullOrEmpty(prefix) && (context.Users.Any(u => u.CallId.StartsWith(prefix)) || context.MessagingGroups.Any(g => g.CallId.StartsWith(prefix)));
        }

        /// <summary>
        /// Unique here means no main-address user and no messaging group in the module's prefix
        /// group holds callId. Device addresses are not consulted.
        /// </summary>
        public virtual bool IsCallIdUnique(string callId, int moduleId, int siteId)
        {
            return IsCallIdUniqueBase(callId, moduleId, siteId, false);
        }

        /// <summary>
        /// The stricter inverse of IsCallIdUnique: device-address numbers also count, so a callId
        /// can be unique yet still in use.
        /// </summary>
        public virtual bool IsCallIdInUse(string callId, int moduleId, int siteId)
        {
            return !IsCallIdUniqueBase(callId, moduleId, siteId, true);
        }

        /// <summary>
        /// Returns false at the first conflict found, checking in this order: the central-contacts
        /// setting, users, messaging groups, then device addresses when asked. It returns true only
        /// when none of these match. Modules are grouped by prefix within the site, so a clash with
        /// any module on that site sharing the same prefix counts, not only a clash with moduleId.
        /// </summary>
        private bool IsCallIdUniqueBase(string callId, int moduleId, int siteId, bool checkDeviceAddresses)
        {
            using (var context = new Context(connectionString))
            {
                // Reads the platform application's CentralContacts/MobilePhonebookNumber setting;
                // a missing row gives null through the null-conditional operator.
                string centralContactRobinNumber = context.ApplicationSettings.AsNoTracking()
                    .FirstOrDefault(x =>
                        x.ApplicationIdentifier.Equals(Constants.PlatformApplicationIdentifierGuid)
                        && x.CategoryKey == "CentralContacts"
                        && x.SettingKey == "MobilePhonebookNumber"
                    )?.StringValue;

                // A callId equal to that setting is always reported as taken. When the setting is
                // absent, centralContactRobinNumber is null and only a null callId matches here.
                if (callId == centralContactRobinNumber)
                {
                    return false;
                }

                // Single throws when moduleId does not exist. A null prefix becomes empty so that
                // the next query treats null and empty prefixes as one group.
                var modulePrefix = context.Modules.Single(m => m.Id == moduleId).Prefix ?? string.Empty;

                // Example: module 7 has a null prefix, so modulePrefix is "". All modules on
                // siteId whose prefix is "" or null are collected, while a module with prefix "8"
                // is left out.
                List<int> moduleIds = context.Modules
                    .Where(m => (m.Prefix == modulePrefix || (m.Prefix == null && modulePrefix == string.Empty)) && m.Site.Id == siteId)
                    .Select(m => m.Id)
                    .ToList();
                // Only users on this site whose main device address is linked to a grouped module
                // count. A user whose call id matches but whose main address is not linked to such
                // a module is ignored here.
                if (context.Users.AsNoTracking().Any(user => user.CallId == callId && user.Site.Id == siteId
                                                             && user.DeviceAddresses.Any(da => da.IsUserMainDeviceAddress
                                                                                               && da.Modules.Any(item => moduleIds.Contains(item.Id))
                                                                 )))
                {
                    return false;
                }

                // A messaging group counts when its own module is in the group and lies on the
                // same site.
                if (context.MessagingGroups.AsNoTracking().Any(group => group.CallId == callId
                                                                        && group.Module.Site.Id == siteId
                                                                        && moduleIds.Contains(group.Module.Id)))
                {
                    return false;
                }

                // Only IsCallIdInUse passes true, so only it reaches the device-address checks.
                if (checkDeviceAddresses)
                {
                    // A device address whose number equals callId conflicts when it is linked
                    // directly to any grouped module.
                    if (context.DeviceAddresses.AsNoTracking().Any(deviceAddress =>
                                deviceAddress.NumberAddress == callId
                                && deviceAddress.Modules.Any(item => moduleIds.Contains(item.Id))
                            ))
                    {
                        return false;
                    }

                    // It also conflicts when its device type's category belongs to a grouped
                    // module, even without a direct module link.
                    if (context.DeviceAddresses.AsNoTracking().Any(deviceAddress =>
                                deviceAddress.NumberAddress == callId
                                && moduleIds.Contains(deviceAddress.DeviceTypeWithCategory.Category.Module.Id)
                            ))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// A null user name returns false without touching the database. Any exception, a failed
        /// connection included, is caught and also gives false, so false does not prove the name is
        /// free.
        /// </summary>
        public virtual bool UserNameExists(string userName)
        {
            if (userName == null)
            {
                return false;
            }

            try
            {
                using (var context = new Context(connectionString))
                {
                    if (context.Users.FirstOrDefault(item => item.Username == userName) != null)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the full entity and converts it. A null name, no match, or any exception returns
        /// false with user set to null.
        /// </summary>
        public virtual bool TryGetUserByUserName(string userName, out UserDataContract user)
        {
            if (userName == null)
            {
                user = null;
                return false;
            }

            try
            {
                using (var context = new Context(connectionString))
                {
                    var userModel = context.Users.FirstOrDefault(item => item.Username == userName);
                    if (userModel != null)
                    {
                        user = UserConverter.Convert(userModel);
                        return true;
                    }

                    user = null;
                    return false;
                }
            }
            catch (Exception)
            {
                user = null;
                return false;
            }
        }

        /// <summary>
        /// Projects in the database straight into a UserDataContract. Only Id, the name parts,
        /// Initials and organization ids are filled; every other contract property keeps its
        /// default value.
        /// </summary>
        public virtual bool TryGetUserByUserNameSlim(string userName, out UserDataContract user)
        {
            if (userName == null)
            {
                user = null;
                return false;
            }

            try
            {
                using (var context = new Context(connectionString))
                {
                    var userDataContract = context.Users.Include(u => u.Organizations).Where(item => item.Username == userName).Select(u => new UserDataContract
                    {
                        Id = u.Id,
                        FirstName = u.Firstname,
                        LastName = u.Lastname,
                        MiddleName = u.MiddleName,
                        Initials = u.Initials,
                        Organizations = u.Organizations.Select(o => o.Id),
                    }).FirstOrDefault();
                    if (userDataContract != null)
                    {
                        user = userDataContract;
                        return true;
                    }

                    user = null;
                    return false;
                }
            }
            catch (Exception)
            {
                user = null;
                return false;
            }
        }

        /// <summary>
        /// Narrows the query in the database to users with a main device address whose device type
        /// category belongs to moduleId, and loads all of them. It then picks the first user whose
        /// CallId equals callId ordinally, in memory. Any exception thrown while querying or
        /// comparing is swallowed and gives false with user null.
        /// </summary>
        public virtual bool TryGetUserByCallId(string callId, int moduleId, out UserDataContract user)
        {
            try
            {
                using (var context = new Context(connectionString))
                {
                    var userModel = context.Users.Where(u => u.DeviceAddresses.Any(da => da.IsUserMainDeviceAddress && da.DeviceTypeWithCategory.Category.Module.Id == moduleId)).ToList().FirstOrDefault(u => u.CallId.Equals(callId, StringComparison.Ordinal));
                    if (userModel != null)
                    {
                        user = UserConverter.Convert(userModel);
                        return true;
                    }

                    user = null;
                    return false;
                }
            }
            catch (Exception)
            {
                user = null;
                return false;
            }
        }

        /// <summary>
        /// Unlike the other Try lookups this method has no catch, so database errors reach the
        /// caller.
        /// </summary>
        public virtual bool TryGetUserBySid(string sid, out UserDataContract user)
        {
            using (var context = new Context(connectionString))
            {
                var userModel = context.Users.FirstOrDefault(item => item.Sid == sid);
                if (userModel != null)
                {
                    user = UserConverter.Convert(userModel);
                    return true;
                }

                user = null;
                return false;
            }
        }

        /// <summary>
        /// Pages users that have any device address linked to moduleId. Ordering by Id keeps Skip
        /// and Take consistent between calls. Index returns the position after this page: if
        /// LimitBatchCount yields 10, index is 20 and 25 users match, the page holds 5 users, Index
        /// becomes 25 and TotalCount 25.
        /// </summary>
        public virtual UserSearchResultDataContract GetUsersByModule(int moduleId, int index, int batchCount)
        {
            var actualbatchCount = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var all = context.Users
                    .Where(user =>
                        user.DeviceAddresses.Any(deviceAddress =>
                            deviceAddress.Modules.Select(module => module.Id).Contains(moduleId))).OrderBy(user => user.Id);
                // users is still an unexecuted query, so Count and ToList below each make their
                // own database round trip.
                var users = all.Skip(index).Take(actualbatchCount);
                return new UserSearchResultDataContract
                {
                    Index = index + users.Count(),
                    TotalCount = all.Count(),
                    BatchCount = actualbatchCount,
                    Result = users.ToList().Select(item => UserConverter.Convert(item)).ToList()
                };
            }
        }

        /// <summary>
        /// Loads the matching users with their organizations and returns ConvertIdNameAndCallIdOnly
        /// results instead of full contracts.
        /// </summary>
        public virtual IEnumerable<UserDataContract> GetUsersByOrganization(int orgId)
        {
            using (var context = new Context(connectionString))
            {
                return context.Users
                    .Include("Organizations")
                    .Where(user => user.Organizations.Any(org => org.Id == orgId))
                    .ToList()
                    .Select(user => UserConverter.ConvertIdNameAndCallIdOnly(user))
                    .ToList();
            }
        }

        /// <summary>
        /// Uses the same paging and Index arithmetic as GetUsersByModule, over users that have no
        /// site assigned.
        /// </summary>
        public virtual UserSearchResultDataContract GetUsersWithoutSite(int index, int batchCount)
        {
            var actualbatchCount = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var all = context.Users
                    .Where(user => user.Site == null).OrderBy(user => user.Id);
                var users = all.Skip(index).Take(actualbatchCount);
                return new UserSearchResultDataContract
                {
                    Index = index + users.Count(),
                    TotalCount = all.Count(),
                    BatchCount = actualbatchCount,
                    Result = users.ToList().Select(item => UserConverter.Convert(item)).ToList()
                };
            }
        }

        /// <summary>
        /// Builds a new User from the contract: a free UusId is assigned when none is set, the site
        /// is resolved by id, and the passwords are hashed. The result is converted from the entity
        /// after SaveChanges.
        /// </summary>
        public virtual UserDataContract AddUser(UserDataContract user, string password)
        {
            using (var context = new Context(connectionString))
            {
                var userInDb = new User();

                // A UusId of 0 means none is assigned yet. The new value is written onto the
                // caller's contract itself, before Populate runs.
                if (user.UusId == 0)
                {
                    user.UusId = GetFreeUusid();
                }

                UserConverter.Populate(userInDb, user);
                if (user.Site != null)
                {
                    // Single throws for an unknown site id, which aborts the insert before
                    // anything is saved.
                    userInDb.Site = context.Sites.Single(item => item.Id == user.Site.Id);
                }

                // A null password leaves every password field unset; an empty string is still
                // hashed.
                if (password != null)
                {
                    // Two hashes are stored. One is a crypt3 hash whose salt is derived from the
                    // UusId. The other is a PKCS#5 hash over a fresh random salt, and that salt is
                    // stored beside it.
                    var crypt3 = HashHelper.GenerateCrypt3Hash(HashHelper.GenerateCrypt3Hash("at", userInDb.UusId.ToStringInvariant()).Substring(11), password);
                    var salt = HashHelper.CreateRandomSalt(192);
                    var passwordHash = HashHelper.GeneratePkcs5Hash(salt, password);
                    userInDb.PasswordHash = HashHelper.ByteArrayToString(passwordHash);
                    userInDb.PasswordSalt = HashHelper.ByteArrayToString(salt);
                    userInDb.PasswordHash2 = crypt3;
                }

                // The SIP password is passed through EncryptSipPassword with sipKey and a new
                // random salt rather than hashed; an empty or null value leaves it unset.
                if (!user.SipPassword.IsNullOrEmpty())
                {
                    var salt = HashHelper.CreateRandomSalt(16);
                    userInDb.SipPassword = HashHelper.ByteArrayToString(HashHelper.EncryptSipPassword(user.SipPassword, this.sipKey, salt));
                }

                context.Users.Add(userInDb);
                context.SaveChanges();
                return UserConverter.Convert(userInDb);
            }
        }

        /// <summary>
        /// Parses the XML and rejects it unless its first element's default namespace is the Unite
        /// namespace. It then adds one user per Unite User element that has FirstName, LastName and
        /// SiteId children. Elements lacking any of these are skipped without an error. Saving is
        /// left to UsingContextWithSaveWithoutDetectChanges.
        /// </summary>
        public virtual IEnumerable<int> ImportUsersFromXml(string xml, SiteDataContract site)
        {
            var uniteNamespace = (XNamespace) "http://ascom.com/Unite";
            var result = new List<int>();

            var doc = XDocument.Parse(xml);
            // Only the first element's default namespace is compared against the expected one.
            var defaultNamespace = doc.Descendants().First().GetDefaultNamespace();
            if (defaultNamespace != uniteNamespace)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Incorrect namespace declaration. Default namespace ({0}) of input XML differs from expected default namespace ({1}).",
                        defaultNamespace,
                        uniteNamespace));
            }

            this.UsingContextWithSaveWithoutDetectChanges(context =>
            {
                foreach (var userElement in doc.Descendants(uniteNamespace + "User"))
                {
                    var firstNameNode = userElement.Element(uniteNamespace + "FirstName");
                    var lastNameNode = userElement.Element(uniteNamespace + "LastName");
                    var siteNode = userElement.Element(uniteNamespace + "SiteId");

                    if (firstNameNode != null && lastNameNode != null && siteNode != null)
                    {
                        string userFirstName = firstNameNode.Value;
                        string userLastName = lastNameNode.Value;
                        // int.Parse throws FormatException on a non-numeric SiteId, and the Single
                        // below throws on an unknown site; either one ends the import loop.
                        var siteId = int.Parse(siteNode.Value, CultureInfo.InvariantCulture);

                        var userInDb = new User
                        {
                            Firstname = userFirstName,
                            Lastname = userLastName,
                            Site = context.Sites.Single(item => item.Id == siteId)
                        };

                        var insertedUser = context.Users.Add(userInDb);
                        result.Add(insertedUser.Id);
                    }
                }
            });

            return result;
        }
    }
}
