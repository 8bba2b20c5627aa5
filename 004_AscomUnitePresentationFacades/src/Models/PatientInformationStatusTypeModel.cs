/*
 * Occupancy status types: UnOccupied 0 and the default, Occupied 1, NoAccess 2.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationStatusTypeModel
    {
        UnOccupied,
        Occupied,
        NoAccess
    }
}
