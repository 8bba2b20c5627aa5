/*
 * Names the kinds of source location, such as building, floor, room or bed; None is zero.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public enum SourceLocationTypeModel
    {
        None,
        AssignmentArea,
        Generic,
        Building,
        Floor,
        Corridor,
        Room,
        Bed,
        Toilet,
        Facility,
        HealthSystem,
        Unit
    }
}
