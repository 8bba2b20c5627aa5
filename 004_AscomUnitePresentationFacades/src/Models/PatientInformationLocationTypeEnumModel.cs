/*
 * Patient location types: Unite, 0 and the default, or External, 1.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationLocationTypeEnumModel
    {
        Unite,
        External
    }
}
