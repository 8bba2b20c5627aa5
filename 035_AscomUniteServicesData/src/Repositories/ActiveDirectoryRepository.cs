/*
 * Stores and queries directory-import data: directory sources per site, their groups, and the sync
 * user rows imported from them, converting between entity models and data contracts through the
 * converter classes. Every public method opens its own Context on the base class's connection
 * string and disposes it before returning, so no tracked entities are shared between calls. Only
 * DeleteActiveDirectory, which calls the group lookup and DeleteGroups, and GetFileImportBySiteId,
 * which calls SaveGroup, call other methods, and each callee uses a separate context. Save methods
 * find an existing row or add a new one, copy scalar fields with a converter's Populate, then
 * re-resolve related entities by id from the same context before SaveChanges. Sync users carry an
 * import status that the removal and status methods set and the status queries filter on, with
 * bulk updates and the user listing handed to StoredProcedureHelper.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Principal;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Repository over directory sources, directory groups and sync users; methods are virtual so
    /// callers can override them, and each method uses its own short-lived context.
    /// </summary>
    public class ActiveDirectoryRepository : Repository
    {
        /// <summary>
        /// Reads the "Context" entry from the application configuration; if that entry is absent
        /// the indexer yields null and reading ConnectionString throws before any repository is
        /// built.
        /// </summary>
        public ActiveDirectoryRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {}

        /// <summary>
        /// The connection string is kept by the base class and used to open a new Context in every
        /// method below.
        /// </summary>
        public ActiveDirectoryRepository(string connectionString) : base(connectionString)
        {}

        #region ActiveDirectory Methods

        /// <summary>
        /// Upserts the directory-sourced record of a site: an existing row matches when it has the
        /// same Id or belongs to the same site, and only rows of kind ActiveDirectory are
        /// considered.
        /// </summary>
        public virtual ActiveDirectoryDataContract SaveActiveDirectory(ActiveDirectoryDataContract activeDirectory)
        {

            using (var context = new Context(connectionString))
            {
                // Matching on site as well as Id means a contract with Id 0 for site 4 updates
                // site 4's existing directory record instead of adding a second one;
                // SingleOrDefault throws if two rows of this kind match.
                var dbActiveDirectory = context.ActiveDirectories.Include("Site").SingleOrDefault(
                    ad => ((ad.Id == activeDirectory.Id || ad.Site.Id == activeDirectory.Site.Id) && ad.ActiveDirectorySourceKind == ActiveDirectorySourceKindEnum.ActiveDirectory));

                if (dbActiveDirectory == null)
                {
                    dbActiveDirectory = new ActiveDirectory();
                    context.ActiveDirectories.Add(dbActiveDirectory);
                }

                // Populate runs before the kind and site are set, so the values assigned below
                // always win over whatever the converter copied.
                ActiveDirectoryConverter.Populate(dbActiveDirectory, activeDirectory);

                // Forcing the kind keeps this record apart from the file-import record of the same
                // site, which SaveFileImport stores with kind File.
                dbActiveDirectory.ActiveDirectorySourceKind = ActiveDirectorySourceKindEnum.ActiveDirectory;
                if (activeDirectory.Site != null)
                {
                    // The site is loaded from this context so the record points at the existing
                    // row; Single throws if the site id does not exist.
                    dbActiveDirectory.Site = context.Sites.Single(item => item.Id == activeDirectory.Site.Id);
                }

                context.SaveChanges();

                // The returned contract is built after SaveChanges, so a newly added record
                // already carries its database-assigned Id.
                return ActiveDirectoryConverter.Convert(dbActiveDirectory);
            }
        }
        /// <summary>
        /// Same upsert as SaveActiveDirectory but for rows of kind File, so a site can hold one
        /// directory record and one file-import record side by side.
        /// </summary>
        public virtual ActiveDirectoryDataContract SaveFileImport(ActiveDirectoryDataContract activeDirectory)
        {

            using (var context = new Context(connectionString))
            {
                // Matches by Id or by site among File rows only; more than one match makes
                // SingleOrDefault throw.
                var dbActiveDirectory = context.ActiveDirectories.Include("Site").SingleOrDefault(
                    ad => ((ad.Id == activeDirectory.Id || ad.Site.Id == activeDirectory.Site.Id) && ad.ActiveDirectorySourceKind == ActiveDirectorySourceKindEnum.File));

                if (dbActiveDirectory == null)
                {
                    dbActiveDirectory = new ActiveDirectory();
                    context.ActiveDirectories.Add(dbActiveDirectory);
                }

                ActiveDirectoryConverter.Populate(dbActiveDirectory, activeDirectory);

                // Set after Populate so the stored kind is always File regardless of the
                // contract's contents.
                dbActiveDirectory.ActiveDirectorySourceKind = ActiveDirectorySourceKindEnum.File;
                if (activeDirectory.Site != null)
                {
                    dbActiveDirectory.Site = context.Sites.Single(item => item.Id == activeDirectory.Site.Id);
                }

                context.SaveChanges();

                return ActiveDirectoryConverter.Convert(dbActiveDirectory);
            }
        }
        

        /// <summary>
        /// Removes a directory source together with its groups; the groups go first through
        /// DeleteGroups, which also runs the stored procedure that updates the users of those
        /// groups.
        /// </summary>
        public virtual void DeleteActiveDirectory(int activeDirectoryId)
        {
            // Delete all groups attached to it first
            var groupsToBeDeleted = GetActiveDirectoryGroupsByActiveDirectoryId(activeDirectoryId);
            // This runs in its own context and commits before the directory row is touched, so the
            // groups are gone even if the directory id is not found below.
            DeleteGroups(groupsToBeDeleted.Select(g => g.Id));

            using (var context = new Context(connectionString))
            {
                var activeDirectory = context.ActiveDirectories.SingleOrDefault(ad => ad.Id == activeDirectoryId);

                // An unknown id is ignored quietly, after any groups with that directory id have
                // already been removed.
                if (activeDirectory == null) return;
                context.ActiveDirectories.Remove(activeDirectory);

                context.SaveChanges();
            }
        }

        #endregion

        #region ActiveDirectoryGroup Methods

        /// <summary>
        /// Upserts a directory group and replaces its default organizations, access right groups,
        /// shared device types and settings groups with the ids listed in the contract.
        /// </summary>
        public virtual ActiveDirectoryGroupDataContract SaveGroup(ActiveDirectoryGroupDataContract activeDirectoryGroup)
        {

            using (var context = new Context(connectionString))
            {
                // All related collections are included so the replacements below work on loaded
                // navigation properties of the tracked entity.
                var group = context.ActiveDirectoryGroups
                    .Include("ActiveDirectory")
                    .Include("DefaultDeviceTypeCategory")
                    .Include("DefaultOrganizations")
                    .Include("DefaultAccessRightGroups")
                    .Include("DefaultSharedDeviceTypesWithCategory")
                    .Include("SettingsGroups")
                    .SingleOrDefault(adGroup => adGroup.Id == activeDirectoryGroup.Id);

                if (group == null)
                {
                    // Find group by Name instead of Id, in case of import from file
                    group = context.ActiveDirectoryGroups
                        .Include("ActiveDirectory")
                        .Include("DefaultDeviceTypeCategory")
                        .Include("DefaultOrganizations")
                        .Include("DefaultAccessRightGroups")
                        .Include("DefaultSharedDeviceTypesWithCategory")
                        .Include("SettingsGroups")
                        .SingleOrDefault(adGroup => adGroup.GroupName == activeDirectoryGroup.GroupName);

                    // Neither Id nor GroupName matched, so a new group is added; a name match is
                    // searched across all directories, not only the one named in the contract.
                    if (group == null)
                    {
                        group = new ActiveDirectoryGroup();
                        context.ActiveDirectoryGroups.Add(group);
                    }
                }

                // Scalar fields are copied first; every navigation property is then re-resolved
                // from this context so only existing rows are linked.
                ActiveDirectoryGroupConverter.Populate(group, activeDirectoryGroup);

                // A null directory on the contract leaves the group's current directory unchanged,
                // unlike the collections below, which are cleared on null.
                if (activeDirectoryGroup.ActiveDirectory != null)
                {
                    group.ActiveDirectory = context.ActiveDirectories.Include("Site").Single(item => item.Id == activeDirectoryGroup.ActiveDirectory.Id);
                }

                // Unlike the collection lookups, Single throws when the given device type id does
                // not exist.
                group.DefaultDeviceTypeCategory = activeDirectoryGroup.DefaultDeviceTypeCategory != null ? context.DeviceTypeWithCategories.Single(item => item.Id == activeDirectoryGroup.DefaultDeviceTypeCategory.Id) : null;

                // Each collection is rebuilt from scratch: contract ids {2, 9} with 9 unknown
                // yield a collection holding only the row with id 2, because unknown ids are
                // skipped silently.
                if (activeDirectoryGroup.DefaultOrganizations != null)
                {
                    group.DefaultOrganizations = new System.Collections.ObjectModel.Collection<Organization>();
                    foreach (var organizations in activeDirectoryGroup.DefaultOrganizations)
                    {
                        var org = context.Organizations.SingleOrDefault(item => item.Id == organizations.Id);
                        if (org != null)
                        {
                            group.DefaultOrganizations.Add(org);
                        }
                    }
                }
                else
                {
                    // A null list on the contract removes every default organization from the
                    // group.
                    group.DefaultOrganizations = null;
                }

                // Same rebuild rule as the organizations: existing ids are linked, unknown ids are
                // skipped, and null clears the collection.
                if (activeDirectoryGroup.DefaultAccessRightGroups != null)
                {
                    group.DefaultAccessRightGroups = new System.Collections.ObjectModel.Collection<AccessRightGroup>();
                    foreach (var accessRightGroup in activeDirectoryGroup.DefaultAccessRightGroups)
                    {
                        var dbAccessRight = context.AccessRightGroups.SingleOrDefault(item => item.Id == accessRightGroup.Id);
                        if (dbAccessRight != null)
                        {
                            group.DefaultAccessRightGroups.Add(dbAccessRight);
                        }
                    }
                }
                else
                {
                    group.DefaultAccessRightGroups = null;
                }

                // Shared device types follow the same rebuild rule: existing ids are linked,
                // unknown ids are skipped, null clears.
                if (activeDirectoryGroup.DefaultSharedDeviceTypesWithCategory != null)
                {
                    group.DefaultSharedDeviceTypesWithCategory = new System.Collections.ObjectModel.Collection<DeviceTypeWithCategory>();
                    foreach (var deviceTypeWithCategory in activeDirectoryGroup.DefaultSharedDeviceTypesWithCategory)
                    {
                        var dtwc = context.DeviceTypeWithCategories.SingleOrDefault(item => item.Id == deviceTypeWithCategory.Id);
                        if (dtwc != null)
                        {
                            group.DefaultSharedDeviceTypesWithCategory.Add(dtwc);
                        }
                    }
                }
                else
                {
                    group.DefaultSharedDeviceTypesWithCategory = null;
                }

                // Settings groups are resolved against MessagingGroups; the same rebuild rule
                // applies.
                if (activeDirectoryGroup.SettingsGroups != null)
                {
                    group.SettingsGroups = new System.Collections.ObjectModel.Collection<MessagingGroup>();
                    foreach (var settingsGroup in activeDirectoryGroup.SettingsGroups)
                    {
                        var msgGroup = context.MessagingGroups.SingleOrDefault(item => item.Id == settingsGroup.Id);
                        if (msgGroup != null)
                        {
                            group.SettingsGroups.Add(msgGroup);
                        }
                    }
                }
                else
                {
                    group.SettingsGroups = null;
                }

                // One SaveChanges commits the scalar updates and all relationship changes
                // together.
                context.SaveChanges();

                // Converted after saving so a new group's Id is set in the returned contract.
                return ActiveDirectoryGroupConverter.Convert(group);
            }
        }

        /// <summary>
        /// Deletes the groups with the given ids in one context; ids that match no row are skipped.
        /// </summary>
        public virtual void DeleteGroups(IEnumerable<int> activeDirectoryGroupIds)
        {
            using (var context = new Context(connectionString))
            {
                foreach (var groupId in activeDirectoryGroupIds)
                {
                    // Each id is looked up separately, so n ids cost n queries before the single
                    // commit.
                    var group = context.ActiveDirectoryGroups.SingleOrDefault(adGroup => adGroup.Id == groupId);

                    if (group != null)
                    {
                        context.ActiveDirectoryGroups.Remove(group);
                    }
                }
                // The removals are committed before the stored procedure runs, so the procedure
                // sees the groups as already deleted.
                context.SaveChanges();

                // Update date import for users that was attached to AdGroup
                StoredProcedureHelper.BatchUpdateSyncActiveDirectoryAsPendingDelete((int)SyncActiveDirectoryUserImportStateDataContract.PendingDelete, context);
            }
        }
        #endregion

        #region SyncActiveDirectoryUser Methods

        /// <summary>
        /// Saves many sync users in one context and one transaction: per-user saves neither commit
        /// nor convert, and a single SaveChanges at the end commits them all.
        /// </summary>
        public virtual void SaveSyncActiveDirectoryUsers(IEnumerable<SyncActiveDirectoryUserDataContract> syncUsers, bool saveThumbnail = true, bool saveTitle = true)
        {
            using (var context = new Context(connectionString))
            {
                foreach (var syncUser in syncUsers)
                {
                    // Users added earlier in this loop are only tracked, not yet in the database,
                    // so the database lookup for a later item in the same batch does not see them.
                    DoSaveSyncActiveDirectoryUser(context, syncUser, saveThumbnail, saveTitle, false, true);
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Saves one sync user, commits immediately and returns the converted entity.
        /// </summary>
        public virtual SyncActiveDirectoryUserDataContract SaveSyncActiveDirectoryUser(SyncActiveDirectoryUserDataContract syncUser, bool saveThumbnail = true, bool saveTitle = true)
        {
            using (var context = new Context(connectionString))
            {
                return DoSaveSyncActiveDirectoryUser(context, syncUser, saveThumbnail, saveTitle);
            }
        }

        /// <summary>
        /// Commits like SaveSyncActiveDirectoryUser but skips the conversion and returns nothing.
        /// </summary>
        public virtual void SaveSyncActiveDirectoryUserNoReturn(SyncActiveDirectoryUserDataContract syncUser, bool saveThumbnail = true, bool saveTitle = true)
        {
            using (var context = new Context(connectionString))
            {
                DoSaveSyncActiveDirectoryUser(context, syncUser, saveThumbnail, saveTitle, true, true);
            }
        }

        /// <summary>
        /// Finds or creates a sync user row, copies its scalar fields, reconciles its four id-based
        /// collections and its two device type links, then optionally commits and converts; the
        /// flags let batch callers defer both steps.
        /// </summary>
        private static SyncActiveDirectoryUserDataContract DoSaveSyncActiveDirectoryUser(Context context, SyncActiveDirectoryUserDataContract syncUser, bool saveThumbnail, bool saveTitle, bool saveChanges = true, bool dontReturnObject = false)
        {
            // A row matches on any one of: same Id; same SID and user name, both non-empty; same
            // non-empty CallId; same primary device type; same secondary device type. If several
            // rows match, SingleOrDefault throws.
            var syncUserDb = context.SyncActiveDirectoryUsers
                .Include("DeviceTypeWithCategory")
                .Include("Organizations")
                .Include("AccessRightGroups")
                .Include(x => x.ActiveDirectoryGroups)
                .Include("SharedDeviceTypesWithCategory")
                .Include(x => x.SettingsGroups)
                .SingleOrDefault(
                    user => (user.Id == syncUser.Id
                                    ||
                                    // Comparaison on UserName + Sid must be first comparaison done in case the AD's user lost his Guid...
                                    (!string.IsNullOrEmpty(syncUser.SidAd) && user.SidAd == syncUser.SidAd && !string.IsNullOrEmpty(syncUser.UserName) && user.UserName == syncUser.UserName)
                                    ||
                                    !string.IsNullOrEmpty(syncUser.CallId) && user.CallId == syncUser.CallId
                                    ||
                                    (syncUser.DeviceTypeWithCategoryId != null && user.DeviceTypeWithCategory != null && user.DeviceTypeWithCategory.Id == syncUser.DeviceTypeWithCategoryId)
                                    ||
                                    (user.SecondaryDeviceTypeWithCategory != null && user.SecondaryDeviceTypeWithCategory.Id == syncUser.SecondaryDeviceTypeWithCategoryId)));

            // No rule matched, so the incoming user becomes a new tracked row.
            if (syncUserDb == null)
            {
                syncUserDb = new SyncActiveDirectoryUser();
                context.SyncActiveDirectoryUsers.Add(syncUserDb);
            }

            // The thumbnail and title flags are passed to the converter so callers can leave those
            // stored values untouched.
            SyncActiveDirectoryUserConverter.Populate(syncUserDb, syncUser, saveThumbnail, saveTitle);
            // The incoming Password value is written to PasswordHash as given; no transformation
            // happens here.
            syncUserDb.PasswordHash = syncUser.Password;

            // Handle Organiations
            if (syncUserDb.Organizations == null || !syncUserDb.Organizations.Any())
            {
                // When the stored collection is empty, the incoming ids are loaded whole; ids with
                // no matching row are left out by the query.
                if (syncUser.DefaultOrganizationIds != null && syncUser.DefaultOrganizationIds.Any())
                {
                    syncUserDb.Organizations = context.Organizations.Where(item => syncUser.DefaultOrganizationIds.Contains(item.Id)).ToList();
                }
            }
            else if (syncUserDb.Organizations != null && syncUserDb.Organizations.Any() && !syncUser.DefaultOrganizationIds.NullAsEmpty().Any())
            {
                syncUserDb.Organizations.Clear();
            }
            else if (syncUserDb.Organizations != null && syncUserDb.Organizations.Any() && syncUser.DefaultOrganizationIds != null && syncUser.DefaultOrganizationIds.Any())
            {
                // Both sides are non-empty, so only the difference is applied: stored {1, 2, 3}
                // and incoming {2, 3, 4} give remove {1} and add {4}, and the links to 2 and 3 are
                // left as they are.
                var currentOrgIds = syncUserDb.Organizations.Select(item => item.Id).ToList();

                var remove = currentOrgIds.Except(syncUser.DefaultOrganizationIds);
                var add = syncUser.DefaultOrganizationIds.Except(currentOrgIds);

                // 2 - Remove them
                syncUserDb.Organizations.RemoveWhere(item => remove.Contains(item.Id));

                // 3 - Add them
                context.Organizations.Where(item => add.Contains(item.Id)).ToList().ForEach(org => syncUserDb.Organizations.Add(org));
            }

            // Handle Settings Groups
            if (syncUserDb.SettingsGroups == null || !syncUserDb.SettingsGroups.Any())
            {
                // Settings groups follow the same three-way rule as organizations: load when the
                // stored side is empty, clear when the incoming side is empty, otherwise apply the
                // difference.
                if (syncUser.SettingsGroups != null && syncUser.SettingsGroups.Any())
                {
                    // The incoming SettingsGroups list holds ids, resolved here against
                    // MessagingGroups.
                    syncUserDb.SettingsGroups = context.MessagingGroups.Where(item => syncUser.SettingsGroups.Contains(item.Id)).ToList();
                }
            }
            else if (syncUserDb.SettingsGroups != null && syncUserDb.SettingsGroups.Any() && !syncUser.SettingsGroups.NullAsEmpty().Any())
            {
                syncUserDb.SettingsGroups.Clear();
            }
            else if (syncUserDb.SettingsGroups != null && syncUserDb.SettingsGroups.Any() && syncUser.SettingsGroups != null && syncUser.SettingsGroups.Any())
            {
                // Stored {5, 6} and incoming {6, 7} remove 5 and add 7.
                var currentMessagingGroupIds = syncUserDb.SettingsGroups.Select(item => item.Id).ToList();

                var remove = currentMessagingGroupIds.Except(syncUser.SettingsGroups);
                var add = syncUser.SettingsGroups.Except(currentMessagingGroupIds);

                // 2 - Remove them
                syncUserDb.SettingsGroups.RemoveWhere(item => remove.Contains(item.Id));

                // 3 - Add them
                context.MessagingGroups.Where(item => add.Contains(item.Id)).ToList().ForEach(msg => syncUserDb.SettingsGroups.Add(msg));
            }

            // Handle ActiveDirectoryGroups
            if (syncUserDb.ActiveDirectoryGroups == null || !syncUserDb.ActiveDirectoryGroups.Any())
            {
                // Directory group links use the same three-way rule, with the incoming list
                // holding group ids.
                if (syncUser.ActiveDirectoryGroups != null && syncUser.ActiveDirectoryGroups.Any())
                {
                    syncUserDb.ActiveDirectoryGroups = context.ActiveDirectoryGroups.Where(item => syncUser.ActiveDirectoryGroups.Contains(item.Id)).ToList();
                }
            }
            else if (syncUserDb.ActiveDirectoryGroups != null && syncUserDb.ActiveDirectoryGroups.Any() && (syncUser.ActiveDirectoryGroups == null || !syncUser.ActiveDirectoryGroups.Any()))
            {
                syncUserDb.ActiveDirectoryGroups.Clear();
            }
            else if (syncUserDb.ActiveDirectoryGroups != null && syncUserDb.ActiveDirectoryGroups.Any() && syncUser.ActiveDirectoryGroups != null && syncUser.ActiveDirectoryGroups.Any())
            {
                // The difference is computed on group ids, although the variable name refers to
                // messaging groups.
                var currentMessagingGroupIds = syncUserDb.ActiveDirectoryGroups.Select(item => item.Id).ToList();

                var remove = currentMessagingGroupIds.Except(syncUser.ActiveDirectoryGroups);
                var add = syncUser.ActiveDirectoryGroups.Except(currentMessagingGroupIds);

                // 2 - Remove them
                syncUserDb.ActiveDirectoryGroups.RemoveWhere(item => remove.Contains(item.Id));

                // 3 - Add them
                context.ActiveDirectoryGroups.Where(item => add.Contains(item.Id)).ToList().ForEach(org => syncUserDb.ActiveDirectoryGroups.Add(org));
            }

            // Handle SharedDeviceWithCategoryTypes
            if (syncUserDb.SharedDeviceTypesWithCategory == null || !syncUserDb.SharedDeviceTypesWithCategory.Any())
            {
                // Shared device types follow the same three-way rule, with the ids taken from
                // DefaultSharedDeviceTypeWithCategoryIds.
                if (syncUser.DefaultSharedDeviceTypeWithCategoryIds != null && syncUser.DefaultSharedDeviceTypeWithCategoryIds.Any())
                {
                    syncUserDb.SharedDeviceTypesWithCategory = context.DeviceTypeWithCategories.Where(item => syncUser.DefaultSharedDeviceTypeWithCategoryIds.Contains(item.Id)).ToList();
                }
            }
            else if (syncUserDb.SharedDeviceTypesWithCategory != null && syncUserDb.SharedDeviceTypesWithCategory.Any() && (syncUser.DefaultSharedDeviceTypeWithCategoryIds == null || !syncUser.DefaultSharedDeviceTypeWithCategoryIds.Any()))
            {
                syncUserDb.SharedDeviceTypesWithCategory.Clear();
            }
            else if (syncUserDb.SharedDeviceTypesWithCategory != null && syncUserDb.SharedDeviceTypesWithCategory.Any() && syncUser.DefaultSharedDeviceTypeWithCategoryIds != null && syncUser.DefaultSharedDeviceTypeWithCategoryIds.Any())
            {
                // Stored {10} and incoming {10, 11} remove nothing and add 11.
                var currentSharesDeviceTypes = syncUserDb.SharedDeviceTypesWithCategory.Select(item => item.Id).ToList();

                var remove = currentSharesDeviceTypes.Except(syncUser.DefaultSharedDeviceTypeWithCategoryIds);
                var add = syncUser.DefaultSharedDeviceTypeWithCategoryIds.Except(currentSharesDeviceTypes);

                // 2 - Remove them
                syncUserDb.SharedDeviceTypesWithCategory.RemoveWhere(item => remove.Contains(item.Id));

                // 3 - Add them
                context.DeviceTypeWithCategories.Where(item => add.Contains(item.Id)).ToList().ForEach(org => syncUserDb.SharedDeviceTypesWithCategory.Add(org));
            }

            // Handle AccessRightGroups
            if (syncUserDb.AccessRightGroups == null || !syncUserDb.AccessRightGroups.Any())
            {
                // Access right groups follow the same rule, with ids taken from the incoming
                // AccessRightGroups list.
                if (syncUser.AccessRightGroups != null && syncUser.AccessRightGroups.Any())
                {
                    syncUserDb.AccessRightGroups = context.AccessRightGroups.Where(item => syncUser.AccessRightGroups.Contains(item.Id)).ToList();
                }
            }
            else if (syncUserDb.AccessRightGroups != null && syncUserDb.AccessRightGroups.Any() && (syncUser.AccessRightGroups == null || !syncUser.AccessRightGroups.Any()))
            {
                syncUserDb.AccessRightGroups.Clear();
            }
            else if (syncUserDb.AccessRightGroups != null && syncUserDb.AccessRightGroups.Any() && syncUser.AccessRightGroups != null && syncUser.AccessRightGroups.Any())
            {
                // Stored {3, 4} and an incoming list {4} remove 3 and add nothing.
                var currentAccessRightGroups = syncUserDb.AccessRightGroups.Select(item => item.Id).ToList();

                var remove = currentAccessRightGroups.Except(syncUser.AccessRightGroups);
                var add = syncUser.AccessRightGroups.Except(currentAccessRightGroups);

                // 2 - Remove them
                syncUserDb.AccessRightGroups.RemoveWhere(item => remove.Contains(item.Id));

                // 3 - Add them
                context.AccessRightGroups.Where(item => add.Contains(item.Id)).ToList().ForEach(org => syncUserDb.AccessRightGroups.Add(org));
            }

            // Handle DeviceTypeWithCategory
            if (syncUser.DeviceTypeWithCategoryId != null)
            {
                // The device type is reloaded only when it differs from the stored one; an id with
                // no row sets the link to null through SingleOrDefault.
                if (syncUserDb.DeviceTypeWithCategory == null || syncUserDb.DeviceTypeWithCategory.Id != syncUser.DeviceTypeWithCategoryId)
                {
                    syncUserDb.DeviceTypeWithCategory = context.DeviceTypeWithCategories.SingleOrDefault(item => item.Id == syncUser.DeviceTypeWithCategoryId);
                }
            }
            else
            {
                // A null incoming id always clears the primary device type.
                syncUserDb.DeviceTypeWithCategory = null;
            }

            // Handle SecondaryDeviceTypeWithCategory
            if (syncUser.SecondaryDeviceTypeWithCategoryId != null)
            {
                // Same handling for the secondary device type: reload when it differs, clear when
                // the incoming id is null.
                if (syncUserDb.SecondaryDeviceTypeWithCategory == null || syncUserDb.SecondaryDeviceTypeWithCategory.Id != syncUser.SecondaryDeviceTypeWithCategoryId)
                {
                    syncUserDb.SecondaryDeviceTypeWithCategory = context.DeviceTypeWithCategories.SingleOrDefault(item => item.Id == syncUser.SecondaryDeviceTypeWithCategoryId);
                }
            }
            else
            {
                syncUserDb.SecondaryDeviceTypeWithCategory = null;
            }

            // Batch callers pass false so all users in the shared context are committed together
            // by the caller.
            if (saveChanges)
            {
                context.SaveChanges();
            }

            // Avoid an SQL Query
            if (dontReturnObject)
            {
                // Callers that pass true get null and must not rely on the return value.
                return null;
            }

            // Conversion happens after any commit, so a saved new user's Id appears in the
            // contract.
            return SyncActiveDirectoryUserConverter.Convert(syncUserDb);
        }

        /// <summary>
        /// Sets one status for a batch of user ids through a stored procedure, without loading the
        /// users as entities.
        /// </summary>
        public virtual void SetSyncActiveDirectoryUserStatus(SyncActiveDirectoryUserImportStateDataContract status, List<int> syncUsersBatch)
        {
            using (var context = new Context(connectionString))
            {
                StoredProcedureHelper.BatchUpdateSyncActiveDirectoryUsersStatus((int)status, syncUsersBatch, context);
            }
        }

        /// <summary>
        /// Lists sync users from a stored procedure filtered by group ids and the two include
        /// flags, merging rows for the same user and filling each user's id lists from the database
        /// relations.
        /// </summary>
        public virtual List<SyncActiveDirectoryUserDataContract> GetAllSyncActiveDirectoryUsers(List<int> groupIds, bool includeAll = false, bool includeOrphans = false)
        {
            // Keyed by user id so that several procedure rows for one user collapse into a single
            // contract.
            var results = new Dictionary<int, SyncActiveDirectoryUserDataContract>();

            using (var context = new Context(connectionString))
            {
                // The procedure can return one row per user and directory group, which is why the
                // merge below exists.
                var queryResults = StoredProcedureHelper.GetSyncActiveDirectoryUsers(groupIds, includeAll, includeOrphans, context);

                // Each of these four maps loads the relation ids of every sync user in the table,
                // not only the filtered ones, keyed by user id; they are read only for users the
                // procedure returned.
                var userOrganizationRelations =
                    context.SyncActiveDirectoryUsers.Select(
                            u => new
                            {
                                u.Id,
                                OrgIds = u.Organizations.Select(o => o.Id)
                            })
                        .ToDictionary(u => u.Id);
                var userAccessRightGroupRelations =
                    context.SyncActiveDirectoryUsers.Select(
                            u =>
                                new
                                {
                                    u.Id,
                                    AccessRightGroups = u.AccessRightGroups.Select(ar => ar.Id)
                                })
                        .ToDictionary(u => u.Id);
                var userSharedDeviceTypesRelations =
                    context.SyncActiveDirectoryUsers.Select(
                            u =>
                                new
                                {
                                    u.Id,
                                    DeviceTypesWithCategoryIds = u.SharedDeviceTypesWithCategory.Select(dtwc => dtwc.Id)
                                })
                        .ToDictionary(u => u.Id);
                var userSettingsGroupRelations =
                    context.SyncActiveDirectoryUsers.Select(
                            u => new
                            {
                                u.Id,
                                SettingsGroups = u.SettingsGroups.Select(g => g.Id)
                            })
                        .ToDictionary(u => u.Id);

                // Rows for a user seen before only add their group id. For rows (Id 7, group 3)
                // and (Id 7, group 5), the first row is converted and the second adds 5 to that
                // contract's ActiveDirectoryGroups.
                foreach (var queryResult in queryResults)
                {
                    SyncActiveDirectoryUserDataContract syncUser;
                    // A repeated row must carry a group id, since AdGroupId.Value throws on null.
                    if (results.TryGetValue(queryResult.Id, out syncUser))
                    {
                        // Another ad group has been linked to the same user
                        syncUser.ActiveDirectoryGroups.Add(queryResult.AdGroupId.Value);
                    }
                    else
                    {
                        var syncActive =
                            SyncActiveDirectoryUserQueryResultConverter.Convert(queryResult);
                        
                        // Each list comes from the relation map when the user has an entry there;
                        // otherwise the value the converter produced is kept.
                        syncActive.DefaultOrganizationIds = userOrganizationRelations.ContainsKey(syncActive.Id)
                            ? userOrganizationRelations[syncActive.Id].OrgIds.ToList()
                            : syncActive.DefaultOrganizationIds;
                        syncActive.AccessRightGroups =
                            userAccessRightGroupRelations.ContainsKey(syncActive.Id)
                                ? userAccessRightGroupRelations[syncActive.Id].AccessRightGroups.ToList()
                                : syncActive.AccessRightGroups;
                        syncActive.DefaultSharedDeviceTypeWithCategoryIds =
                            userSharedDeviceTypesRelations.ContainsKey(syncActive.Id)
                                ? userSharedDeviceTypesRelations[syncActive.Id].DeviceTypesWithCategoryIds.ToList()
                                : syncActive.DefaultSharedDeviceTypeWithCategoryIds;
                        syncActive.SettingsGroups = userSettingsGroupRelations.ContainsKey(syncActive.Id)
                            ? userSettingsGroupRelations[syncActive.Id].SettingsGroups.ToList()
                            : syncActive.SettingsGroups;

                        // Only the first row of a user reaches this point, so Add never meets a
                        // duplicate key.
                        results.Add(syncActive.Id, syncActive);
                    }
                }

                return results.Values.ToList();
            }
        }


        /// <summary>
        /// Convenience overload with the arguments in the opposite order, filtering on a single
        /// status.
        /// </summary>
        public virtual List<SyncActiveDirectoryUserDataContract> GetAllSyncActiveDirectoryUsersWithStatus(SyncActiveDirectoryUserImportStateDataContract status, ActiveDirectoryDataContract activeDirectory)
        {
            return GetAllSyncActiveDirectoryUsersWithStatus(activeDirectory, status);
        }

        /// <summary>
        /// Returns fully loaded users whose status is one of those given, limited to the
        /// directory's groups, except that PendingDelete users are returned regardless of
        /// directory.
        /// </summary>
        public virtual List<SyncActiveDirectoryUserDataContract> GetAllSyncActiveDirectoryUsersWithStatus(ActiveDirectoryDataContract activeDirectory, params SyncActiveDirectoryUserImportStateDataContract[] statuses)
        {
            var syncUsersResult = new List<SyncActiveDirectoryUserDataContract>();

            // Statuses are cast to int so the filter can compare them with the stored integer
            // Status column inside the query.
            var statusList = statuses.Select(s => (int)s).ToList();

            using (var context = new Context(connectionString))
            {
                // For statuses {Imported, PendingDelete} and directory 2, a PendingDelete user
                // with no groups is returned, while an Imported user is returned only if one of
                // its groups belongs to directory 2.
                var syncActiveDirectoryUser = context.SyncActiveDirectoryUsers
                        .Include("DeviceTypeWithCategory")
                        .Include("SecondaryDeviceTypeWithCategory")
                        .Include("Organizations")
                        .Include("AccessRightGroups")
                        .Include("ActiveDirectoryGroups")
                        .Include("SharedDeviceTypesWithCategory")
                        .Include("SettingsGroups")
                        .Where(u => statusList.Contains(u.Status) && (u.Status == (int)SyncActiveDirectoryUserImportStateDataContract.PendingDelete || u.ActiveDirectoryGroups.Any(g => g.ActiveDirectory.Id == activeDirectory.Id)));

                

                // The query runs when enumerated here, inside the using block, while the context
                // is still open.
                foreach (var item in syncActiveDirectoryUser)
                {
                    var syncUser = SyncActiveDirectoryUserConverter.Convert(item);

                    syncUsersResult.Add(syncUser);
                }

                return syncUsersResult;
            }
        }

        /// <summary>
        /// Same filter as GetAllSyncActiveDirectoryUsersWithStatus, but returns only the SID of
        /// each matching user and loads no related data.
        /// </summary>
        public virtual List<string> GetAllSyncActiveDirectoryUserSidsByStatus(ActiveDirectoryDataContract activeDirectory, params SyncActiveDirectoryUserImportStateDataContract[] statuses)
        {
            var statusList = statuses.Select(s => (int)s).ToList();

            using (var context = new Context(connectionString))
            {
                var syncActiveDirectoryUser = context.SyncActiveDirectoryUsers
                    .Where(u => statusList.Contains(u.Status) && (u.Status == (int)SyncActiveDirectoryUserImportStateDataContract.PendingDelete || u.ActiveDirectoryGroups.Any(g => g.ActiveDirectory.Id == activeDirectory.Id)))
                        .Select(u => u.SidAd);

                // Materialized before the context is disposed; the list may contain duplicates or
                // nulls if the stored SIDs do.
                return syncActiveDirectoryUser.ToList();
            }
        }

        /// <summary>
        /// Returns every directory record of both kinds with its site.
        /// </summary>
        public virtual IEnumerable<ActiveDirectoryDataContract> GetAllActiveDirectories()
        {
            using (var context = new Context(connectionString))
            {
                // ToList runs the database query before the converter is applied in memory.
                var activeDirectories = context.ActiveDirectories.Include("Site")
                    .ToList()
                    .Select(ad => ActiveDirectoryConverter.Convert(ad));

                // The second ToList completes the conversion inside the using block, so the caller
                // never enumerates after the context is disposed.
                return activeDirectories.ToList();
            }
        }
        
        /// <summary>
        /// Deletes one sync user by id; an unknown id does nothing.
        /// </summary>
        public virtual void DeleteSyncActiveDirectoryUser(int syncActiveDirectoryUserId)
        {
            using (var context = new Context(connectionString))
            {
                var syncUser = context.SyncActiveDirectoryUsers.SingleOrDefault(u => u.Id == syncActiveDirectoryUserId);

                if (syncUser == null) return;
                context.SyncActiveDirectoryUsers.Remove(syncUser);

                context.SaveChanges();
            }
        }
        
        /// <summary>
        /// Deletes every sync user whose id is in the list; ids without a row are ignored, and one
        /// SaveChanges commits all removals.
        /// </summary>
        public virtual void DeleteSyncActiveDirectoryUsers(IEnumerable<int> syncActiveDirectoryUserIds)
        {
            using (var context = new Context(connectionString))
            {
                context.SyncActiveDirectoryUsers.Where(u => syncActiveDirectoryUserIds.Contains(u.Id))
                     .ForEach(u => context.SyncActiveDirectoryUsers.Remove(u));

                context.SaveChanges();
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns the directory-kind record of a site, or null if there is none; SingleOrDefault
        /// throws if the site has more than one.
        /// </summary>
        public virtual ActiveDirectoryDataContract GetActiveDirectoryBySiteId(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                var activeDirectory = context.ActiveDirectories.Include("Site").Where(item => item.Site.Id == siteId && item.ActiveDirectorySourceKind == ActiveDirectorySourceKindEnum.ActiveDirectory).SingleOrDefault();
                return activeDirectory != null ? ActiveDirectoryConverter.Convert(activeDirectory) : null;
            }
        }

        /// <summary>
        /// Returns the site's file-import record, creating it on first use with every enable flag
        /// set, together with one default group.
        /// </summary>
        public virtual ActiveDirectoryDataContract GetFileImportBySiteId(int siteId)
        {
            bool isNewAdFile = false;

            using (var context = new Context(connectionString))
            {
                // Only File records are searched, so a site's directory-kind record never
                // satisfies this lookup.
                var activeDirectory = context.ActiveDirectories.Include("Site").Where(item => item.Site.Id == siteId && item.ActiveDirectorySourceKind == ActiveDirectorySourceKindEnum.File).SingleOrDefault();

                if (activeDirectory == null)
                {
                    isNewAdFile = true;
                    // Single throws if the site id does not exist, before anything is added.
                    activeDirectory = new ActiveDirectory {Site = context.Sites.Single(item => item.Id == siteId), ActiveDirectorySourceKind = ActiveDirectorySourceKindEnum.File, EnableAccessRightsSetting = true, EnableDeviceTypeSetting = true, EnableOrganizationSetting = true, EnableTitleSetting = true, EnableNumericalUserIdSetting = true, EnablePinSetting = true};
                    context.ActiveDirectories.Add(activeDirectory);
                    // Saved before conversion so the contract carries the new Id that SaveGroup
                    // needs to link the default group.
                    context.SaveChanges();
                }


                var adContract = ActiveDirectoryConverter.Convert(activeDirectory);


                if (isNewAdFile)
                {
                    // SaveGroup opens its own context and finds the directory by the Id already
                    // committed here; the contract only names the directory, so the group's other
                    // settings come from whatever the converter does with empty values.
                    SaveGroup(new ActiveDirectoryGroupDataContract
                    {
                        ActiveDirectory = adContract
                    });
                }
                return adContract;
            }
        }

        /// <summary>
        /// Returns one fully loaded group with its directory and site, or null when the id is
        /// unknown.
        /// </summary>
        public virtual ActiveDirectoryGroupDataContract GetActiveDirectoryGroupById(int activeDirectoryGroupId)
        {
            using (var context = new Context(connectionString))
            {
                var group = context.ActiveDirectoryGroups
                .Include("ActiveDirectory")
                .Include("ActiveDirectory.Site")
                .Include("DefaultDeviceTypeCategory")
                .Include("DefaultOrganizations")
                .Include("DefaultAccessRightGroups")
                .Include("DefaultSharedDeviceTypesWithCategory")
                .Include("SettingsGroups")
                .SingleOrDefault(item => item.Id == activeDirectoryGroupId);

                return group != null ? ActiveDirectoryGroupConverter.Convert(group) : null;
            }
        }

        /// <summary>
        /// Returns the groups of one directory, sorted by default device type id descending, then
        /// by CallIdAttributeContainer.
        /// </summary>
        public virtual List<ActiveDirectoryGroupDataContract> GetActiveDirectoryGroupsByActiveDirectoryId(int activeDirectoryId)
        {
            using (var context = new Context(connectionString))
            {
                return context.ActiveDirectoryGroups.Include("ActiveDirectory")
                        .Include("ActiveDirectory.Site")
                        .Include("DefaultDeviceTypeCategory")
                        .Include("DefaultOrganizations")
                        .Include("DefaultAccessRightGroups")
                        .Include("DefaultSharedDeviceTypesWithCategory")
                        .Include("SettingsGroups")
                        .Where(item => item.ActiveDirectory.Id == activeDirectoryId)
                        .ToList()
                        .Select(i => ActiveDirectoryGroupConverter.Convert(i))
                        .OrderByDescending(g => g.DefaultDeviceTypeCategory != null ? g.DefaultDeviceTypeCategory.Id : 0)
                        .ThenBy(g => g.CallIdAttributeContainer)
                        .ToList();
            }
        }

        /// <summary>
        /// Returns all AD groups which have users that are in "Status = 18"
        /// Meaning they logged onto DS, and have not yet been associated to AD group because they are not yet in database.
        /// </summary>
        /// <param name="activeDirectoryId"></param>
        /// <returns></returns>
        public virtual List<ActiveDirectoryGroupDataContract> GetActiveDirectoryGroupsByActiveDirectoryIdAndUsersMarkedAsPendingGroupFix(int activeDirectoryId)
        {
            // Assigned inside the context and used as a list in the second query below.
            List<int> groupIds;

            using (var context = new Context(connectionString))
            {
                // Group ids are collected from users in PendingGroupFix across all directories;
                // Distinct keeps a group shared by several such users to one entry.
                groupIds =
                    context.SyncActiveDirectoryUsers.Where(u => u.Status == (int)SyncActiveDirectoryUserImportStateDataContract.PendingGroupFix)
                        .SelectMany(u => u.ActiveDirectoryGroups)
                        .Select(g => g.Id)
                        .Distinct()
                        .ToList();

                // The filter then keeps only this directory's groups from that id list, converts
                // them and sorts them like GetActiveDirectoryGroupsByActiveDirectoryId.
                return context.ActiveDirectoryGroups.Include("ActiveDirectory")
                        .Include("ActiveDirectory.Site")
                        .Include("DefaultDeviceTypeCategory")
                        .Include("DefaultOrganizations")
                        .Include("DefaultAccessRightGroups")
                        .Include("DefaultSharedDeviceTypesWithCategory")
                        .Include("SettingsGroups")
                        .Where(item => item.ActiveDirectory.Id == activeDirectoryId && groupIds.Contains(item.Id))
                        .ToList()
                        .Select(i => ActiveDirectoryGroupConverter.Convert(i))
                        .OrderByDescending(g => g.DefaultDeviceTypeCategory != null ? g.DefaultDeviceTypeCategory.Id : 0)
                        .ThenBy(g => g.CallIdAttributeContainer)
                        .ToList();
            }
        }
        
        /// <summary>
        /// Gets the Sync ActiveDirectory Users connected to this Group.
        /// </summary>
        /// <param name="group">The AD group used to filter the Sync ActiveDirectory Users that will be returned.</param>
        /// <param name="syncIsTriggedAutomatically"></param>
        /// <returns></returns>
        public Dictionary<string/*Sid Ad*/, Tuple<DateTime?/*Last Import Date*/, bool/*is still pending auto Group update*/>> GetSyncActiveDirectoryUsersConnectedToThisGroup(ActiveDirectoryGroupDataContract group, bool syncIsTriggedAutomatically)
        {
            // Maps the SID of each user linked to the group to a tuple of last import date and a
            // flag; the flag is false for every entry, and the syncIsTriggedAutomatically argument
            // is not read.
            using (var context = new Context(connectionString))
            {
                // ToDictionary throws if two linked users share the same SID.
                return context.SyncActiveDirectoryUsers
                    .Where(u => u.ActiveDirectoryGroups.Any(g => g.Id == group.Id))
                    .Select(result => new
                    {
                        result.SidAd,
                        result.LastImport,
                        result.Status
                    })
                    .ToDictionary(result => result.SidAd,
                        // Item1 = last import date, only when the user has been imported
                        result => new Tuple<DateTime?, bool>(result.Status != (int)SyncActiveDirectoryUserImportStateDataContract.NotImported ? result.LastImport : default(DateTime?), false));
            }
        }

        /// <summary>
        /// Removes the Sync ActiveDirectory Users from an AD Group.
        /// <remarks>Warning: the users will not necessarily be removed from this group, some might have to wait until their other AD groups are aware of the removal.</remarks>
        /// </summary>
        /// <param name="groupId">The AD group's ID to remove the Sync ActiveDirectory Users</param>
        /// <param name="syncUsersToRemoveFromGroup">The Sid of the users to remove from this group</param>
        /// <param name="syncIsTriggedAutomatically"></param>
        /// <returns>Returns the users that are still marked as "Pending Auto Group Update" for this group</returns>
        public virtual List<string> RemoveSyncActiveDirectoryUsersFromThisGroup(int groupId, List<string> syncUsersToRemoveFromGroup, bool syncIsTriggedAutomatically)
        {
            // Collects the SIDs of users that keep other groups after this removal, which is the
            // method's return value.
            var usersStillsPendingAutoGroupUpdate = new List<string>();

            using (var context = new Context(connectionString))
            {
                // Users are matched by SID; SIDs in the list without a stored user are ignored.
                foreach (var syncUser in context.SyncActiveDirectoryUsers.Include("ActiveDirectoryGroups").Where(u => syncUsersToRemoveFromGroup.Contains(u.SidAd)))
                {
                    // Only the link to this group is removed; links to other groups stay.
                    syncUser.ActiveDirectoryGroups.RemoveWhere(g => g.Id == groupId);
                    // For a user in groups {4, 8} losing group 4, group 8 remains, so the user
                    // goes to PendingGroupFix and is returned; a user only in group 4 is left with
                    // no groups and gets a delete status.
                    if (!syncUser.ActiveDirectoryGroups.Any())
                    {
                        if (syncIsTriggedAutomatically)
                        {
                            //The SQL sendSyncAdUsers has already been done
                            syncUser.Status = (int)SyncActiveDirectoryUserImportStateDataContract.PendingDelete;
                        }
                        else
                        {
                            // Manual runs use a separate delete status so they can be told apart
                            // from automatic ones.
                            syncUser.Status = (int)SyncActiveDirectoryUserImportStateDataContract.PendingManualDelete;
                        }
                    }
                    else
                    {
                        //It means this user has multiple AD groups, and thus will have to keep the DS Device for itself, until the DS has removed this user from the other groups
                        //aka "Pending Auto AD Group Update"
                        syncUser.Status = (int)SyncActiveDirectoryUserImportStateDataContract.PendingGroupFix;
                        usersStillsPendingAutoGroupUpdate.Add(syncUser.SidAd);
                    }
                }
                
                // One commit applies every link removal and status change made in the loop.
                context.SaveChanges();
            }
            // Returned after the context is disposed; the list holds only SIDs, so it has no
            // dependency on the context.
            return usersStillsPendingAutoGroupUpdate;
        }
        #endregion
    }
}
