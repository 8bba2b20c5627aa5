using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;
using Xunit;

namespace Part020.Tests
{
    public class AssignmentRulesTests
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterStandIns()
        {
            // The unit's alarm chains hold Visibility fields; Mono has no PresentationCore.
            WpfStandIns.Answer("PresentationCore", new string[0], new[] { "System.Windows.Visibility" });
        }

        /// <summary>
        /// Staff ties each staff member to this shift and GetUserAssignments is asked for it, so
        /// every saved assignment carries WorkShiftId 7.
        /// </summary>
        private static readonly WorkShiftModel Shift = new WorkShiftModel { Id = 7 };
        /// <summary>
        /// This same instance is the default kind of SmallShift's events and is passed to
        /// AssignOverride, RemoveOverride and CanAssign.
        /// </summary>
        private static readonly EventKindModel NurseCall = new EventKindModel { Id = Guid.NewGuid(), Name = "Nurse call" };

        // One room with two beds, one nurse call event with two levels per bed, as the assign views build it.
        private static StaffAssignments SmallShift(EventKindModel kind = null)
        {
            // Bed 1 gets location 11 and event 101, bed 2 gets location 12 and event 102; each
            // event has levels 0 and 1, which is why level 2 is refused later.
            var shift = StaffAssignments.Create();
            var room = shift.AddRoom(new LocationModel { Id = 1, Name = "Room 1", Kind = LocationKindModel.Room });
            for (var bed = 1; bed <= 2; bed++)
            {
                room.AddEventLocation(new LocationModel { Id = 10 + bed, Name = "Bed " + bed, Kind = LocationKindModel.Bed })
                    .AddEvent(new EventLiteModel { Id = 100 + bed, AssignableLevels = 2, Kind = kind ?? NurseCall });
            }
            return shift;
        }

        /// <summary>
        /// Staff 1 becomes user 1001 and staff 2 user 1002; the tests pick saved assignments apart
        /// by these user ids.
        /// </summary>
        private static WorkShiftAssignmentGuiModel Staff(int id) =>
            new WorkShiftAssignmentGuiModel { Id = id, User = new UserModel { Id = 1000 + id }, WorkShift = Shift };

        [Fact]
        public void AssignOverrideAndUnassignReachTheSavedUserAssignments()
        {
            var shift = SmallShift();
            var nurse = Staff(1);
            var leader = Staff(2);

            // The nurse goes on level 0 of both events and the leader on level 1 as a nurse-call
            // override, so each user ends up with events 101 and 102.
            shift.Assign(nurse, 0);
            shift.AssignOverride(leader, NurseCall, 1);
            var saved = shift.GetUserAssignments(Shift).ToList();
            Assert.Equal(new[] { 101, 102 }, saved.Where(a => a.UserId == 1001 && a.Level == 0 && !a.IsOverride).Select(a => a.EventId).OrderBy(id => id));
            Assert.Equal(new[] { 101, 102 }, saved.Where(a => a.UserId == 1002 && a.Level == 1 && a.IsOverride).Select(a => a.EventId).OrderBy(id => id));
            Assert.All(saved, a => Assert.Equal(7, a.WorkShiftId));
            // Level 0 and the level-1 override together fill both levels of each bed's event, so
            // each bed counts as fully assigned.
            Assert.All(shift.Rooms.Single().EventLocations, bed => Assert.True(bed.AllEventsAssigned));

            // Remove and RemoveOverride take a level, not a staff member; both return true here
            // and leave nothing saved.
            Assert.True(shift.Remove(0));
            Assert.True(shift.RemoveOverride(1, NurseCall));
            Assert.Empty(shift.GetUserAssignments(Shift));
            Assert.All(shift.Rooms.Single().EventLocations, bed => Assert.False(bed.AllEventsAssigned));
        }

        [Fact]
        public void StaffAlreadyOnALevelCannotBeAssignedThereAgainNorThroughATeam()
        {
            var shift = SmallShift();
            var nurse = Staff(1);
            var bed = shift.Rooms.Single().EventLocations.First();
            shift.Assign(nurse, 0);

            // Level 0 already holds the nurse, so neither the nurse nor a team containing the
            // nurse may join it, while another level or another staff member may; level 2 is
            // refused because each event has only levels 0 and 1.
            Assert.False(bed.CanAssign(nurse, null, 0));
            Assert.False(bed.CanAssign(new TeamGuiModel(new TeamModel { Id = 5 }, Staff(3), nurse), null, 0));
            Assert.True(bed.CanAssign(nurse, null, 1));
            Assert.True(bed.CanAssign(Staff(2), null, 0));
            Assert.False(bed.CanAssign(Staff(2), null, 2));
        }

