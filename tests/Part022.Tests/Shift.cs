using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Part022.Tests
{
    // One room with two beds, one nurse call with two levels per bed, staff Ann Lee (call id 42) and Bo Ek,
    // loaded into the unit model the assignment screen shows. Mono has no WPF, and the unit model's
    // constructor and Reset build AssignmentModels (which hold System.Windows.Visibility), so Load sets
    // the state Reset leaves (unit name, shift, core model, rooms) directly.
    internal class Shift
    {
        public readonly WorkShiftModel WorkShift = new WorkShiftModel { Id = 7, Name = "Day", Start = DateTime.Today.AddHours(7), Length = TimeSpan.FromHours(8) };
        public readonly WorkShiftAssignmentGuiModel Ann;
        public readonly WorkShiftAssignmentGuiModel Bo;
        public readonly StaffAssignments Core = StaffAssignments.Create();
        public readonly UnitGuiModel Unit = (UnitGuiModel)FormatterServices.GetUninitializedObject(typeof(UnitGuiModel));

        public Shift()
        {
            Ann = Staff(1, "Ann", "Lee", "42");
            Bo = Staff(2, "Bo", "Ek", null);
            var kind = new EventKindModel { Id = Guid.NewGuid(), Name = "Nurse call" };
            var room = Core.AddRoom(new LocationModel { Id = 1, Name = "Room 1", Kind = LocationKindModel.Room });
            for (var bed = 1; bed <= 2; bed++)
            {
                room.AddEventLocation(new LocationModel { Id = 10 + bed, Name = "Bed " + bed, Kind = LocationKindModel.Bed })
                    .AddEvent(new EventLiteModel { Id = 100 + bed, AssignableLevels = 2, Kind = kind });
            }
        }

        public void Load()
        {
            var rooms = new ObservableCollection<RoomModel>();
            foreach (var room in Core.Rooms)
            {
                var roomModel = (RoomModel)FormatterServices.GetUninitializedObject(typeof(RoomModel));
                Set(roomModel, "room", room);
                Set(roomModel, "<Patients>k__BackingField", new ObservableCollection<PatientDemographicsGuiModel>());
                rooms.Add(roomModel);
            }

            Set(Unit, "<Rooms>k__BackingField", rooms);
            Set(Unit, "unitName", "Ward 3");
            Set(Unit, "currentWorkShift", WorkShift);
            Set(Unit, "staffAssignments", Core);
            Set(Unit, "eventAggregator", new EventAggregator());
        }

        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        // UserModel's name setters validate through TypeDescriptor, which reaches its WPF-typed properties.
        private WorkShiftAssignmentGuiModel Staff(int id, string first, string last, string callId)
        {
            var user = new UserModel { Id = 1000 + id };
            Set(user, "firstName", first);
            Set(user, "lastName", last);
            return new WorkShiftAssignmentGuiModel
            {
                Id = id,
                User = user,
                DeviceAddress = callId == null ? null : new DeviceAddressModel { User = new UserModel { CallId = callId } },
                WorkShift = WorkShift,
            };
        }
    }
}
