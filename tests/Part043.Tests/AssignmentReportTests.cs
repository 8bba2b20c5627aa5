/*
 * Checks the grid rows that AssignmentModelForDataGrid.FromLocationWithEventsAndActiveAssignments
 * builds from a location tree and a set of active assignments. Shared static units, events, users
 * and devices feed three builders: Location makes tree nodes, Assign makes assignments and Result
 * wraps them. Render passes both units with Unit as the current one, leaves the remaining lists
 * empty and discards the out values. Each test then asserts on row descriptions and on the
 * per-level user and event columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.AssignmentReport.Presentation.Module.WPF.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part043.Tests
{
    // The report view model holds WPF types (CollectionViewSource, FontStyle) and cannot load under
    // Mono, so these tests drive the listing its RenderAssignments hands the grid.
    public class AssignmentReportTests
    {
        private static readonly OrganizationModel Unit = new OrganizationModel { Id = 1, Name = "Ward A" };
        private static readonly OrganizationModel Other = new OrganizationModel { Id = 2, Name = "Ward B" };
        private static readonly EventLiteModel Fire = new EventLiteModel { Id = 7, Name = "Fire" };
        private static readonly EventLiteModel Fall = new EventLiteModel { Id = 8, Name = "Fall" };
        // UserModel's name setters validate through WPF-typed properties, so users here carry call ids only.
        private static readonly UserModel Ann = new UserModel { Id = 11 };
        private static readonly UserModel Bob = new UserModel { Id = 12 };
        /// <summary>
        /// The UserAndCallId values asserted below, such as " 123" and " 456", end in these call
        /// ids, reached through the device each work-shift entry in Result pairs with a user.
        /// </summary>
        private static readonly DeviceAddressModel Phone = new DeviceAddressModel { Id = 5, User = new UserModel { CallId = "123" } };
        private static readonly DeviceAddressModel Pager = new DeviceAddressModel { Id = 6, User = new UserModel { CallId = "456" } };

        private static LocationWithEventModel Location(int id, string name, params EventLiteModel[] events) =>
            new LocationWithEventModel { Id = id, Name = name, Events = events };

        /// <summary>
        /// deviceId defaults to 0, which matches neither device. WorkShiftId is fixed at 1 to match
        /// the work shift and base work shift ids that Result sets.
        /// </summary>
        private static UserAssignmentLiteModel Assign(int userId, int locationId, int eventId, int level, bool isOverride = false, int deviceId = 0) =>
            new UserAssignmentLiteModel { UserId = userId, LocationId = locationId, EventId = eventId, Level = level, IsOverride = isOverride, DeviceAddressId = deviceId, WorkShiftId = 1 };

        // What UserAssignmentFacade.GetActiveAssignmentsByAssignmentArea returns for the base work shift.
        private static ActiveAssignmentsResultModel Result(params UserAssignmentLiteModel[] assignments) => new ActiveAssignmentsResultModel
        {
            WorkShift = new WorkShiftModel { Id = 1 },
            BaseWorkShift = new WorkShiftModel { Id = 1 },
            WorkshiftAssignmentsSmall = new[]
            {
                new WorkShiftAssignmentSmallModel { User = Ann, DeviceAddress = Phone, WorkShiftId = 1 },
                new WorkShiftAssignmentSmallModel { User = Bob, DeviceAddress = Pager, WorkShiftId = 1 }
            },
            UserAssignments = assignments,
            CatchNetOnlyDeviceAdresses = new DeviceAddressModel[0]
        };

        /// <summary>
        /// With the defaults, every user's assignments are listed, empty locations stay, and both
        /// location and event assignments are shown.
        /// </summary>
        private static List<AssignmentModelForDataGrid> Render(ICollection<LocationWithEventModel> tree, ActiveAssignmentsResultModel result,
            int onlyUserId = 0, bool hideEmptyBranches = false, bool showLocationAssignments = true, bool showEventAssignments = true) =>
            AssignmentModelForDataGrid.FromLocationWithEventsAndActiveAssignments(new List<OrganizationModel> { Unit, Other }, Unit, tree, result, 0, onlyUserId,
                hideEmptyBranches, showLocationAssignments, showEventAssignments, new List<Tuple<int, int>>(), new List<int>(), new List<int>(), out _, out _).ToList();

        [Fact]
        public void ListsActiveAssignmentsPerLocationAndLevel()
        {
            var room10 = Location(10, "Room 10", Fire);
            var room2 = Location(2, "Room 2", Fire, Fall);
            room2.Locations = new[] { Location(3, "Bed 1", Fall) };

            // Expected rows: Room 2 comes before Room 10 even though it is passed second. Ann's
            // two level-0 assignments fill one row, and Bob's level-0 assignment in Room 2 takes a
            // second row that has no description and keeps LocationId 2. Bed 1 follows, indented
            // as a child. Room 10 has no assignments.
            var rows = Render(new[] { room10, room2 }, Result(
                Assign(11, 2, 7, 0, deviceId: 5), Assign(11, 2, 8, 0, deviceId: 5), Assign(12, 2, 7, 0, deviceId: 6), Assign(12, 3, 8, 1, deviceId: 6)));

            Assert.Equal(new[] { "Room 2", null, "   Bed 1", "Room 10" }, rows.Select(r => r.LocationDescription));
            Assert.Equal(" 123", rows[0].Level1UserAndCallId);
            // The two events Ann holds in Room 2 are joined into one cell, with Fall before Fire.
            Assert.Equal("Fall, Fire", rows[0].Level1Events);
            Assert.Equal(" 456", rows[1].Level1UserAndCallId);
            Assert.Equal(2, rows[1].LocationId);
            // An assignment at Level 1 is shown in the Level2 columns, and Level 0 is shown in
            // Level1.
            Assert.Equal("Fall", rows[2].Level2Events);
            Assert.Null(rows[3].Level1UserAndCallId);
        }

        [Fact]
        public void OptionsChangeWhatIsListed()
        {
            var tree = new[] { Location(2, "Room 2", Fire), Location(4, "Room 4", Fire) };
            // Ann holds an override at level 0 and Bob a plain assignment at level 1, both in Room
            // 2. Room 4 gets no assignments.
            var result = Result(Assign(11, 2, 7, 0, isOverride: true, deviceId: 5), Assign(12, 2, 7, 1, deviceId: 6));

            // Hiding empty branches drops Room 4, which has nothing assigned.
            Assert.Equal(new[] { "Room 2" }, Render(tree, result, hideEmptyBranches: true).Select(r => r.LocationDescription));
            Assert.Equal(new[] { "Room 2", "Room 4" }, Render(tree, result).Select(r => r.LocationDescription));

            // With event assignments hidden, Ann's level-0 slot is empty, while Bob's level-1
            // entry still shows.
            var noEvents = Render(tree, result, showEventAssignments: false);
            Assert.Null(noEvents[0].Level1UserAndCallId);
            Assert.Equal(" 456", noEvents[0].Level2UserAndCallId);

            // Filtering to user 11 keeps Ann's entry and removes Bob's.
            var onlyMine = Render(tree, result, onlyUserId: 11);
            Assert.Equal(" 123", onlyMine[0].Level1UserAndCallId);
            Assert.Null(onlyMine[0].Level2UserAndCallId);
        }

        [Fact]
        public void SwungLocationIsMarkedWithTheUnitItBelongsTo()
        {
            var location = Location(2, "Room 2", Fire);
            // Other differs from Unit, which Render passes as the current unit, so the row is
            // flagged as swung and its warning names Ward B.
            location.CurrentOrganization = Other;

            var rows = Render(new[] { location }, Result(Assign(12, 2, 7, 0, deviceId: 6)));

            Assert.True(rows[0].IsSwung);
            Assert.StartsWith("This location currently belongs to unit Ward B.", rows[0].UnswungWarning);
        }
    }
}
