/*
 * Narrows a set of location trees to those tied to one organization and returns only the topmost
 * distinct entries. The trees are pruned first: each top-level entry has its children pruned in
 * place, and then the entry itself is dropped if it fails the organization test. The survivors are
 * grouped by kind in enum order. An entry is dropped when it already appears as a direct child of
 * a survivor of equal or lower kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Repositories
{
    internal static class LocationHelper
    {
        public static IEnumerable<LocationDataContract> FilterLocationsByOrganization(
            IEnumerable<LocationDataContract> locations,
            OrganizationDataContract organization,
            bool includeSwingLocations = true)
        {
            // The list copy leaves the caller's sequence intact, but the location objects are
            // shared, so their Children collections are replaced in place.
            var locationList = locations.ToList();

            RemoveIncorrectChildren(locationList, organization, includeSwingLocations);

            var nonDuplicates = GetNonDuplicateLocations(locationList).ToList();

            // remove locations whose parent is also in the list
            nonDuplicates.RemoveAll(a => nonDuplicates.Any(b => b.Id == a.ParentId));

            return nonDuplicates;
        }

        private static void RemoveIncorrectChildren(
            ICollection<LocationDataContract> locations,
            OrganizationDataContract organization,
            bool includeSwingLocations = true)
        {
            // Iterates over a snapshot because entries are removed from the collection during the
            // loop; children are pruned even on entries that are then removed.
            foreach (var location in locations.ToList())
            {
                RemoveIncorrectChildren(location, organization, includeSwingLocations);

                if (CheckIfLocationShouldBeRemoved(organization, location, includeSwingLocations))
                {
                    locations.Remove(location);
                }
            }
        }

        private static void RemoveIncorrectChildren(
            LocationDataContract location,
            OrganizationDataContract organization,
            bool includeSwingLocations = true)
        {
            foreach (var child in location.Children.ToList())
            {
                // A removed child's subtree is not visited, so a matching grandchild under a
                // non-matching child is dropped along with it.
                if (CheckIfLocationShouldBeRemoved(organization, child, includeSwingLocations))
                {
                    var children = location.Children.ToList();
                    children.Remove(child);

                    location.Children = children;
                }
                else
                {
                    RemoveIncorrectChildren(child, organization, includeSwingLocations);
                }
            }
        }

        private static bool CheckIfLocationShouldBeRemoved(OrganizationDataContract organization, LocationDataContract child, bool includeSwingLocations = true)
        {
            // Entries with null Organizations are removed. With swing locations, any listed
            // organization with a matching Id keeps the entry, and an empty list removes it.
            // Otherwise only a matching primary organization keeps it, and a null primary removes
            // it.
            bool shouldBeRemoved = true;

            if (child.Organizations != null)
            {
                if (includeSwingLocations)
                {
                    shouldBeRemoved = child.Organizations.All(u => u.Id != organization.Id);
                }
                else
                {
                    shouldBeRemoved = child.PrimaryOrganization?.Id != organization.Id;
                }
            }

            return shouldBeRemoved;
        }

        private static IEnumerable<LocationDataContract> GetNonDuplicateLocations(List<LocationDataContract> locations)
        {
            var unfiltered = new List<LocationDataContract>();

            // Enum.GetValues yields kinds in ascending value order, so the output is grouped by
            // kind in that order; entries whose Kind is not a defined value are left out.
            foreach (var kind in Enum.GetValues(typeof(LocationKindDataContract)).Cast<LocationKindDataContract>())
            {
                unfiltered.AddRange(RemoveDuplicateLocations(locations, locations.Where(item => item.Kind == kind).ToList(), kind));
            }

            return unfiltered;
        }

        private static IEnumerable<LocationDataContract> RemoveDuplicateLocations(
            List<LocationDataContract> locations,
            ICollection<LocationDataContract> join,
            LocationKindDataContract locationKind)
        {
            // filter locations with kind less than or equal to locationKind
            foreach (var kind in Enum.GetValues(typeof(LocationKindDataContract)).Cast<LocationKindDataContract>().Where(item => item <= locationKind))
            {
                var nonModifiedKind = kind;

                // Example: a kind-1 building lists a floor as a child, and that floor is also in
                // the list as kind 2. While kind 2 is processed, kinds 1 and 2 are scanned, the
                // building's child matches, and the floor leaves join. Only direct children are
                // checked.
                RemoveDuplicateLocations(locations.Where(item => item.Kind == nonModifiedKind).ToList(), join);
            }

            return join.ToList();
        }

        private static void RemoveDuplicateLocations(IEnumerable<LocationDataContract> locations, ICollection<LocationDataContract> join)
        {
            // Ids are captured up front and dropped as their locations are removed.
            var ids = join.Select(item => item.Id).ToList();

            foreach (var item in locations)
            {
                foreach (var child in item.Children)
                {
                    if (ids.Contains(child.Id))
                    {
                        // Single throws if join holds two entries with this Id. Dropping the Id
                        // next stops a later child with the same Id from reaching Single after its
                        // entry is gone.
                        var parent = join.Single(c => c.Id == child.Id);
                        join.Remove(parent);
                        ids.Remove(child.Id);
                    }
                }
            }
        }
    }
}