        [Fact]
        public void UnderFirstAssignmentWinsStaffInTheChainCannotAlsoBeAnOverride()
        {
            // Only this kind sets AssignmentRule, so the beds of the two shifts differ in the rule
            // alone.
            var firstWins = new EventKindModel { Id = Guid.NewGuid(), AssignmentRule = EventKindAssignmentRuleEnumModel.FirstAssignmentWins };
            var nurse = Staff(1);
            var normalBed = SmallShift().Rooms.Single().EventLocations.First();
            var firstWinsBed = SmallShift(firstWins).Rooms.Single().EventLocations.First();
            // These are the beds' own Assign calls, so only the first bed of each shift is
            // touched.
            normalBed.Assign(nurse, 0);
            firstWinsBed.Assign(nurse, 0);

            Assert.True(normalBed.CanAssign(nurse, NurseCall, 1));
            Assert.False(firstWinsBed.CanAssign(nurse, firstWins, 1));
            Assert.True(firstWinsBed.CanAssign(Staff(2), firstWins, 1));
        }

        [Fact]
        public void AddingToAGroupKeepsBothAndRemovingOneLeavesTheOther()
        {
            var shift = SmallShift();
            var nurse = Staff(1);
            var helper = Staff(2);
            shift.Assign(nurse, 0);
            shift.AssignToGroup(helper, 0);

            // Two staff members on level 0 of two events give four rows.
            var levelZero = shift.GetUserAssignments(Shift).Where(a => a.Level == 0).ToList();
            Assert.Equal(4, levelZero.Count);

            // Afterwards every saved assignment belongs to user 1002 and the helper is the first
            // assignment of each bed.
            Assert.True(shift.RemoveFromGroup(nurse, 0));
            Assert.All(shift.GetUserAssignments(Shift), a => Assert.Equal(1002, a.UserId));
            Assert.All(shift.Rooms.Single().EventLocations, bed => Assert.Same(helper, bed.Assignments(null).First()));
        }

        [Fact]
        public void TheFirstShiftLoadedWithPatientsCountsTheBedsOfItsOwnStaff()
        {
            var shift = SmallShift();
            // Device-only, so the alarm chain shows no user picture (UserModel.ImageUri reads the app's settings).
            var nurse = Staff(1);
            nurse.IsDeviceOnlyAssignment = true;
            nurse.DeviceAddress = new DeviceAddressModel { User = new UserModel { CallId = "42" } };
            shift.Assign(nurse, 0);
            // The patient occupies location 11, which is bed 1 of SmallShift.
            var patients = new List<PatientDemographicsDataModel> { new PatientDemographicsDataModel { AdmittedLocationId = 11, Status = PatientInformationStatusTypeModel.Occupied } };

            // AssignedBeds comes out as 2, both beds on the nurse's level, though only bed 1 has a
            // patient.
            new UnitGuiModel(null, new EventAggregator()).Reset(shift, new[] { nurse }, new TeamGuiModel[0], Shift, new AssignmentAreaModel(), patients);

            Assert.Equal(2, nurse.AssignedBeds);
        }

        [Fact]
        public void RemovingALevelThatABedLacksLeavesThatBedAlone()
        {
            var shift = SmallShift();
            // Bed 3 has a single assignable level, 0, so level 1 exists only on beds 1 and 2.
            shift.Rooms.Single().AddEventLocation(new LocationModel { Id = 13, Name = "Bed 3", Kind = LocationKindModel.Bed })
                .AddEvent(new EventLiteModel { Id = 103, AssignableLevels = 1, Kind = NurseCall });
            shift.Assign(Staff(1), 1);
            shift.AssignOverride(Staff(2), NurseCall, 1);

            // Removing level 1 still returns true and clears beds 1 and 2 while bed 3 has no such
            // level.
            Assert.True(shift.Remove(1));
            Assert.True(shift.RemoveOverride(1, NurseCall));
            Assert.Empty(shift.GetUserAssignments(Shift));
        }

        [Fact]
        public void ABedWithoutAssignableLevelsIsLeftOutOfTheCountsPerUser()
        {
            var shift = SmallShift();
            // Bed 3's event has no assignable level at all.
            shift.Rooms.Single().AddEventLocation(new LocationModel { Id = 13, Name = "Bed 3", Kind = LocationKindModel.Bed })
                .AddEvent(new EventLiteModel { Id = 103, AssignableLevels = 0, Kind = NurseCall });
            shift.Assign(Staff(1), 0);

            // User 1001 is counted on beds 1 and 2 only, giving 2; the key here is 1, the Id of
            // Staff(1), not its user id 1001.
            Assert.Equal(2, shift.CalculateAssignmentsPerUser(null)[1]);
        }

        [Fact]
        public void ASnapshotRestoresTheSameStateEachTimeItIsReset()
        {
            var shift = SmallShift();
            // The clone is taken while nothing is assigned; resetting to it twice must clear both
            // the first and the second assignment, so Reset must leave the snapshot usable again.
            var snapshot = shift.Clone();
            shift.Assign(Staff(1), 0);
            shift.Reset(snapshot);
            shift.Assign(Staff(2), 0);
            shift.Reset(snapshot);

            Assert.Empty(shift.GetUserAssignments(Shift));
        }
    }
}
