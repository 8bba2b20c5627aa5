namespace Ascom.Unite.Presentation.SystemSetup
{
    using System.ComponentModel.Composition;
    using Prism.Mef.Modularity;
    using Prism.Modularity;

    /// <summary>
    /// System setup module. The views exported with a region name are put into their regions by
    /// the shell's AutoPopulateExportedViewsBehavior, which checks their claims and licences; the
    /// views exported with a contract name are reached by navigation.
    /// </summary>
    [ModuleExport(typeof(SystemSetupModule))]
    public class SystemSetupModule : IModule
    {
        private readonly ApplicationRegistration applicationRegistration;

        [ImportingConstructor]
        public SystemSetupModule(ApplicationRegistration applicationRegistration)
        {
            this.applicationRegistration = applicationRegistration;
        }

        public void Initialize()
        {
            // The header shows the sub-headers of the setup screens only under this title.
            applicationRegistration.RegisterHeader("SystemSetupShell", "SYSTEM CONFIGURATION");
        }
    }
}
