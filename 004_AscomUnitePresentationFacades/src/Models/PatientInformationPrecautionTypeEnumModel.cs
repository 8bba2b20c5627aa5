/*
 * Precaution types numbered from 0; NotSet is 10 and Wander, placed after it, is 11.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationPrecautionTypeEnumModel
    {
        FallRisk,
        Isolation,
        Other,
        NPO,
        IV,
        IO,
        Touch,
        NINP,
        Allergy,
        Diet,
        NotSet,
        Wander,
    }
}
