/*
 * Nine named zone colors, with Red as the default value 0.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.Zones
{
    public enum ZoneColorEnum { Red, Green, Blue, Yellow, Cerise, Turquoise, Brown, Purple, Orange }
}
