/*
 * Allergy severities; Severe is 0 and so the default, while NotSet is last, at 4.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PatientInformationAllergySeverityEnumModel
    {
        Severe,
        Moderate,
        Mild,
        Unknown,
        NotSet
    }
}
