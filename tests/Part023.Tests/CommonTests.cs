/*
 * Checks two helpers of the common presentation code. The first is the per-area settings keys that
 * AssignApplication builds. The second is the conversion between AlarmSelectorAlarmType values and
 * event kind Guids, in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Common;
using Ascom.Unite.CriticalAlarm.Presentation.Common.Controls;
using Xunit;

namespace Part023.Tests
{
    public class CommonTests
    {
        [Fact]
        public void AssignmentAreaSettingsKeysNameTheAreaAndTheValue()
        {
            // Each key is "Area=" plus the area id, a slash and the setting name, so the same
            // setting gets a separate key for each area.
            Assert.Equal("Area=12/DefaultOverrideEventId", AssignApplication.GetDefaultOverrideEventIdSettingsKey(12));
            Assert.Equal("Area=12/UsesAllEventTypeAssignments", AssignApplication.GetUsesAllEventTypeAssignmentsSettingsKey(12));
            Assert.Equal("Area=12/AlertTypeDock", AssignApplication.GetAlertTypeDockSettingsKey(12));
            Assert.Equal("Area=3/ExpandRoomsInRoleBasedAssign", AssignApplication.GetExpandRoomsInRoleBasedAssignSettingsKey(3));
        }

        [Fact]
        public void MappedAlarmTypesRoundTripThroughTheirEventKindGuids()
        {
            // None, WorkFlow and CodeBlue have no event kind; All stands for every kind (null).
            var unmapped = new[] { AlarmSelectorAlarmType.None, AlarmSelectorAlarmType.All, AlarmSelectorAlarmType.WorkFlow, AlarmSelectorAlarmType.CodeBlue };
            // Every enum value outside the four unmapped ones must map to a Guid and back to
            // itself, so a new alarm type with no Guid entry fails here.
            foreach (var type in Enum.GetValues(typeof(AlarmSelectorAlarmType)).Cast<AlarmSelectorAlarmType>().Except(unmapped))
            {
                Assert.Equal(type, type.AsEventKindGuid().AsAlarmSelectorAlarmType());
            }

            Assert.Null(AlarmSelectorAlarmType.All.AsEventKindGuid());
            // An unknown Guid gives None through the OrNone variant, while CodeBlue has no entry
            // and throws KeyNotFoundException instead of returning null.
            Assert.Equal(AlarmSelectorAlarmType.None, Guid.NewGuid().AsAlarmSelectorAlarmTypeOrNone());
            Assert.Throws<KeyNotFoundException>(() => AlarmSelectorAlarmType.CodeBlue.AsEventKindGuid());
        }
    }
}
