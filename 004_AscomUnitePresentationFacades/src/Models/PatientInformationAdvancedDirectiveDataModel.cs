/*
 * Plain container for an advance directive's text, with no change notification.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    public class PatientInformationAdvancedDirectiveDataModel {
        public string Text { get; set; }
    }
}
