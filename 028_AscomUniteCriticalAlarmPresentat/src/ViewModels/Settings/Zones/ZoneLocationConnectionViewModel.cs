/*
 * One bindable row that links a location to a zone through the shared
 * ZoneLocationConnectionHandler. IsAssigned reads the handler, and setting it to true assigns this
 * location and all its descendants to the zone. The row raises a change notification when the
 * handler reports a change for its location or for all locations.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public class ZoneLocationConnectionViewModel : BindableBase
    {
        private IZoneViewModel zone;
        private LocationModel location;
        private ZoneLocationConnectionHandler connectionHandler;

        public ZoneLocationConnectionViewModel(IZoneViewModel zone, LocationModel location, ZoneLocationConnectionHandler connectionHandler)
        {
            this.zone = zone;
            this.location = location;
            this.connectionHandler = connectionHandler;
            connectionHandler.ZoneConnectionEvent += this.OnZoneConnectionEvent;
        }

        public bool IsAssigned
        {
            get => connectionHandler.IsConnected(location.Id, zone);

            set
            {
                if (!value)
                {
                    // Only true is accepted; a location leaves this zone only when another path,
                    // such as another zone claiming it or UnSetForZone, changes the handler.
                    throw new NotSupportedException();
                }

                this.ConnectLocation(location, true);
                OnPropertyChanged("IsAssigned");
            }
        }

        public string Description => location.Name + " - " + zone.Name;

        private void OnZoneConnectionEvent(object sender, ZoneConnectionEventArgs eventArgs)
        {
            if (eventArgs.IsAllModified || eventArgs.LocationId == location.Id)
            {
                OnPropertyChanged(() => IsAssigned);
            }
        }

        private void ConnectLocation(LocationModel l, bool includeChildren)
        {
            this.connectionHandler.SetConnection(l.Id, zone);
            // Recurses through the Locations hierarchy; each SetConnection raises its own event,
            // so each affected row refreshes itself.
            if (l.Locations != null && includeChildren)
            {
                foreach (var child in l.Locations)
                {
                    ConnectLocation(child, includeChildren);
                }
            }
        }
    }
}
