/*
 * Carries the outcome of a directory validation as a pass or fail flag with explanatory text.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public class ActiveDirectoryValidationModel
    {
        public bool IsValid { get; set; }

        public string ValidationInformation { get; set; }
    }
}
