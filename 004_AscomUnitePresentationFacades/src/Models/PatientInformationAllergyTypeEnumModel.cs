/*
 * Allergy types; Drug is 0 and the default, while NotSet is 3.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationAllergyTypeEnumModel
    {
        Drug,
        Food,
        Other,
        NotSet
    }
}
