/*
 * Runs one-off data repairs and registers scheduler jobs against the database named by a
 * connection string. Each method opens and disposes its own Context, changes tracked entities or
 * runs raw SQL, and saves before returning. No tracked entity crosses from one method to another.
 * The module password migration reads the Key and Vector members of the seeder class, and the
 * collation fixes read SQL scripts embedded as assembly resources and run them batch by batch.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.DotNet;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
namespace Ascom.Unite.Services.Data.DataPopulation
{
    public static partial class ContextSeeder
    {
        /// <summary>
        /// Every module's Password is replaced by the Base64 text of its encrypted bytes under Key
        /// and Vector. No row's current value is checked first, so whatever text is stored when
        /// this runs is what gets encrypted.
        /// </summary>
        private static void MigrateUniteCMPasswordsIfNecessary(string connectionString)
        {
            using (var ctx = new Context(connectionString))
            {
                foreach (var module in ctx.Modules)
                {
                    module.Password = Convert.ToBase64String(EncryptionHelper.EncryptStringToBytes(module.Password, Key, Vector));
                }
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Picks the ContextSeeds row with the highest Id, meaning the most recently inserted one,
        /// not the greatest version number. Returns null when the table is empty; a stored string
        /// that System.Version cannot parse makes the constructor throw.
        /// </summary>
        private static Version GetLastContextSeedVersion(string connectionString)
        {
            using (var ctx = new Context(connectionString))
            {
                var v = ctx.ContextSeeds.OrderByDescending(s => s.Id).FirstOrDefault();
                return v != null ? new Version(v.Version) : null;
            }
        }

        private static void UpdatePinHash(string connectionString)
        {
            using (var ctx = new Context(connectionString))
            {
                // The filter keeps reruns cheap and non-destructive: users without a PIN, or
                // already holding a PinHash, are never touched, so existing hashes are not
                // overwritten.
                var usersWithPinButNoHash = ctx.Users.Where(user => !string.IsNullOrEmpty(user.Pin) && string.IsNullOrEmpty(user.PinHash));
                foreach (var u in usersWithPinButNoHash)
                {
                    // A new two-character random string is drawn for each user and passed in with
                    // the PIN, so two users with the same PIN can get different hashes.
                    var randomString = HashHelper.RandomString(2);
                    u.PinHash = HashHelper.GenerateCrypt3Hash(randomString, u.Pin);
                }

                ctx.SaveChanges();
            }
        }

        private static void SetDefaultMessagingGroupUcm(string connectionString)
        {
            var roleKey = ModuleRoleDataContract.RoleKeys.MessageGroups.Key;
            // Tracks whether anything was staged, so SaveChanges only runs when at least one role
            // was added.
            bool atleastOneModuleUpdated = false;
            // Add messaging group role to first UCM in each site if none of the sites modules have it on yet
            using (var ctx = new Context(connectionString))
            {
                foreach (var siteId in ctx.Sites.Select(item => item.Id))
                {
                    // Checks whether any module in this site already holds the messaging-group
                    // role key, compared ignoring case. If so, the site is skipped and no second
                    // holder is added.
                    var anySiteModuleHasRole = ctx.ModuleRoles.Where(item => item.Module.Site.Id == siteId && item.RoleKey.Equals(roleKey, StringComparison.InvariantCultureIgnoreCase)).Select(item => item.Module).FirstOrDefault();
                    if (anySiteModuleHasRole == null)
                    {
                        // A qualifying module is one whose capability exposes at least one
                        // broadcast, multicast or sequential messaging-group API. No ordering is
                        // given, so "first" is whichever match the database returns first.
                        var firstUcmInSite = ctx.Modules.FirstOrDefault(item => item.Site.Id == siteId && (item.Capability.ModuleApi.BroadcastMessagingGroup.Any() || item.Capability.ModuleApi.MulticastMessagingGroup.Any() || item.Capability.ModuleApi.SequentialMessagingGroup.Any()));
                        if (firstUcmInSite != null)
                        {
                            atleastOneModuleUpdated = true;
                            // The role is only staged here. Each site is handled at most once, so
                            // staged roles cannot collide across iterations.
                            var roleToAdd = new ModuleRole { ModuleId = firstUcmInSite.Id, RoleKey = roleKey };
                            ctx.ModuleRoles.Add(roleToAdd);
                        }
                    }
                }
                if (atleastOneModuleUpdated)
                {
                    ctx.SaveChanges();
                }
            }
        }

        private static void AddModuleKeepAliveJob(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // Returns early only when exactly one KeepAliveJob exists and its Seconds value
                // contains a '/', a step value like the one in the cron expression below. In every
                // other case, including zero, duplicate or non-step jobs, all existing rows are
                // marked deleted and a single new job is added, so the table ends with exactly one
                // KeepAliveJob.
                var keepAliveJob = context.Jobs.Where(job => job.Type == "KeepAliveJob").ToList();
                if (keepAliveJob.Count == 1)
                {
                    if (keepAliveJob.Single().Seconds.NullAsEmpty().Any(c => c == '/'))
                    {
                        return;
                    }
                }
                if (keepAliveJob.Count >= 1)
                {
                    // Deletion is only marked on the tracked entities; it is committed together
                    // with the new job by the single SaveChanges below.
                    keepAliveJob.ForEach(job => context.Entry(job).State = EntityState.Deleted);
                }

                JobDataContract jobDataContract = new JobDataContract(
                    cronExpr: "0/45 * * * * ? *",
                    type: "KeepAliveJob",
                    group: "ModuleKeepAlive",
                    metadata: null,
                    description: "Module keep alive job",
                    managedByScheduler: true,
                    autoStart: true   //Start job in supervisor
                );

                var job = new Job();
                // Populate copies the contract's values onto the new entity before it is attached.
                job.Populate(jobDataContract);
                context.Jobs.Add(job);
                context.SaveChanges();
            }
        }

        private static void AddHeartBeatJob(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // Unlike the keep-alive job, any single existing HeartBeatJob is kept as it is,
                // whatever its schedule. Two or more are all deleted and replaced by one new row;
                // none leads to one being created.
                var keepAliveJob = context.Jobs.Where(job => job.Type == "HeartBeatJob").ToList();
                if (keepAliveJob.Count == 1)
                {
                    return;
                }
                if (keepAliveJob.Count > 1)
                {
                    keepAliveJob.ForEach(job => context.Entry(job).State = EntityState.Deleted);
                }

                JobDataContract jobDataContract = new JobDataContract(
                    cronExpr: "0/5 * * * * ? *",
                    type: "HeartBeatJob",
                    group: "HeartBeat",
                    metadata: null,
                    description: "Heartbeat for supervisor",
                    managedByScheduler: true,
                    autoStart: true   //Start job in supervisor
                );

                var job = new Job();
                job.Populate(jobDataContract);
                context.Jobs.Add(job);
                context.SaveChanges();
            }
        }

        private static void AddRoundingTimerJob(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // Follows the same keep-one, else replace-all rule as the heartbeat job. The job
                // is stored with an empty cron expression and is neither managed by the scheduler
                // nor auto-started.
                var keepAliveJob = context.Jobs.Where(job => job.Type == "RoundingTimerJob").ToList();
                if (keepAliveJob.Count == 1)
                {
                    return;
                }
                if (keepAliveJob.Count > 1)
                {
                    keepAliveJob.ForEach(job => context.Entry(job).State = EntityState.Deleted);
                }

                JobDataContract jobDataContract = new JobDataContract(
                    cronExpr: string.Empty,
                    type: "RoundingTimerJob",
                    group: "RoundingTimer",
                    metadata: null,
                    description: "RoundingTimer job",
                    managedByScheduler: false,
                    autoStart: false   //Do not start job in supervisor
                );

                var job = new Job();
                job.Populate(jobDataContract);
                context.Jobs.Add(job);
                context.SaveChanges();
            }
        }

        private static void AddUrlWarmUpJob(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // Same rule as the keep-alive job: a single UrlWarmUpJob whose Seconds contains
                // '/' is kept. Otherwise every existing row is deleted and one fresh job is
                // written with the 0/45 expression.
                var urlWarmUpJob = context.Jobs.Where(job => job.Type == "UrlWarmUpJob").ToList();
                if (urlWarmUpJob.Count == 1)
                {
                    if (urlWarmUpJob.Single().Seconds.NullAsEmpty().Any(c => c == '/'))
                    {
                        return;
                    }
                }
                if (urlWarmUpJob.Count >= 1)
                {
                    urlWarmUpJob.ForEach(job => context.Entry(job).State = EntityState.Deleted);
                }

                JobDataContract jobDataContract = new JobDataContract(
                    cronExpr: "0/45 * * * * ? *",
                    type: "UrlWarmUpJob",
                    group: "UrlWarmUp",
                    metadata: null,
                    description: "Url warm up job",
                    managedByScheduler: true,
                    autoStart: true   //Start job in supervisor
                );

                var job = new Job();
                job.Populate(jobDataContract);
                context.Jobs.Add(job);
                context.SaveChanges();
            }
        }

        private static void AddCleanFinishedAlertsJob(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // The contract is built before the lookup because it is applied in both branches.
                JobDataContract jobDataContract = new JobDataContract(
                    cronExpr: "0 20 0/1 * * ? *",
                    type: "CleanFinishedAlertsJob",
                    group: "CleanAlerts",
                    metadata: null,
                    description: "Clean alerts in send state finsihed",
                    managedByScheduler: true,
                    autoStart: true   //Start job in supervisor
                );

                var existingCleanFinishedAlertsJobs = context.Jobs.Where(job => job.Type == "CleanFinishedAlertsJob").ToList();
                // When rows exist, the first returned row is overwritten with the current contract
                // values and the rest are deleted. When none exist, a new row is added. Either way
                // the table ends with one CleanFinishedAlertsJob that matches the contract, even
                // after repeated runs.
                if (existingCleanFinishedAlertsJobs.Count > 0)
                {
                    existingCleanFinishedAlertsJobs.First().Populate(jobDataContract);
                    existingCleanFinishedAlertsJobs.Skip(1).ToList().ForEach(job => context.Entry(job).State = EntityState.Deleted);
                }
                else
                {
                    var job = new Job();
                    job.Populate(jobDataContract);
                    context.Jobs.Add(job);
                }
                context.SaveChanges();
            }
        }

        private static void RevertIncorrectPasswordPolicyBlockingTime(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // 1 hour, 5 minutes and 7 seconds
                var incorrectPasswordBlockingPeriods = context.PasswordPolicies.Where(policy =>
                     policy.BlockingPeriodTicks == 39070000000L).ToList();

                // Only policies with exactly the tick value above are changed. Each is reset to 5
                // seconds, which is 50,000,000 ticks at 100 ns per tick; policies with any other
                // period are left alone.
                foreach (var incorrectBlockingPeriodPolicy in incorrectPasswordBlockingPeriods)
                {
                    incorrectBlockingPeriodPolicy.BlockingPeriodTicks = new TimeSpan(hours: 0, minutes: 0, seconds: 5).Ticks;
                }
                context.SaveChanges();
            }
        }

        private static void MigrateNumberAdminToAddMessagingGroupAdminAccessRight(string connectionString)
        {
            Guid userAndNumberAdminAllOrgsGuid = new Guid("74EB1F66-6522-4105-AD44-3BF8E8599C4E");
            Guid messagingGroupAdminGuid = new Guid("15937544-4E17-46A5-A180-12FC57D60848");

            using (var context = new Context(connectionString))
            {
                var userAndNumberAdmin = context.AccessRightGroups.FirstOrDefault(arg => arg.Id == userAndNumberAdminAllOrgsGuid);
                var messagingGroupAdmin = context.AccessRightGroups.FirstOrDefault(arg => arg.Id == messagingGroupAdminGuid);

                // A missing group is treated as having no users, so neither lookup can throw.
                // Distinct removes repeated entries before the set difference.
                List<User> usersInUserAndNumberAdmin = userAndNumberAdmin != null ? userAndNumberAdmin.Users.Distinct().ToList() : new List<User>();
                List<User> usersInMessagingGroupAdmin = messagingGroupAdmin != null ? messagingGroupAdmin.Users.Distinct().ToList() : new List<User>();

                // Except uses default equality. Within one context each user row is a single
                // tracked instance, so the same user in both groups is recognised. For example, if
                // the first group holds u1 and u2 and the second holds u2, only u1 is added.
                IEnumerable<User> usersToAddMessagingGroupAdminAccessRights = usersInUserAndNumberAdmin.Except(usersInMessagingGroupAdmin);

                // Users can only be added when the target group exists; otherwise nothing changes
                // and SaveChanges commits nothing.
                if (messagingGroupAdmin != null)
                {
                    foreach (var user in usersToAddMessagingGroupAdminAccessRights)
                    {
                        messagingGroupAdmin.Users.Add(user);
                    }
                }

                context.SaveChanges();
            }
        }

        private static void FixFunctionalAndFixedPhoneUsers(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // Only Id and Name are loaded. This gives a detached list to iterate while the
                // user query below runs on the same context.
                var orgsThatShouldHaveSingleFixedPhoneAndSingleFunctonalUser =
                    context.Organizations.Select(o => new { o.Id, o.Name }).ToList();

                foreach (var org in orgsThatShouldHaveSingleFixedPhoneAndSingleFunctonalUser)
                {
                    // Functional and fixedphone users' firstname should be equal to callid and lastname to the organization name
                    foreach (var user in context.Users.Where(u => u.IsHidden && u.DeviceAddresses.Any(
                        da => da.Organization != null && da.Organization.Id == org.Id)))
                    {
                        user.Firstname = user.CallId;
                        user.Lastname = org.Name;
                        user.ExistsOnModule = true;
                    }
                    // Changes are saved after each organisation rather than once at the end.
                    context.SaveChanges();
                }
            }
        }

        private static void FixCaseInsensitiveCallIds(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // Reads the collation of the CallId column from SQL Server's catalog view. An
                // empty result means the column was not found, and the method then does nothing.
                var collation = context.Database.SqlQuery<string>(
                    "select collation_name from sys.columns where object_id=OBJECT_ID(N'Platform.DeviceAddresses',N'U') and name='CallId'")
                    .ToList();

                // We only fix the issue affecting some customers with the old Latin1_General_CI_AS collation.
                // The new Latin1_General_CS_AS collation is left alone.
                if (collation.Any() && collation.First().Contains("_CI_"))
                {
                    // Derives the case-sensitive variant of whatever case-insensitive collation is
                    // present, for example Latin1_General_CI_AS becomes Latin1_General_CS_AS.
                    // Accent and other suffixes of the original are kept.
                    string newCollation = collation.First().Replace("_CI_", "_CS_");

                    // Script to fix the issue is embedded as resource for batch execution.
                    using (var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.SetCaseSensitiveCallIds.sql"))
                    {
                        // A missing embedded script is treated as a packaging error and stops the
                        // seeding with an exception rather than being skipped silently.
                        if (resource == null)
                            throw new InvalidOperationException("Could not locate SQL script for SetCaseSensitiveCallIds.");

                        using (var reader = new System.IO.StreamReader(resource))
                        {
                            // \r\nGO\r\n delimitens SQL batches

                            foreach (var sqlBatch in reader.ReadToEnd().Split(
                                new[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                if (sqlBatch.Trim().Length > 0)
                                {
                                    // The script is written against Latin1_General_CS_AS.
                                    // Replacing that name with the derived collation keeps the
                                    // column in its original collation family and only switches it
                                    // to case-sensitive.
                                    var curatedSqlBatch = sqlBatch
                                        .Replace("Latin1_General_CS_AS", newCollation);

                                    context.Database.ExecuteSqlCommand(curatedSqlBatch);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void FixCaseInsensitiveSecondaryNumberAddress(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                var collation = context.Database.SqlQuery<string>(
                    "select collation_name from sys.columns where object_id=OBJECT_ID(N'Platform.SyncActiveDirectoryUsers',N'U') and name='SecondaryNumberAddress'")
                    .ToList();

                // We only fix the issue affecting some customers with the old Latin1_General_CI_AS collation.
                // The new Latin1_General_CS_AS collation is left alone.
                if (!collation.Any() || !collation.First().Contains("_CI_"))
                    return;

                string newCollation = collation.First().Replace("_CI_", "_CS_");

                // Script to fix the issue is embedded as resource for batch execution.
                using (var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.SetCaseSensitiveSecondaryNumberAddress.sql"))
                {
                    if (resource == null)
                        throw new InvalidOperationException("Could not locate SQL script for SetCaseSensitiveSecondaryNumberAddress.");

                    using (var reader = new System.IO.StreamReader(resource))
                    {
                        // \r\nGO\r\n delimitens SQL batches
                        foreach (var sqlBatch in reader.ReadToEnd().Split(
                            new[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // Batches that are only whitespace, such as the text after a trailing
                            // GO, are skipped so that no empty command is executed.
                            if (sqlBatch.Trim().Length > 0)
                            {
                                var curatedSqlBatch = sqlBatch
                                    .Replace("Latin1_General_CS_AS", newCollation);

                                context.Database.ExecuteSqlCommand(curatedSqlBatch);
                            }
                        }
                    }
                }
            }
        }

        private static void ChangeDatePartOfShiftsThatAreNotCalendarBased(string connectionString)
        {
            using (var ctx = new Context(connectionString))
            {
                // Dynamic shifts keep their full Start value. Every other kind is normalised so
                // that only its time of day matters.
                foreach (var ws in ctx.WorkShifts.Where(ws => ws.WorkShiftKind != WorkShiftKindEnum.Dynamic))
                {
                    // The date part is replaced by the fixed date from the code and the time of
                    // day is kept. For example, a start at 07:30 on any day becomes 07:30 on that
                    // fixed date, so shifts compare by time alone.
                    ws.Start = new DateTime(1900, 1, 1).Date + ws.Start.TimeOfDay;
                }

                ctx.SaveChanges();
            }
        }
    }
}
