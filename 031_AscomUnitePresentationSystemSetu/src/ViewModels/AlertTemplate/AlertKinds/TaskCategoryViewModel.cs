using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds
{
    /// <summary>
    /// Category as a chioce item
    /// </summary>
    public class TaskCategoryViewModel : CategoryBaseViewModel
    {
        /// <inheritdoc/>
        public override AlertCategoryEnum CategoryEnum => AlertCategoryEnum.Task;

        /// <inheritdoc/>
        public override string Text => LocalizationResource.AlertCategoryEnum_Task;
    }
}
