/*
 * Tests how ZoneLocationConnectionHandler gives locations to zones. Each location id in the tree
 * ends up in exactly one zone, and ids that no zone lists fall to the no-zone view model. Moving a
 * location, removing a zone and adding a location all update those sets.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part028.Tests
{
    public class ZoneLocationTests
    {
        // A zone as the zone settings list it (ZoneViewModel itself needs WPF colours, which Mono lacks).
        private sealed class Zone : IZoneViewModel
        {
            /// <summary>
            /// Only ZoneModel.ZoneLocations carries data; Validate returns true and the error
            /// members report nothing.
            /// </summary>
            public Zone(params int[] locationIds) => ZoneModel = new ZoneModel { ZoneLocations = locationIds.ToList() };

            public ZoneColorViewModel Color { get; set; }
            public string Name { get; set; }
            public ZoneModel ZoneModel { get; }
            public bool Validate() => true;
            public bool HasErrors => false;
            public IEnumerable GetErrors(string propertyName) => null;
            public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged { add { } remove { } }
        }

        [Fact]
        public void EachLocationBelongsToOneZoneAndOverlapsGoToTheFirstListingZone()
        {
            var noZone = new NoZoneViewModel();
            var handler = new ZoneLocationConnectionHandler(noZone);
            var north = new Zone(10, 11);
            var south = new Zone(11, 12);
            // In this tree, ward 1 holds 10, 11 and 12, and 11 holds 13. Neither the ward nor 13
            // is listed by a zone.
            var room11 = new LocationModel { Id = 11, Locations = new[] { new LocationModel { Id = 13 } } };
            var ward = new LocationModel { Id = 1, Locations = new[] { new LocationModel { Id = 10 }, room11, new LocationModel { Id = 12 } } };

            // North lists 10 and 11, and south lists 11 and 12. The shared 11 goes to north
            // because north comes first in the zone list, so south keeps only 12.
            handler.SetLocationConnections(new IZoneViewModel[] { north, south }, new[] { ward });

            Assert.Equal(new[] { 10, 11 }, handler.GetLocations(north).OrderBy(id => id));
            Assert.Equal(new[] { 12 }, handler.GetLocations(south));
            // Every location in the tree is placed, including the parent ward and the nested
            // child, so 1 and 13 land in no zone.
            Assert.Equal(new[] { 1, 13 }, handler.GetLocations(noZone).OrderBy(id => id));

            // Moving a location to another zone takes it out of the old one.
            handler.SetConnection(11, south);
            // SetConnection moves 11 to south and drops it from north at the same time.
            Assert.False(handler.IsConnected(11, north));
            Assert.Equal(new[] { 11, 12 }, handler.GetLocations(south).OrderBy(id => id));

            // Removing a zone hands its locations back to "no zone"; a new location starts there too.
            handler.UnSetForZone(south);
            // After south is removed, its 11 and 12 go to no zone. UpdateLocations also puts the
            // new location 20 there, which leaves north with only 10.
            handler.UpdateLocations(new[] { ward, new LocationModel { Id = 20 } }.ToList());
            Assert.Equal(new[] { 10 }, handler.GetLocations(north));
            Assert.Equal(new[] { 1, 11, 12, 13, 20 }, handler.GetLocations(noZone).OrderBy(id => id));
        }
    }
}
