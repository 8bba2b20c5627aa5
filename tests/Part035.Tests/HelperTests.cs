/*
 * Exercises data-layer helpers and migrations without a database. Private seeder members are
 * reached by reflection, and protobuf helpers are checked by serializing and reading back.
 * Migrations are run through Up or Down only to read the operations they queue, which are then
 * inspected or turned into SQL text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Reflection;
using Ascom.Unite.Services.Data.DataPopulation;
using Ascom.Unite.Services.Data.Migrations;
using Ascom.Unite.Services.Data.Repositories;
using Ascom.Unite.Services.DataContracts;
using Xunit;

namespace Part035.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Builds a childless location whose Organizations are the given ids and whose
        /// PrimaryOrganization is the first id, or 0 when none is given.
        /// </summary>
        private static LocationDataContract Location(int id, int parentId, LocationKindDataContract kind, params int[] organizationIds)
        {
            return new LocationDataContract
            {
                Id = id, ParentId = parentId, Kind = kind, Children = new List<LocationDataContract>(),
                Organizations = organizationIds.Select(o => new OrganizationDataContract { Id = o }).ToList(),
                PrimaryOrganization = new OrganizationDataContract { Id = organizationIds.FirstOrDefault() },
            };
        }

        [Fact]
        public void LocationFilterKeepsOnlyTheOrganizationsTopmostLocations()
        {
            var floor = Location(1, 0, LocationKindDataContract.Floor, 1);
            var ownRoom = Location(2, 1, LocationKindDataContract.Room, 1);
            var otherRoom = Location(3, 1, LocationKindDataContract.Room, 2);
            floor.Children = new List<LocationDataContract> { ownRoom, otherRoom };
            // Floor 1 and room 2 belong to organization 1, room 3 to organization 2, and room 4
            // has primary 2 plus 1. Filtering by 1 returns floor 1 and room 4 at top level; room
            // 2, though passed in, appears only as the floor's child, and room 3 is cut from the
            // children.
            var swingRoom = Location(4, 0, LocationKindDataContract.Room, 2, 1);

            var all = LocationHelper.FilterLocationsByOrganization(new[] { floor, ownRoom, swingRoom }, new OrganizationDataContract { Id = 1 }).ToList();

            Assert.Equal(new[] { 1, 4 }, all.Select(l => l.Id).OrderBy(i => i));
            Assert.Equal(new[] { 2 }, all.Single(l => l.Id == 1).Children.Select(c => c.Id));

            // With false as the third argument, room 4 is dropped because its primary organization
            // is 2, even though it lists 1.
            var primaryOnly = LocationHelper.FilterLocationsByOrganization(new[] { Location(4, 0, LocationKindDataContract.Room, 2, 1) }, new OrganizationDataContract { Id = 1 }, false);
            Assert.Empty(primaryOnly);
        }

        /// <summary>
        /// The seeder's functional phone snapshot keeps the device addresses of kind Phone (1)
        /// and DIME (4) only.
        /// </summary>
        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)]
        [InlineData(4, true)]
        public void FunctionalPhoneSnapshotKeepsPhoneAndDimeAddresses(int kind, bool kept)
        {
            // DeviceAddressInfo is a private nested type, so it is created with nonPublic true and
            // filled by reflection.
            var infoType = typeof(ContextSeeder).GetNestedType("DeviceAddressInfo", BindingFlags.NonPublic);
            var info = Activator.CreateInstance(infoType, true);
            infoType.GetProperty("DeviceAddressId").SetValue(info, 3);
            infoType.GetProperty("Kind").SetValue(info, kind);
            infoType.GetProperty("CategoryIp").SetValue(info, "10.0.0.5");
            // The private method takes a dictionary keyed by device address id, so the closed
            // generic type is built at run time.
            var infos = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(int), infoType));
            infos.Add(3, info);

            using (var context = ContextModelTests.CreateOfflineContext())
            {
                // The assignment's device address 3 is the only entry, so its Kind alone decides
                // whether a row joins the local cache.
                typeof(ContextSeeder).GetMethod("AddCurrentFunctionalPhoneUser", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { context, 1, new WorkShiftAssignmentLiteDataContract { UserId = 2, DeviceAddressId = 3 }, infos });

                Assert.Equal(kept, context.CurrentFunctionalPhoneUsers.Local.Any());
            }
        }

        [Fact]
        public void UserSearchPatternSplitsKeywordsFromFreeText()
        {
            // n:, f: and c: take the next word, with or without a space after the colon; o|desc:
            // sets the sort column and descending order. The unclaimed first and last words join
            // with a space as the generic pattern.
            var pattern = new UserServiceSearchPattern("bob n: smith f:Ann c: 123 o|desc: lastname x");

            Assert.Equal(("smith", "Ann", "123", "lastname", true, "bob x"),
                (pattern.NamePattern, pattern.FirstNamePattern, pattern.CallIdPattern, pattern.OrderByPattern, pattern.OrderByDescending, pattern.GenericPattern));
            Assert.Null(pattern.LastNamePattern);

            // A sort-only search has no patterns, and plain o: sorts ascending.
            var sortOnly = new UserServiceSearchPattern("o: name");
            Assert.True(sortOnly.AllPatternsAreNullOrEmpty);
            Assert.False(sortOnly.OrderByDescending);
        }

        [Fact]
        public void UserAssignmentsSurviveTheProtobufBlob()
        {
            var id = Guid.NewGuid();
            var assignments = new[]
            {
                new UserAssignmentLiteDataContract { Id = id, LocationId = 9, UserId = 3, TeamId = 4, TeamKind = TeamKindDataContract.Blue, DeviceAddressId = 5, EventId = 6, WorkShiftId = 7, Level = 2, IsOverride = true, OwnerId = 8, AssignmentRoleId = 10 },
                new UserAssignmentLiteDataContract { UserId = -1, WorkShiftId = 7 },
            };

            var read = ProtobufSerializationHelper.DeserializeUserAssignments(ProtobufSerializationHelper.SerializeUserAssignments(assignments), 9, null).ToList();

            var first = read[0];
            Assert.Equal((id, 9, 3, 4, TeamKindDataContract.Blue, 5, 6, 7, 2, true, 8, 10),
                (first.Id, first.LocationId, first.UserId, first.TeamId, first.TeamKind, first.DeviceAddressId, first.EventId, first.WorkShiftId, first.Level, first.IsOverride, first.OwnerId, first.AssignmentRoleId));
            // The empty Id and the UserId of -1 in the second entry come back as a non-empty Guid
            // and 0.
            Assert.NotEqual(Guid.Empty, read[1].Id);
            Assert.Equal(0, read[1].UserId);
            // A last argument of 99 replaces the stored work shift id 7 in the output.
            Assert.Equal(99, ProtobufSerializationHelper.DeserializeUserAssignments(ProtobufSerializationHelper.SerializeUserAssignments(assignments), 9, 99).First().WorkShiftId);
            // An empty blob gives an empty sequence rather than an exception.
            Assert.Empty(ProtobufSerializationHelper.DeserializeUserAssignments(new byte[0], 9, null));
        }

        [Fact]
        public void ActivatedAssignmentsSurviveTheProtobufBlob()
        {
            var baseUsers = new List<UserAssignmentLiteDataContract> { new UserAssignmentLiteDataContract { LocationId = 1, UserId = 2, WorkShiftId = 3 } };
            var baseShifts = new List<WorkShiftAssignmentSmallDataContract>
            {
                new WorkShiftAssignmentSmallDataContract
                {
                    Id = 4, WorkShiftId = 3, OwnerId = 6, User = new UserDataContract { Id = 2 },
                    TeamRoleCombinations = new List<WorkShiftAssignmentTeamRoleCombinationDataContract> { new WorkShiftAssignmentTeamRoleCombinationDataContract { Id = 8, TeamId = 9, RoleId = 10 } },
                },
                new WorkShiftAssignmentSmallDataContract { Id = 5, WorkShiftId = 3, Team = new TeamDataContract { Id = 9 } },
            };

            // All inputs null give an empty byte array.
            Assert.Empty(ProtobufSerializationHelper.SerializeActivatedAssignments(null, null, null, null, null, null, null));
            var bytes = ProtobufSerializationHelper.SerializeActivatedAssignments(baseUsers, baseShifts, null, null, null, null, null);

            var users = new List<UserAssignmentLiteDataContract>();
            var shifts = new List<WorkShiftAssignmentLiteDataContract>();
            // dynamicUsers starts with one entry and must end empty, so this output list loses its
            // previous contents.
            var dynamicUsers = new List<UserAssignmentLiteDataContract> { new UserAssignmentLiteDataContract() };
            ProtobufSerializationHelper.DeserializeActivatedAssignments(bytes, 3, users, shifts, 0, dynamicUsers, new List<WorkShiftAssignmentLiteDataContract>(), 0,
                new List<UserAssignmentLiteDataContract>(), new List<WorkShiftAssignmentLiteDataContract>(), new List<UserAssignmentLiteDataContract>());

            Assert.Equal((1, 2, 3), (users.Single().LocationId, users.Single().UserId, users.Single().WorkShiftId));
            Assert.Equal(2, shifts.Count);
            var shift = shifts[0];
            // UserId and RealUserId both come from the nested User id 2, and owner 6 is kept.
            Assert.Equal((4, 3, 2, 6, (int?)2), (shift.Id, shift.WorkShiftId, shift.UserId, shift.OwnerId, shift.RealUserId));
            Assert.Equal((9, (int?)10), (shift.TeamRoleCombinations.Single().TeamId, shift.TeamRoleCombinations.Single().RoleId));
            var teamOnly = shifts[1];
            // A shift with only a Team takes TeamId 9 from it, with UserId 0 and no messaging
            // user.
            Assert.Equal((5, 9, 0, (int?)null), (teamOnly.Id, teamOnly.TeamId, teamOnly.UserId, teamOnly.MessagingUserId));
            Assert.Empty(dynamicUsers);
        }

        /// <summary>
        /// Operations is non-public on DbMigration and holds what Up or Down queued, so a migration
        /// can be inspected without being applied.
        /// </summary>
        private static List<MigrationOperation> OperationsOf(DbMigration migration) =>
            ((IEnumerable<MigrationOperation>)typeof(DbMigration).GetProperty("Operations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(migration)).ToList();

        [Fact]
        public void IntegrationDataLinkMigrationLeavesExistingLinksWithoutIntegration()
        {
            var migration = new AddIntegrationDataLink();
            migration.Up();
            var operations = OperationsOf(migration);

            // Generates SQL Server text for the migration's single add-column statement with the
            // 2008 manifest token.
            var addColumn = new SqlServerMigrationSqlGenerator().Generate(operations.OfType<AddColumnOperation>().ToList(), "2008").Single().Sql;

            // The new column must be nullable, so existing rows need no value for it.
            Assert.DoesNotContain("NOT NULL", addColumn);
        }

        [Fact]
        public void ApplicationSettingsMoreKeysExistingCategoriesBeforeTheUniqueIndex()
        {
            var migration = new ApplicationSettingsMore();
            migration.Up();
            var operations = OperationsOf(migration);

            var keyFill = operations.FindIndex(o => o is SqlOperation sql && sql.Sql.Contains("ApplicationSettingCategories SET CategoryKey"));

            // The CategoryKey fill must come after the column is added and before the first index
            // is created, so existing rows have keys when the unique index is built.
            Assert.InRange(keyFill, operations.FindIndex(o => o is AddColumnOperation add && add.Table == "Platform.ApplicationSettingCategories"), operations.FindIndex(o => o is CreateIndexOperation));
        }

        [Fact]
        public void ColumnMaxLengthRollbackDropsTheIndexesBeforeWideningTheColumns()
        {
            var migration = new ColumnMaxLengthUserAndDeviceAddressAndMessagingGroup();
            migration.Down();
            var operations = OperationsOf(migration);

            // The rollback must drop every index before its first column change, since SQL Server
            // rejects altering a column an index depends on.
            Assert.True(operations.FindLastIndex(o => o is DropIndexOperation) < operations.FindIndex(o => o is AlterColumnOperation));
        }
    }
}
