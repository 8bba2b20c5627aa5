/*
 * Patient states: Created, 0 and the default, then Admitted and Discharged.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationStateEnumModel
    {
        Created,
        Admitted,
        Discharged
    }
}
