/*
 * Event data for a zone connection change: one location id, or null meaning all locations may have
 * changed.
 */
using System;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public class ZoneConnectionEventArgs : EventArgs
    {
        public ZoneConnectionEventArgs(int? locationId)
        {
            this.LocationId = locationId;
        }

        public bool IsAllModified => LocationId == null;

        public int? LocationId { get; }
    }
}
