/*
 * Plain data holder for one allergy's type, description, severity and reactions; its
 * auto-properties raise no notification and keep Reactions as assigned.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Imported types

    using System.Collections.Generic;

    #endregion

    #region Public types

    public class PatientInformationAllergyDataModel {
        public PatientInformationAllergyTypeEnumModel Type { get; set; }

        public string Description { get; set; }

        public PatientInformationAllergySeverityEnumModel Severity { get; set; }

        public IEnumerable<string> Reactions { get; set; }
    }

    #endregion
}
