/*
 * Converts modules in both directions and projects module values onto an existing UI model, each
 * step delegating to UiMapper.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts between <see cref="ModuleModel"/> and <see cref="ModuleUiModel"/>.
    /// </summary>
    public static class ModuleConverter
    {
        public static ModuleUiModel ConvertUi(ModuleModel model)
        {
            return UiMapper.Map<ModuleModel, ModuleUiModel>(model);
        }

        /// <summary>
        /// The two ConvertUi overloads differ only by parameter type, so the argument's static type
        /// picks which one runs.
        /// </summary>
        public static ModuleModel ConvertUi(ModuleUiModel model)
        {
            return UiMapper.Map<ModuleModel, ModuleModel>(model);
        }

        public static void Project(ModuleModel source, ModuleUiModel target, Action<bool> protect = null)
        {
            // The protect callback is passed to UiMapper unchanged.
            UiMapper.Project<ModuleModel, ModuleModel>(source, target, protect);
        }
    }
}
