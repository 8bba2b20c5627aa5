namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    /// <summary>
    /// Pages of the add-module wizard shown in <see cref="Ascom.Unite.Presentation.Infrastructure.Constants.ModuleRegion"/>.
    /// </summary>
    public static class WizardPageNames
    {
        public const string AddModulePage = "AddModulePage";

        public const string RemoveAddModulePage = "RemoveAddModulePage";
    }
}

namespace Ascom.Unite.Presentation.Infrastructure
{
    /// <summary>
    /// Region names of the infrastructure page.
    /// </summary>
    public static class Constants
    {
        public const string ModuleRegion = "ModuleRegion";
    }
}
