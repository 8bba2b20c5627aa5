/*
 * Patient status levels; Routine is 0 and the default, while NotSet is 3.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationStatusEnumModel
    {
        Routine,
        Urgent,
        Emergent,
        NotSet
    }
}
