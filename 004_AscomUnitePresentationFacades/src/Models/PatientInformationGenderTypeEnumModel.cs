/*
 * Gender types; Male is 0 and the default, while NotSet is 4.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationGenderTypeEnumModel
    {
        Male,
        Female,
        Other,
        Undefined,
        NotSet
    }
}
