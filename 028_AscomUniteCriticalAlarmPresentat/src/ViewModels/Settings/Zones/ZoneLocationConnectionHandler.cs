/*
 * Keeps the map from location ids to the zone each location belongs to, using the shared
 * NoZoneViewModel for locations without a zone. All reads and writes of the map happen under one
 * lock. Every change raises ZoneConnectionEvent after the lock is released, passing a location id
 * for a single change and null for bulk changes. SetLocationConnections builds the whole map from
 * the zones' ZoneLocations, UpdateLocations reconciles it with a new location tree, and
 * UnSetForZone moves a zone's locations back to no zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public class ZoneLocationConnectionHandler
    {
        private readonly object connectionsLock;
        private readonly NoZoneViewModel noZoneViewModel;

        /// <summary>
        /// Keys are ids from the flattened location trees. A value is either a zone or
        /// noZoneViewModel, so a known location never lacks an entry.
        /// </summary>
        private Dictionary<int, IZoneViewModel> connections;

        public ZoneLocationConnectionHandler(NoZoneViewModel noZoneViewModel)
        {
            this.noZoneViewModel = noZoneViewModel;
            this.connections = [];
            this.connectionsLock = new object();
        }

        public event EventHandler<ZoneConnectionEventArgs> ZoneConnectionEvent;

        public Dictionary<int, IZoneViewModel> Connections
        {
            get
            {
                lock (this.connectionsLock)
                {
                    // Returns the same dictionary instance the handler changes, not a copy; the
                    // lock covers only reading the reference.
                    return this.connections;
                }
            }

            set
            {
                lock (this.connectionsLock)
                {
                    this.connections = value;
                }

                // A replaced map is reported with null, meaning every location may have changed.
                this.ZoneConnectionEvent?.Invoke(this, new ZoneConnectionEventArgs(null));
            }
        }

        public void SetConnection(int locationId, IZoneViewModel zone)
        {
            lock (this.connectionsLock)
            {
                this.connections[locationId] = zone;
            }

            this.ZoneConnectionEvent?.Invoke(this, new ZoneConnectionEventArgs(locationId));
        }

        public bool IsConnected(int locationId, IZoneViewModel zoneViewModel)
        {
            lock (this.connectionsLock)
            {
                if (this.connections.TryGetValue(locationId, out var connectedZone))
                {
                    // Compares references. An unknown location is reported as not connected.
                    return connectedZone == zoneViewModel;
                }

                return false;
            }
        }

        public ICollection<int> GetLocations(IZoneViewModel zoneViewModel)
        {
            lock (this.connectionsLock)
            {
                // ToList inside the lock returns a snapshot that later changes do not affect.
                return this.connections.Where(c => c.Value == zoneViewModel).Select(c => c.Key).ToList();
            }
        }

        public void SetLocationConnections(IEnumerable<IZoneViewModel> zoneViewModels, IEnumerable<LocationModel> locations)
        {
            var locationIds = ZoneLocationConnectionHandler.GetLocationIds(locations);

            var connections = new Dictionary<int, IZoneViewModel>();
            foreach (var location in locationIds)
            {
                // The first zone whose model lists the id wins. For example, if location 7 is in
                // zones A and B, it goes to whichever comes first. Zones without a ZoneModel never
                // match because of the null check, and unclaimed ids get no zone.
                connections[location] = zoneViewModels.FirstOrDefault(zm => zm.ZoneModel?.ZoneLocations.Contains(location) == true) ?? this.noZoneViewModel;
            }

            // Assigning through the setter swaps the map under the lock and raises a bulk event.
            this.Connections = connections;
        }

        public void UpdateLocations(List<LocationModel> locations)
        {
            lock (this.connectionsLock)
            {
                var locationIds = ZoneLocationConnectionHandler.GetLocationIds(locations);

                // Example: existing keys {1,2} and new ids {2,3}: 3 is added with no zone, 1 is
                // removed, and 2 keeps its zone. ToList materialises each lazy Except before the
                // dictionary is changed.
                foreach (var id in locationIds.Except(this.connections.Keys).ToList())
                {
                    this.connections[id] = this.noZoneViewModel;
                }

                foreach (var update in this.connections.Keys.Except(locationIds).ToList())
                {
                    this.connections.Remove(update);
                }
            }

            this.ZoneConnectionEvent?.Invoke(this, new ZoneConnectionEventArgs(null));
        }

        public void UnSetForZone(IZoneViewModel zone)
        {
            lock (this.connectionsLock)
            {
                // Keys are copied first so the assignments below do not run while the live key
                // collection is being enumerated.
                foreach (var key in this.Connections.Keys.ToList())
                {
                    if (this.Connections[key] == zone)
                    {
                        this.Connections[key] = this.noZoneViewModel;
                    }
                }
            }

            this.ZoneConnectionEvent?.Invoke(this, new ZoneConnectionEventArgs(null));
        }

        private static IEnumerable<int> GetLocationIds(IEnumerable<LocationModel> locations)
        {
            // Null locations give an empty sequence. Duplicate ids are harmless because callers
            // assign by index.
            return locations?.SelectMany(l => l.FlattenHierarchy(c => c.Locations)).Select(l => l.Id).ToList() ?? Enumerable.Empty<int>();
        }
    }
}
