/*
 * Reads users from the database and turns them into data contracts for callers, either through an
 * Entity Framework context or, for one count, a direct parameterized SQL query. Each lookup opens
 * its own short-lived context, eager-loads the related rows that the chosen converter needs, and
 * converts while the context is still open. Lookups come in two flavours: the plain ones throw
 * ItemNotFoundException when no row matches, and the IfExists ones return null. The class also
 * holds messaging-group limit constants, a paging limit fixed at construction, and a list of
 * reserved system account names.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Public limits on messaging group counts, split per module and per UPS; each per-UPS
        /// figure is larger than the matching per-module one, e.g. 250 broadcast groups per UPS
        /// against 50 per module.
        /// </summary>
        public const int MessagingGroupMaxNoOfBroadcastGroupsPerModule = 50;

        public const int MessagingGroupMaxNoOfBroadcastGroupsPerUPS = 250;

        public const int MessagingGroupMaxNoOfMulticastGroupsPerModule = 50;

        public const int MessagingGroupMaxNoOfMulticastGroupsPerUPS = 2500;

        public const int MessagingGroupMaxNoOfSequentialAndMulticastGroupsPerModule =
            550;

        public const int MessagingGroupMaxNoOfSequentialAndMulticastGroupsPerUPS =
            25000;

        public const int MessagingGroupMaxNoOfMulticastMembershipsForDevice = 8;

        private const int MessagingGroupInternalMaxLimitDefault = 10000;

        private const int MessagingGroupInternalMaxLimitDefaultUPS = 100000;

        private const int MessagingGroupMaxRecursiveGroupCount = 1000;

        private const int UniteMessagingMaxNoOfArchiveItems = 1000000;

        /// <summary>
        /// Upper bound for paged reads, set once in the constructor; the two shorter constructors
        /// fix it at 1000.
        /// </summary>
        private readonly int maxBatchCount;

        private readonly Random randomizer = new Random();

        private readonly byte[] sipKey = new byte[32];

        /// <summary>
        /// Reserved account names, built once per instance; the last entry comes from the
        /// PatientServiceUserName app setting and falls back to the fixed literal only when that
        /// key is absent, since the indexer then returns null.
        /// </summary>
        private readonly List<string> systemUser = new List<string>
        {
            "Cleanminder_{A16D2CD7-048C-4C75-A29F-B71F2FE1C35F}",
            "Scheduling_{A9EA374B-7DC3-4804-9860-479EEB5F4B31}",
            "Supervision_{E51F6547-0892-4D00-8420-83F098C2528C}",
            "RegisterNewEventClientA5F57887-982D-4ADB-92F1-F7BFDC25A134",
            "AnalyzeService-{39FB616FAAD84417A60894FF7CBE52CB}",
            ConfigurationManager.AppSettings["PatientServiceUserName"] ?? "PatientServiceUserName-{030E0333-AC09-49CA-B5A3-2B1571DF918D}"
        };

        /// <summary>
        /// Needs a connection string entry named Context in the configuration file; without it the
        /// indexer returns null and reading ConnectionString throws before the base constructor
        /// runs.
        /// </summary>
        public UserRepository()
            : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString, 1000)
        {
        }

        public UserRepository(string connectionString)
            : this(connectionString, 1000)
        {
        }

        public UserRepository(string connectionString, int maxBatchCount)
            : base(connectionString)
        {
            this.maxBatchCount = maxBatchCount;
        }

        public int MaxBatchCount => this.maxBatchCount;

        /// <summary>
        /// Gives an empty list for any send kind other than MulticastCategory; otherwise one
        /// invariant-culture string per distinct module category id among the group's users, e.g.
        /// users in categories 3, 3 and 7 give "3" and "7". Every user must have a
        /// MainDeviceAddress with its device type, category chain filled in, or the lambda throws.
        /// </summary>
        public static List<string> GetMulticastCategoryInterfaceIds(MessagingGroupDataContract messagingGroup)
        {
            var interfaceIds = new List<string>();
            if (messagingGroup.SendKind == MessagingGroupSendKindDataContract.MulticastCategory)
            {
                interfaceIds.AddRange(
                    messagingGroup.Users.Select(
                        userItem =>
                        userItem.MainDeviceAddress.DeviceTypeWithCategory.Category.ModuleCategoryId.ToString(CultureInfo.InvariantCulture)).Distinct());
            }

            return interfaceIds;
        }

        /// <summary>
        /// Loads the full user graph through AddIncludes and throws ItemNotFoundException for an
        /// unknown id; GetUserIfExists runs the same query but returns null instead.
        /// </summary>
        public virtual UserDataContract GetUser(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = AddIncludes(context.Users).FirstOrDefault(u => u.Id == id);
                if (user != null)
                {
                    return UserConverter.Convert(user);
                }

                throw new ItemNotFoundException(string.Format("User with id {0} not found", id));
            }
        }

        /// <summary>
        /// Returns how many users hold the given competence title, not a list of ids, so zero means
        /// the title is free; the value is passed as a parameter rather than spliced into the SQL
        /// text, and COUNT(*) comes back as an int, which makes the cast valid.
        /// </summary>
        public virtual int GetCompetenceTitleIdsInUse(int competenceTitleId)
        {
            var sqlQuery = "SELECT COUNT(*) FROM [Unite].[Platform].[Users] WHERE CompetenceTitle_Id = @competenceTitleId";

            using (var connection = new SqlConnection(this.connectionString))
            {
                var command = new SqlCommand(sqlQuery, connection);
                command.Parameters.AddWithValue("@competenceTitleId", competenceTitleId);
                connection.Open();
                return (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Eager-loads every navigation the full conversion walks (site, own and shared device
        /// addresses with their modules and device types, availability, competence title,
        /// organizations and group memberships), so one query brings back the whole graph instead
        /// of one extra load per property touched.
        /// </summary>
        private static IQueryable<User> AddIncludes(IQueryable<User> users)
        {
            return users.Include(u => u.Site)
                .Include(u => u.DeviceAddresses.Select(da => da.Modules))
                .Include(u => u.DeviceAddresses.Select(da => da.DeviceTypeWithCategory.DeviceType))
                .Include(u => u.DeviceAddresses.Select(da => da.DeviceTypeWithCategory.Category.Module))
                .Include(u => u.SharedDeviceTypeWithCategories)
                .Include(u => u.SharedDeviceAddresses.Select(da => da.Modules))
                .Include(u => u.SharedDeviceAddresses.Select(da => da.DeviceTypeWithCategory.DeviceType))
                .Include(u => u.SharedDeviceAddresses.Select(da => da.DeviceTypeWithCategory.Category.Module))
                .Include(u => u.AvailabilityInfo)
                .Include(u => u.CompetenceTitle)
                .Include(u => u.Organizations)
                .Include(u => u.MessagingGroupUsers.Select(mgu => mgu.MessagingGroup));
        }

        /// <summary>
        /// Same paths as AddIncludes without Organizations and MessagingGroupUsers; used together
        /// with ConvertWithoutImagesGroupsAndOrganizations so the lighter query matches what that
        /// converter reads.
        /// </summary>
        private static IQueryable<User> AddIncludesExceptGroupsAndOrganizations(IQueryable<User> users)
        {
            return users.Include(u => u.Site)
                .Include(u => u.DeviceAddresses.Select(da => da.Modules))
                .Include(u => u.DeviceAddresses.Select(da => da.DeviceTypeWithCategory.DeviceType))
                .Include(u => u.DeviceAddresses.Select(da => da.DeviceTypeWithCategory.Category.Module))
                .Include(u => u.SharedDeviceTypeWithCategories)
                .Include(u => u.SharedDeviceAddresses.Select(da => da.Modules))
                .Include(u => u.SharedDeviceAddresses.Select(da => da.DeviceTypeWithCategory.DeviceType))
                .Include(u => u.SharedDeviceAddresses.Select(da => da.DeviceTypeWithCategory.Category.Module))
                .Include(u => u.AvailabilityInfo)
                .Include(u => u.CompetenceTitle);
        }

        /// <summary>
        /// Reads only the CallId column's entity with no includes, since no related data is needed.
        /// </summary>
        public virtual string GetUserCallId(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = context.Users.FirstOrDefault(u => u.Id == id);
                if (user != null)
                {
                    return user.CallId;
                }

                throw new ItemNotFoundException(string.Format("User with id {0} not found", id));
            }
        }

        public virtual UserDataContract GetUserIfExists(int id)
        {
            UserDataContract user = null;
            using (var context = new Context(this.connectionString))
            {
                var dbUser = AddIncludes(context.Users).FirstOrDefault(u => u.Id == id);
                if (dbUser != null)
                {
                    user = UserConverter.Convert(dbUser);
                }

                return user;
            }
        }

        /// <summary>
        /// Matches on SharedDeviceAddresses, not the user's own DeviceAddresses, so it finds
        /// whoever currently holds a shared device; if several users share it, the first row the
        /// database returns wins.
        /// </summary>
        public virtual UserDataContract GetCurrentUserFromDeviceAddressIdIfExists(int deviceAddressId)
        {
            UserDataContract user = null;
            using (var context = new Context(this.connectionString))
            {
                var dbUser =
                    AddIncludes(context.Users).FirstOrDefault(
                        u => u.SharedDeviceAddresses.Any(da => da.Id == deviceAddressId));
                if (dbUser != null)
                {
                    user = UserConverter.Convert(dbUser);
                }

                return user;
            }
        }

        /// <summary>
        /// Uses SingleOrDefault, so more than one row with the id throws rather than picking one;
        /// the returned contract carries only Url and Image, with every other field left at its
        /// default.
        /// </summary>
        public virtual UserDataContract GetUserImageDataIfExists(int id)
        {
            UserDataContract userDataContract = null;
            using (var context = new Context(this.connectionString))
            {
                var dbUser = context.Users.SingleOrDefault(user => user.Id == id);
                if (dbUser != null)
                {
                    userDataContract = new UserDataContract
                    {
                        Url = dbUser.Url,
                        Image = dbUser.Image
                    };
                }

                return userDataContract;
            }
        }

        /// <summary>
        /// siteId 0 selects users with no site; any other value selects users of that site.
        /// Ordering by Id keeps pages stable across calls. Index is the position of the next page,
        /// e.g. index 20 with 15 rows left gives Index 35, and TotalCount counts all matches, not
        /// just this page. The two Count calls and ToList each run their own query.
        /// </summary>
        public virtual UserSearchResultDataContract GetUsers(int siteId, int index, int batchCount)
        {
            using (var context = new Context(this.connectionString))
            {
                // The limited size is also what BatchCount reports back, so callers see the size
                // actually used.
                var fetchBatchCount = LimitBatchCount(batchCount);

                var users =
                    AddIncludes(context.Users).Where(
                        user => (siteId == 0 && user.Site == null) || user.Site.Id == siteId).OrderBy(user => user.Id);
                var filteredResult = users.Skip(index).Take(fetchBatchCount);
                var result = new UserSearchResultDataContract
                {
                    Index = index + filteredResult.Count(),

                    TotalCount = users.Count(),

                    BatchCount = fetchBatchCount,

                    Result = filteredResult.ToList().Select(item => UserConverter.ConvertWithoutImage(item)).ToList()
                };
                return result;
            }
        }

        /// <summary>
        /// Throws ItemNotFoundException when absent; the include set and converter are chosen as a
        /// pair to skip groups and organizations.
        /// </summary>
        public virtual UserDataContract GetUserWithoutImagesGroupsAndOrganizations(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = AddIncludesExceptGroupsAndOrganizations(context.Users).FirstOrDefault(u => u.Id == id);
                if (user != null)
                {
                    return UserConverter.ConvertWithoutImagesGroupsAndOrganizations(user);
                }

                throw new ItemNotFoundException(string.Format("User with id {0} not found", id));
            }
        }

        /// <summary>
        /// Loads only site, shared device types, availability and competence title, which is what
        /// ConvertWithoutGroupsAndDevices is given; device addresses and groups stay unloaded.
        /// </summary>
        public virtual UserDataContract GetUserWithoutGroupsAndDevices(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var user =
                    context.Users.Include(u => u.Site)
                        .Include(u => u.SharedDeviceTypeWithCategories)
                        .Include(u => u.AvailabilityInfo)
                        .Include(u => u.CompetenceTitle)
                        .FirstOrDefault(u => u.Id == id);
                if (user != null)
                {
                    return UserConverter.ConvertWithoutGroupsAndDevices(user);
                }

                throw new ItemNotFoundException(string.Format("User with id {0} not found", id));
            }
        }

        /// <summary>
        /// Only DeviceAddresses is eager-loaded, unlike GetUser, so the converted contract lacks
        /// the other related data; the name match follows the database collation, and with
        /// duplicates the first row returned wins.
        /// </summary>
        public virtual UserDataContract GetUserByUserName(string userName)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = context.Users.Include("DeviceAddresses").FirstOrDefault(u => u.Username == userName);
                if (user != null)
                {
                    return UserConverter.Convert(user);
                }

                throw new ItemNotFoundException(string.Format("User with user name {0} not found", userName));
            }
        }

        /// <summary>
        /// Returns only the Username for an id, throwing ItemNotFoundException when no user has it.
        /// </summary>
        public virtual string GetUserNameByUser(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = context.Users.FirstOrDefault(u => u.Id == id);
                if (user != null)
                {
                    return user.Username;
                }

                throw new ItemNotFoundException(string.Format("User with id {0} not found", id));
            }
        }

        /// <summary>
        /// Looks users up by UusId instead of the primary key, with the same DeviceAddresses-only
        /// loading and first-match behaviour as GetUserByUserName.
        /// </summary>
        public virtual UserDataContract GetUserByuusId(int uusId)
        {
            using (var context = new Context(this.connectionString))
            {
                var user = context.Users.Include("DeviceAddresses").FirstOrDefault(u => u.UusId == uusId);
                if (user != null)
                {
                    return UserConverter.Convert(user);
                }

                throw new ItemNotFoundException(string.Format("User with uusid {0} not found", uusId));
            }
        }
    }
}
