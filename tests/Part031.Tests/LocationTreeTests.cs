/*
 * Checks that converting a facade location tree into the UI tree keeps the hierarchy and the
 * parent links, and that converting a UI node back restores its parent's id.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Xunit;

namespace Part031.Tests
{
    public class LocationTreeTests
    {
        [Fact]
        public void The_tree_keeps_the_facade_hierarchy_with_parents()
        {
            var floor = new LocationExModel { Id = 2, Name = "Floor 1", Kind = LocationKindModel.Floor };
            floor.Locations = new List<LocationExModel> { new LocationExModel { Id = 3, Name = "Room 1" }, new LocationExModel { Id = 4, Name = "Room 2" } };
            var building = new LocationExModel { Id = 1, Name = "Main", Kind = LocationKindModel.Building, Locations = new List<LocationExModel> { floor } };

            var tree = LocationExConverter.Convert(building);

            var uiFloor = tree.Locations.Single();
            Assert.Equal("Floor 1", uiFloor.Name);
            // Each UI node points back to the node above it, starting at the converted root.
            Assert.Same(tree, uiFloor.Parent);
            Assert.Equal(new[] { 3, 4 }, uiFloor.Locations.Select(room => room.Id));
            Assert.All(uiFloor.Locations, room => Assert.Same(uiFloor, room.Parent));
            // Converting Room 2 back yields ParentId 2, the id of the floor it sits under.
            Assert.Equal(2, LocationExConverter.Convert(uiFloor.Locations[1]).ParentId);
        }
    }
}
