/*
 * Fixed pairs of integration and module kinds are seeded, legacy static assignments are moved into
 * a base static work shift for each assignment area, and a fingerprint is recorded for each seed
 * input so callers can tell whether it changed since the last recorded seed. The migration walks
 * the assignment areas, reads raw rows with SQL, converts their blobs into new user assignments
 * and work shift assignments, logs a shift activation through the repositories, and drops the old
 * table only after the loop. The DoSeedAction overloads read the newest stored ContextSeed and
 * append an action to the caller's ContextSeed. They never call SaveChanges, so persisting that
 * seed is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Cryptography;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data.Models.Deprecated;
using Ascom.Unite.Services.Data.Repositories;
using Ascom.Unite.Services.Data.Repositories.Deprecated;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Deprecated;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    public static partial class ContextSeeder
    {
        /// <summary>
        /// Upserts the fixed mapping rows. AddOrUpdate without an identifier expression matches on
        /// the entity key, so rerunning this overwrites the kinds stored under each Id instead of
        /// inserting duplicates.
        /// </summary>
        internal static void SeedIntegrationModuleMappings(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("209F1D4F-CBE5-4292-8479-AE9A90846C13"),
                        IntegrationKind = 3,
                        ModuleKind = 2
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("DF6996F5-E167-4C8C-AE63-3EF8C39AA7A7"),
                        IntegrationKind = 2,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("F30058FF-F76E-435D-968B-FD8C694B5280"),
                        IntegrationKind = 4,
                        ModuleKind = 3
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("BD6BAE76-791D-4DA6-9BF9-EB5281E8F8A4"),
                        IntegrationKind = 7,
                        ModuleKind = 3
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("2B58EF50-D8CF-4B88-949F-D8BDA560DEDA"),
                        IntegrationKind = 1,
                        ModuleKind = 3
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("37D4340A-9963-4373-9A69-CD9FA7277EF8"),
                        IntegrationKind = 5,
                        ModuleKind = 3
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("E0E1D4B7-42B2-48D6-ACAA-B92018762989"),
                        IntegrationKind = 6,
                        ModuleKind = 4
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("7607B505-0373-4D6E-B8D2-0CBD681F8C21"),
                        IntegrationKind = 8,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("09B70191-E2BF-4C65-95C7-7846F6824E94"),
                        IntegrationKind = 9,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("2581BD11-DBA3-4E08-A74E-E48055A3CE06"),
                        IntegrationKind = 10,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("6593e457-8b37-41da-be12-62f55fa3b217"),
                        IntegrationKind = 11,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("EC277D3B-CE02-4792-B48A-CBC0C4A9BB86"),
                        IntegrationKind = 12,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("b9dff811-15fb-42a9-85e7-ebdf057eba19"),
                        IntegrationKind = 13,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("82f49886-3592-443c-8870-b8bb37cd4ed1"),
                        IntegrationKind = 14,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("C6D9C34B-E249-4D52-B418-FE4560CA4401"),
                        IntegrationKind = 15,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("7B35E086-DEC0-4A18-8192-24AECA51C137"),
                        IntegrationKind = 16,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("E423C69C-4537-4316-9C4E-43BF200B8E58"),
                        IntegrationKind = 17,
                        ModuleKind = 5
                    }
                );

                context.IntegrationModuleMappings.AddOrUpdate(
                    new IntegrationModuleMapping
                    {
                        Id = new Guid("E4FCC057-2107-4FF5-BBB7-ECEB49751A78"),
                        IntegrationKind = 18,
                        ModuleKind = 3
                    }
                );

                // A single save writes every mapping, so an exception before this point leaves
                // none of them written.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Areas that already have a base static shift are skipped, which lets a rerun pass over
        /// areas already migrated. Each remaining area gets its own saves and its own shift
        /// activation record.
        /// </summary>
        internal static void MigrateStaticAssignmentsIfNecessary(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                /*First, process assignment areas just as we did in the past
                 * In case there is an assignment area without a base shift, create one and migrate that area's static
                 * assignments to the new shift
                 */
                foreach (var assignmentArea in context.AssignmentAreas.ToList())
                {
                    // An area with no organization is skipped before any shift is created, so it
                    // stays unmigrated.
                    if (!assignmentArea.Organizations.Any())
                    {
                        //This should never happen because each assignment area always has only 1 organization
                        continue;
                    }

                    // SingleOrDefault throws if an area has more than one active-or-not base
                    // static shift, which ends the whole migration.
                    var existingBaseShift = context.WorkShifts.SingleOrDefault(ws =>
                        ws.AssignmentArea.Id == assignmentArea.Id && ws.WorkShiftKind == WorkShiftKindEnum.Static &&
                        ws.IsBase);
                    if (existingBaseShift != null)
                    {
                        continue;
                    }

                    // The shift is built active, static and marked as base, with a fixed early
                    // start, so the check above finds it on any later run.
                    var baseShift = new WorkShift
                    {
                        AssignmentArea = assignmentArea,
                        Name = $"Base Shift for {assignmentArea.Name}",
                        Start = new DateTime(1900, 1, 1),
                        WorkShiftKind = WorkShiftKindEnum.Static,
                        IsActive = true,
                        IsBase = true
                    };
                    context.WorkShifts.Add(baseShift);
                    // The shift is saved before its Id is copied into the assignment contracts
                    // below. If a later step fails for this area, the base shift remains, and a
                    // rerun then skips the area entirely.
                    context.SaveChanges();
                    var orgId = assignmentArea.Organizations.First().Id;
                    // This may be null when the area has no local team, and the work shift
                    // assignments are then created without a team. It throws if there are several
                    // local teams.
                    var mainTeam = assignmentArea.Teams.SingleOrDefault(t => t.Kind == TeamKind.Local);

                    //Reading static assignments directly from database because one location could have
                    //more static assignment entries (e.g. from different UInstance owners)
                    var locationIds = context.Locations.Where(loc => loc.Organizations.Any(org => org.Id == orgId))
                        .ToList().SelectMany(loc => loc.FlattenHierarchy(x => x.Children)).Select(loc => loc.Id)
                        .Distinct().ToList();
                    // The ids cover the organization's locations plus all their descendants,
                    // de-duplicated. Skipping when the list is empty avoids an IN clause with
                    // nothing in it, but the base shift saved above stays without any assignments
                    // or activation record.
                    if (!locationIds.Any())
                    {
                        continue;
                    }

                    // The ids are written into the SQL text, separated by commas. The column
                    // aliases make the result columns match the OldStaticAssignment property names
                    // that SqlQuery maps by name.
                    var commandText =
                        $"SELECT Id, Location_Id as LocationId, AssignmentsBlob, AssignmentsBlobKind FROM StaffAllocation.ZZZ_OldStaticAssignments WHERE Location_Id IN ({string.Join(",", locationIds)})";
                    // ToList runs the query and buffers the rows before the loop issues further
                    // queries on the same context.
                    var staticAssignments = context.Database.SqlQuery<OldStaticAssignment>(commandText)
                        .ToList();

                    // The cache is keyed by CallId and holds only users that were found. A CallId
                    // with no matching user is therefore queried again each time it appears.
                    var cachedUsers = new Dictionary<string, User>();
                    // This collects one entry per user across all the area's locations, while the
                    // next list keeps every contract for the activation record.
                    var workShiftAssignments = new List<WorkShiftAssignment>();
                    var addedAssignments = new List<UserAssignmentLiteDataContract>();

                    foreach (var staticAssignment in staticAssignments)
                    {
                        // Each old row belongs to one location, and its blob deserializes into a
                        // list of per-user entries.
                        var users = OldProtobufSerializationHelper
                            .DeserializeOldStaticAssignments(staticAssignment.AssignmentsBlob).ToList();
                        var userAssignments = new List<UserAssignmentLiteDataContract>();

                        foreach (var assignment in users)
                        {
                            // A missing user is looked up with a culture-invariant comparison of
                            // CallId.
                            if (!cachedUsers.TryGetValue(assignment.CallId, out var user))
                            {
                                //The user might have been deleted in the meanwhile
                                user = context.Users.SingleOrDefault(u =>
                                    u.CallId.Equals(assignment.CallId, StringComparison.InvariantCulture));
                                if (user != null)
                                {
                                    cachedUsers.Add(user.CallId, user);
                                }
                            }

                            if (user == null)
                            {
                                // The entry is dropped, but the shift is still flagged as changed.
                                baseShift.IsChanged = true;
                                continue;
                            }
                            // SingleOrDefault throws if a user has more than one main device
                            // address. A user with none falls back to the first device address of
                            // any kind.
                            var mainDevice = user.DeviceAddresses.SingleOrDefault(da => da.IsUserMainDeviceAddress);
                            if (mainDevice == null)
                            {
                                //If there is no device yet, use any device of user
                                mainDevice = user.DeviceAddresses.FirstOrDefault();
                            }

                            if (mainDevice == null)
                            {
                                // A user without any device address is dropped in the same way as
                                // a missing user.
                                baseShift.IsChanged = true;
                                continue;
                            }

                            // The location comes from the old row rather than from the entry.
                            // OwnerId is zero for every migrated assignment.
                            var ua = new UserAssignmentLiteDataContract
                            {
                                DeviceAddressId = mainDevice.Id,
                                EventId = assignment.EventId,
                                IsOverride = assignment.Override,
                                Level = assignment.Level,
                                LocationId = staticAssignment.LocationId,
                                OwnerId = 0,
                                UserId = user.Id,
                                WorkShiftId = baseShift.Id
                            };
                            // The first list feeds this location's blob. The second spans the
                            // whole area and is reported to the shift activation.
                            userAssignments.Add(ua);
                            addedAssignments.Add(ua);

                            //Two old static assignments might have the same user
                            if (workShiftAssignments.All(wsa => wsa.User.Id != user.Id))
                            {
                                // A user that appears at several locations gets only one shift
                                // assignment, built from the first entry reached. It always uses
                                // the user's chosen device and the area's local team.
                                var workShiftAssignment = new WorkShiftAssignment
                                {
                                    DeviceAddress = mainDevice,
                                    OwnerId = 0,
                                    Team = mainTeam,
                                    User = user,
                                    WorkShift = baseShift
                                };
                                workShiftAssignments.Add(workShiftAssignment);
                            }
                        }
                        // Every old row yields one new UserAssignment, even when all of its
                        // entries were dropped and the serialized list is empty. Single throws if
                        // the row's location no longer exists.
                        var serializedAssignment = ProtobufSerializationHelper.SerializeUserAssignments(userAssignments);
                        context.UserAssignments.Add(
                            new UserAssignment
                            {
                                Location = context.Locations.Single(l => l.Id == staticAssignment.LocationId),
                                WorkShift = baseShift,
                                AssignmentsBlob = serializedAssignment,
                                AssignmentsBlobKind = AssignmentsBlobKind.AssignmentDataContractListProtobuf
                            });
                    }

                    //All user assignments should be inserted now, so add the work shift assignments
                    foreach (var workShiftAssignment in workShiftAssignments)
                    {
                        // Nothing is written until the save below, which stores the shift
                        // assignments together with the user assignments.
                        context.WorkShiftAssignments.Add(workShiftAssignment);
                    }

                    // A new version Guid is issued only when at least one user got a shift
                    // assignment. Dropped entries alone set IsChanged but leave the version as it
                    // was.
                    if (workShiftAssignments.Any())
                    {
                        baseShift.IsChanged = true;
                        baseShift.UserAssignmentsVersion = Guid.NewGuid();
                    }

                    // This save commits the new user assignments, shift assignments and shift
                    // flags for the area, before the repositories read the data through their own
                    // contexts.
                    context.SaveChanges();

                    //Deactivate the active dynamic shift, if any
                    var dynamicShift = context.WorkShifts.SingleOrDefault(ws =>
                        ws.AssignmentArea.Id == assignmentArea.Id && ws.WorkShiftKind == WorkShiftKindEnum.Dynamic &&
                        ws.IsActive);
                    // Each repository is given the connection string rather than this context, so
                    // they see only what has already been saved.
                    var workShiftRepository = new WorkShiftRepository(connectionString);

                    // With no active dynamic shift, both deactivated lists are empty.
                    var deactivatedWorkShiftAssignments = dynamicShift != null ?
                        workShiftRepository.GetWorkShiftAssignmentsSmallByWorkShift(dynamicShift.Id).ToList() :
                        new List<WorkShiftAssignmentSmallDataContract>();
                    var repository = new ShiftActivationRepository(connectionString);
                    var deactivatedUserAssignments = dynamicShift != null ?
                        new UserAssignmentRepository(connectionString)
                            .GetUserAssignmentsLiteByWorkShift(dynamicShift.Id).ToList() :
                        new List<UserAssignmentLiteDataContract>();

                    // The activation is recorded with the added contracts and the small forms of
                    // the new shift assignments. The dynamic shift's assignments are passed in the
                    // deactivated slots and two empty lists follow. The union of added and
                    // deactivated contracts is passed last, stamped with the current UTC time.
                    repository.StoreShiftActivation(assignmentArea.Id, "ContextSeeder", addedAssignments,
                        workShiftAssignments.Select(wsa => wsa.ConvertToSmall()).ToList(), deactivatedUserAssignments,
                        deactivatedWorkShiftAssignments, new List<UserAssignmentLiteDataContract>(),
                        new List<WorkShiftAssignmentSmallDataContract>(),
                        addedAssignments.Concat(deactivatedUserAssignments).ToList(), DateTime.UtcNow);
                }

                // The old table is dropped only after every area has been processed. The IF EXISTS
                // guard keeps this step from failing when the table is already gone.
                context.Database.ExecuteSqlCommand(
                    "IF EXISTS( SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'StaffAllocation' AND TABLE_NAME = 'ZZZ_OldStaticAssignments' ) DROP TABLE StaffAllocation.ZZZ_OldStaticAssignments");
            }
            
        }

        /// <summary>
        /// The manifest resource named by file is opened and handed unchanged to the stream
        /// overload, with the resource name also used as the action name.
        /// </summary>
        internal static bool DoSeedAction(string connectionString, string file, ContextSeed contextSeed)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(file);
            return DoSeedAction(connectionString, file, contextSeed, stream);
        }

        /// <summary>
        /// Reports whether the stream's content differs from what the newest recorded seed stored
        /// under the same file name. The method returns true when there is no prior seed, no
        /// matching action, or a different hash.
        /// </summary>
        internal static bool DoSeedAction(string connectionString, string file, ContextSeed contextSeed, Stream stream)
        {
            var updated = true;
            using (var context = new Context(connectionString))
            {
                // Calculate hash of file
                var md5 = MD5.Create();
                // The hash is read from the stream's current position to its end. The MD5 bytes
                // are joined as decimal numbers with no separator, so bytes 1, 23 and 4 give
                // "1234".
                var hash = string.Join(string.Empty, md5.ComputeHash(stream));

                // Compare if file changed since the latest seed
                var lastContextSeed = context.ContextSeeds.OrderByDescending(s => s.Id).FirstOrDefault();
                // Only the seed with the highest Id is consulted, so an action recorded in an
                // older seed does not count.
                if (lastContextSeed != null)
                {
                    // File names are matched case-sensitively. If the name is absent, updated
                    // stays true.
                    var lastHash = lastContextSeed.Actions
                        .FirstOrDefault(a => a.FileName.Equals(file, StringComparison.Ordinal));
                    if (lastHash != null)
                    {
                        // Identical content yields false, and the action is still recorded with
                        // that result.
                        updated = hash != lastHash.Hash;
                    }
                }

                // Create context seed action information
                contextSeed.Actions.Add(new ContextSeedAction { FileName = file, Hash = hash, Updated = updated });
            }

            return updated;
        }

        /// <summary>
        /// This works like the stream overload, but the caller's version number stands in for a
        /// content hash. The action is stored under seedName.
        /// </summary>
        internal static bool DoSeedAction(string connectionString, int version, string seedName, ContextSeed contextSeed)
        {
            var updated = true;
            using (var context = new Context(connectionString))
            {
                // The version's decimal text is stored as the hash. For example, version 5 gives
                // "5", and the method returns false only if the newest seed holds "5" for
                // seedName.
                var hash = version.ToString();

                // Compare if version changed since the latest seed
                var lastContextSeed = context.ContextSeeds.OrderByDescending(s => s.Id).FirstOrDefault();
                if (lastContextSeed != null)
                {
                    var lastHash = lastContextSeed.Actions
                        .FirstOrDefault(a => a.FileName.Equals(seedName, StringComparison.Ordinal));
                    if (lastHash != null)
                    {
                        updated = hash != lastHash.Hash;
                    }
                }

                // Create context seed action information
                contextSeed.Actions.Add(new ContextSeedAction { FileName = seedName, Hash = hash, Updated = updated });
            }

            return updated;
        }
    }
}
