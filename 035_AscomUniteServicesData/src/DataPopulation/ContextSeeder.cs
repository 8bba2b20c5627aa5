/*
 * Brings a database up to date by seeding reference data from embedded XML resources and running
 * one-off data migrations. Seed compares the executing assembly's file version with the last
 * recorded seed version: an older executable stops at once, while a first run or a newer
 * executable also runs the version-gated steps. Each resource or named migration is gated by a
 * DoSeedAction call that receives one shared ContextSeed record, and that record is stored only if
 * one of its actions ends up marked Updated. Most private helpers open their own Context on the
 * same connection string, change tracked entities and commit with a single SaveChanges.
 */
using System; 

using System.Collections.Generic;
using System.Data.Entity; 
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data.Repositories;
using Ascom.Unite.Services.Data.Converters;
using System.Security.Cryptography;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel.Composition;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Diagnostics;
using System.Reflection;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    /// <exclude />
    public static partial class ContextSeeder
    {
        /// <summary>
        /// Seed database with required content
        /// </summary>
        /// <param name="connectionString">ConnectionString</param>
        /// <returns>True if seeding was done, otherwise false</returns>
        public static bool Seed(string connectionString)
        {
            // Turns off auditing for the seed writes. Every step below runs while this static flag
            // is true, and the finally block at the end turns it back on.
            Context.DoNotAudit = true;
            try
            {
            // The file version of the executing assembly's file is parsed with the Version
            // constructor, which throws if the string is null or not in
            // major.minor[.build[.revision]] form.
            var exeVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);

            // A null result is treated below as "never seeded", which runs every version-gated
            // step.
            var lastSeedVersion = GetLastContextSeedVersion(connectionString);

            if (lastSeedVersion != null)
            {
                if (exeVersion < lastSeedVersion)
                {
                    return false;
                }
            }

            // Equal versions skip this block and the version-gated items near the end, but the
            // DoSeedAction checks between them still run.
            if (lastSeedVersion == null || exeVersion > lastSeedVersion)
            {
                SeedModuleStates(connectionString);
                SeedEventTypes(connectionString);
                SeedIntegrationModuleMappings(connectionString);
            }

            // One record collects the outcome of every DoSeedAction call in this run and is
            // stamped with the executable's version and local time.
            var contextSeed = new ContextSeed { Date = DateTime.Now, Version = exeVersion.ToString() };

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.Claims.xml", contextSeed))
            {
                // A delegate is passed rather than an open stream, so the embedded resource is
                // opened only if and when SeedClaims invokes it.
                SeedClaims(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.Claims.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.Roles.xml", contextSeed))
            {
                SeedRoles(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.Roles.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.OrganizationScopes.xml", contextSeed))
            {
                SeedOrganizationScopes(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.OrganizationScopes.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.RoleAssociations.xml", contextSeed))
            {
                SeedRoleAssociations(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.RoleAssociations.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.Groups.xml", contextSeed))
            {
                SeedGroups(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.Groups.xml"));
                // Administrators are added to the access right groups in the same gated block,
                // right after the groups are seeded.
                AddAdministratorsToAllAccessRightGroups(connectionString);
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.ModuleServices.xml", contextSeed))
            {
                SeedModuleServices(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.ModuleServices.xml"));
            }

            // SeedEhrTemplates makes its own decision using the shared record, and the
            // integrations are seeded only when it returns true.
            if (SeedEhrTemplates(connectionString, contextSeed))
            {
                SeedEhrIntegrations(connectionString);
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.DeviceTypes.xml", contextSeed))
            {
                SeedDeviceTypes(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.DeviceTypes.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.EventElementTemplates.xml", contextSeed))
            {
                SeedEventElementTemplates(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.EventElementTemplates.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.EventTemplates.xml", contextSeed))
            {
                SeedEventTemplates(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.EventTemplates.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.StaticEventElementValueTemplates.xml", contextSeed))
            {
                SeedStaticEventElementValueTemplates(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.StaticEventElementValueTemplates.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.TemplateLocationKinds.xml", contextSeed))
            {
                SeedTemplateLocationKinds(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.TemplateLocationKinds.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.EventConditionTemplates.xml", contextSeed))
            {
                SeedEventConditionTemplates(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.EventConditionTemplates.xml"));
            }

            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.EventAssignmentTemplates.xml", contextSeed))
            {
                SeedEventAssignmentTemplates(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.EventAssignmentTemplates.xml"));
            }

            // Integration templates are reseeded when either their own resource or the static
            // value templates resource passes its check. Because || short-circuits, the second
            // check runs only when the first returns false.
            if (DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.IntegrationTemplates.xml", contextSeed) ||
                DoSeedAction(connectionString, "Ascom.Unite.Services.Data.DataPopulation.Resources.StaticEventElementValueTemplates.xml", contextSeed))
            {
                SeedIntegrationTemplates(connectionString, () => Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.DataPopulation.Resources.IntegrationTemplates.xml"));
            }

            // These overloads gate named migrations by a name and a number instead of a resource.
            if (DoSeedAction(connectionString, 1, "MigrateUniteCMPasswordsIfNecessary", contextSeed))
            {
                MigrateUniteCMPasswordsIfNecessary(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "MigrateNumberAdminToAddMessagingGroupAdminAccessRight", contextSeed))
            {
                MigrateNumberAdminToAddMessagingGroupAdminAccessRight(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "FixFunctionalAndFixedPhoneUsers", contextSeed))
            {
                FixFunctionalAndFixedPhoneUsers(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "FixCaseInsensitiveCallIds", contextSeed))
            {
                FixCaseInsensitiveCallIds(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "FixCaseInsensitiveSecondaryNumberAddress", contextSeed))
            {
                FixCaseInsensitiveSecondaryNumberAddress(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "ChangeDatePartOfShiftsThatAreNotCalendarBased", contextSeed))
            {
                ChangeDatePartOfShiftsThatAreNotCalendarBased(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "ResetPrimaryAndCurrentOrganizationOfOrphanLocations", contextSeed))
            {
                ResetPrimaryAndCurrentOrganizationOfOrphanLocations(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "RemoveCodeBlueFromAlertsAndAlertTemplates", contextSeed))
            {
                RemoveCodeBlueFromAlertsAndAlertTemplates(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "RecreateCurrentFunctionalPhoneUserContent", contextSeed))
            {
                RecreateCurrentFunctionalPhoneUserContent(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "ConnectFunctionalPhoneHiddenUsersToOrganization", contextSeed))
            {
                ConnectFunctionalPhoneHiddenUsersToOrganization(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "SetHasCollaborationClaimToExistingOwners", contextSeed))
            {
                SetHasCollaborationClaimToExistingOwners(connectionString);
            }

            // This migration passes 2 where the others in this group pass 1.
            if (DoSeedAction(connectionString, 2, "SetLocalNumberOfExistingMycos", contextSeed))
            {
                SetLocalNumberOfExistingMycos(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "SetCellularNumberOfExistingGSMDevices", contextSeed))
            {
                SetCellularNumberOfExistingGSMDevices(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "FixZeroUusIds", contextSeed))
            {
                FixZeroUusIds(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "FixAssignAdapterEventNames", contextSeed))
            {
                FixAssignAdapterEventNames(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "RemoveOldCollaborateBYODAccessRightGroup", contextSeed))
            {
                RemoveOldCollaborateBYODAccessRightGroup(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "RemoveViewAllOrgSettingsForUpdatorOwnOrgAndAssignments", contextSeed))
            {
                RemoveViewAllOrgSettingsForUpdatorOwnOrgAndAssignments(connectionString);
            }

            if (DoSeedAction(connectionString, 1, "MarkAllActiveDirectoryGroupsForResync", contextSeed))
            {
                MarkAllActiveDirectoryGroupsForResync(connectionString);
            }


            // Version seed items
            if (lastSeedVersion == null || exeVersion > lastSeedVersion)
            {
                // These steps run on every first run or version increase, with no DoSeedAction
                // check, so each must tolerate running against an already-seeded database.
                UpdatePinHash(connectionString);
                MigrateStaticAssignmentsIfNecessary(connectionString);
                AddModuleKeepAliveJob(connectionString);
                AddHeartBeatJob(connectionString);
                AddRoundingTimerJob(connectionString);
                AddUrlWarmUpJob(connectionString);
                AddCleanFinishedAlertsJob(connectionString);
                AddAuditTrailJob(connectionString);
                RevertIncorrectPasswordPolicyBlockingTime(connectionString);
                SetDefaultMessagingGroupUcm(connectionString);
                AddDefaultRoundingTimer(connectionString);
            }

            // When no action is marked Updated, no ContextSeed row is written for this run.
            if (contextSeed.Actions.Any(a => a.Updated))
            {
                using (var context = new Context(connectionString))
                {
                    context.ContextSeeds.Add(contextSeed);
                    context.SaveChanges();
                }
            }

            return true;
            }
            finally
            {
                Context.DoNotAudit = false;
            }
        }

        /// <summary>
        /// Clears the import time and resets the state of every group that has a name, so each one
        /// looks unsynchronized. Groups with a null GroupName are left as they are. All changes are
        /// committed in one SaveChanges.
        /// </summary>
        private static void MarkAllActiveDirectoryGroupsForResync(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // The filter is translated to the database query, and ForEach then changes each
                // tracked entity in memory.
                context.ActiveDirectoryGroups.Where(g => g.GroupName != null).ForEach(g =>
                {
                    g.LastImport = null;
                    g.State = ActiveDirectoryGroup.ActiveDirectoryGroupState.NeverSynced;
                });
                context.SaveChanges();
            }
        }

        /// <summary>
        /// For the two listed access right groups, removes the association with the given id from
        /// the group's RoleAssociations collection. This drops the link, not the association entity
        /// itself.
        /// </summary>
        private static void RemoveViewAllOrgSettingsForUpdatorOwnOrgAndAssignments(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                var collaborateGroups = new string[] {
                    "53B8A370-091F-4F48-8B4A-313025C6BCBC",
                    "AFAC33B8-4C7F-4074-9440-1AA9F962B21C"
                };
                foreach (var parsedGroup in collaborateGroups)
                {
                    // Ids are compared as upper-case strings, so the lower-case text that a Guid's
                    // ToString produces still matches the upper-case literals.
                    var updateOrgAndAssignments = context.AccessRightGroups.SingleOrDefault(item => item.Id.ToString().ToUpper() == parsedGroup);
                    var operatorTaskRoleAssociation = updateOrgAndAssignments.RoleAssociations.FirstOrDefault(item => item.Id.ToString().ToUpper() == "FA0615B3-9577-4E64-9EA8-FBA90100655A"); //viewAllOrganizationalSettings
                    if (operatorTaskRoleAssociation != null)
                    {
                        updateOrgAndAssignments.RoleAssociations.Remove(operatorTaskRoleAssociation);
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the group with the given id if one is found, and saves only in that case.
        /// </summary>
        private static void RemoveOldCollaborateBYODAccessRightGroup(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                var collaborateBYODGroup = context.AccessRightGroups.FirstOrDefault(item => item.Id.ToString() == "DB708181-9A15-44B1-A323-9B1B8C76A3C3");
                if (collaborateBYODGroup != null)
                {
                    context.AccessRightGroups.Remove(collaborateBYODGroup);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Delegates all of the work to UserAssignmentRepository.
        /// </summary>
        private static void FixAssignAdapterEventNames(string connectionString)
        {
            var userRepository = new UserAssignmentRepository(connectionString);
            userRepository.FixAssignAdapterEventNames();
        }

        /// <summary>
        /// Gives a nonzero UusId to every user whose UusId is 0, using one Random shared across all
        /// users, and commits once at the end.
        /// </summary>
        private static void FixZeroUusIds(string connectionString)
        {
            var randomizer = new Random();
            using (var context = new Context(connectionString))
            {
                context.Users.Where(item => item.UusId == 0).ForEach(user =>
                {
                    FixZeroUusId(context, user, randomizer);
                });
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Draws random candidates until one is found that no user has in the database. Next(10,
        /// int.MaxValue) returns a value from 10 to int.MaxValue - 1, so the result is never 0 and
        /// the loop ends as soon as a candidate is free.
        /// </summary>
        private static void FixZeroUusId(Context context, User user, Random randomizer)
        {
            while (user.UusId == 0)
            {
                var freeUusid = randomizer.Next(10, int.MaxValue);
                // Each candidate costs one database query. An id assigned earlier in the same
                // batch is tracked but not yet saved, so the query does not see it.
                if (context.Users.FirstOrDefault(item => item.UusId == freeUusid) == null)
                {
                    user.UusId = freeUusid;
                }
            }
        }

        /// <summary>
        /// Leaves exactly one AuditTrailJob row. With one existing job it returns at once. With two
        /// or more, it deletes them all and adds a fresh one. With none, it just adds one.
        /// </summary>
        private static void AddAuditTrailJob(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                var jobs = context.Jobs.Where(job => job.Type == "AuditTrailJob").ToList();
                if (jobs.Count == 1)
                {
                    return;
                }
                else if (jobs.Count > 1)
                {
                    // Marking the duplicates Deleted lets the same SaveChanges below remove them
                    // and insert the replacement.
                    jobs.ForEach(job => context.Entry(job).State = EntityState.Deleted);
                }
                // The schedule string and the other arguments go to the data contract unchanged,
                // and JobConverter.Populate copies them onto the new Job entity.
                var jobDataContract = new JobDataContract("* 0/5 * * * ? *", "AuditTrailJob", "AuditTrail", null, "AuditTrail for every input data", true, true);
                var dbJob = new Job();
                JobConverter.Populate(dbJob, jobDataContract);
                context.Jobs.Add(dbJob);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Makes sure each hidden user that has device addresses belongs to the organization of its
        /// first device address. For example, a user in organization A whose first address belongs
        /// to B gains B, and a user already in B is left unchanged.
        /// </summary>
        private static void ConnectFunctionalPhoneHiddenUsersToOrganization(string connectionString)
        {
            var repository = new UserRepository(connectionString);
            using (var context = new Context(connectionString))
            {
                // Organizations and each device address's Organization are loaded eagerly, so the
                // loop reads them without further queries.
                var funcUsers = context.Users.Where(u => u.IsHidden && u.DeviceAddresses.Any()).Include(u => u.Organizations).Include(u => u.DeviceAddresses.Select(da => da.Organization)).ToList();
                foreach(var user in funcUsers)
                {
                    if (!user.Organizations.Any(o => o.Id == user.DeviceAddresses.FirstOrDefault().Organization.Id))
                    {
                        user.Organizations.Add(user.DeviceAddresses.FirstOrDefault().Organization);
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Sets HasCollaborationClaim on every user that belongs to at least one group whose id is
        /// in the CollaborateGroups property. Users already flagged are set again, with no harm
        /// done.
        /// </summary>
        private static void SetHasCollaborationClaimToExistingOwners(string connectionString)
        {
            var repository = new UserRepository(connectionString);
            using (var context = new Context(connectionString))
            {
                var users = context.Users.Where(u => u.AccessRightGroups.Any(g => Ascom.Unite.ApplicationProperties.ApplicationPropertiesSingleton.Instance.CollaborateGroups.Contains(g.Id))).ToList();
                foreach(var owner in users)
                {
                    owner.HasCollaborationClaim = true;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// For addresses of the device type with this id, fills LocalNumber when it is empty or
        /// still carries the SHARED: prefix.
        /// </summary>
        private static void SetLocalNumberOfExistingMycos(string connectionString)
        {
            var mycoGuid = Guid.Parse("87935EDB-2C57-4F91-B4C8-15DE45973219");
            using (var context = new Context(connectionString))
            {
                var deviceAddresses = context.DeviceAddresses.Where(da => (da.LocalNumber == String.Empty || da.LocalNumber.StartsWith("SHARED:")) && da.DeviceTypeWithCategory.DeviceType.Id == mycoGuid).ToList();
                foreach(var deviceAddress in deviceAddresses)
                {
                    // LocalNumber is derived from NumberAddress, not from the old LocalNumber. For
                    // example, NumberAddress "SHARED:1234" gives "1234", and "5678" stays "5678".
                    // Replace removes every occurrence of the prefix, not only a leading one.
                    deviceAddress.LocalNumber = deviceAddress.NumberAddress.Replace("SHARED:", String.Empty);
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Copies NumberAddress into CellularNumber for addresses of the device type with this id
        /// that have no cellular number yet. Addresses that already have a value keep it.
        /// </summary>
        private static void SetCellularNumberOfExistingGSMDevices(string connectionString)
        {
            var gsmGuid = Guid.Parse("7640A1BD-BC0E-40DA-A1BB-E1BACCA1C026");
            using (var context = new Context(connectionString))
            {
                var deviceAddresses = context.DeviceAddresses.Where(da => da.CellularNumber == null && da.DeviceTypeWithCategory.DeviceType.Id == gsmGuid).ToList();
                foreach (var deviceAddress in deviceAddresses)
                {
                    deviceAddress.CellularNumber = deviceAddress.NumberAddress;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Collects the ids of all assignment areas that do not use the Basic work shift strategy,
        /// then hands each id, together with this context and one ShiftActivationRepository, to the
        /// per-area overload.
        /// </summary>
        private static void RecreateCurrentFunctionalPhoneUserContent(string connectionString)
        {
            var assignmentAreaRepository = new ShiftActivationRepository(connectionString);
            using (var context = new Context(connectionString))
            {
                // Only the ids are materialized, so the loop below works on a fixed list while the
                // per-area overload uses the same context.
                var assignmentAreas = context.AssignmentAreas.Where(a => a.WorkShiftStrategy != WorkShiftStrategyEnum.Basic).Select(a => a.Id).ToList();
                foreach(var areaId in assignmentAreas)
                {
                    RecreateCurrentFunctionalPhoneUserContent(context, areaId, assignmentAreaRepository);
                }
            }
        }
    }
}
