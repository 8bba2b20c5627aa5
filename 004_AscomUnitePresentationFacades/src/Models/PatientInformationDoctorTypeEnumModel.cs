/*
 * Doctor types, with Attending the only member and so also the default value 0.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationDoctorTypeEnumModel
    {
        Attending
    }
}
