/*
 * Zone used for locations that have no zone: a fixed name, no color and no model, setters discard
 * values, and validation always passes.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public class NoZoneViewModel : ValidationObject, IZoneViewModel
    {
        public ZoneColorViewModel Color { get => null; set => _ = value; }

        public string Name { get => "No Zone"; set => _ = value; }

        public ZoneModel ZoneModel => null;

        public bool Validate()
        {
            return true;
        }
    }
}
