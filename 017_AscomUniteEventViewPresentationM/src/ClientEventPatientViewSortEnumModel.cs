/*
 * Numbers the sort keys for the patient view, 0 through 2.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum ClientEventPatientViewSortEnumModel
    {
        PatientName = 0,

        LocationName = 1,

        OccupiedBed = 2,
    }
}
