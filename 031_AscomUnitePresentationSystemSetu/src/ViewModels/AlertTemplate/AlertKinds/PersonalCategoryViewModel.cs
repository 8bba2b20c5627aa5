using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds
{
    /// <summary>
    /// Category as a chioce item
    /// </summary>
    public class PersonalCategoryViewModel : CategoryBaseViewModel
    {
        /// <inheritdoc/>
        public override AlertCategoryEnum CategoryEnum => AlertCategoryEnum.Personal;

        /// <inheritdoc/>
        public override string Text => LocalizationResource.AlertCategoryEnum_Personal;
    }
}
