using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds
{
    /// <summary>
    /// Category as a chioce item
    /// </summary>
    public class LavatoryCallCategoryViewModel : CategoryBaseViewModel
    {
        /// <inheritdoc/>
        public override AlertCategoryEnum CategoryEnum => AlertCategoryEnum.LavatoryCall;

        /// <inheritdoc/>
        public override string Text => LocalizationResource.AlertCategoryEnum_LavatoryCall;
    }
}
