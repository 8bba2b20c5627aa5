/*
 * Prism module, exported through MEF, that registers this assembly's help content when it is
 * initialized. The constructor receives the shared ApplicationRegistration by import, and
 * Initialize hands it a single help registration that names the users view and the regions it sits
 * in.
 */
namespace Ascom.Unite.Presentation.Users
{
    using System.ComponentModel.Composition;
    using System.Reflection;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.EventArguments;
    using Prism.Mef.Modularity;
    using Prism.Modularity;
    using Prism.Regions;
    using Ascom.Unite.Presentation.Users.Resources;

    /// <summary>
    /// Users module.
    /// </summary>
    [ModuleExport(typeof(UsersModule))]
    public class UsersModule : IModule
    {
        private readonly ApplicationRegistration applicationRegistration;

        [ImportingConstructor]
        public UsersModule(ApplicationRegistration applicationRegistration)
        {
            this.applicationRegistration = applicationRegistration;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Outer level of the view path: SystemSetupShell shown in ContentRegion, which in turn
            // hosts the users view below.
            var systemSetupShellRegionView = new RegisterApplicationHelpRegionView
            {
                RegionName = "ContentRegion",
                ViewName = "SystemSetupShell"
            };

            // UserShell lives in SystemSetupContentRegion inside the outer shell, so the help
            // target is identified by this nested region path rather than the view name alone.
            var args = new RegisterApplicationHelpEventArgs
            {
                RegionView = new RegisterApplicationHelpRegionView
                {
                    ViewName = "UserShell",
                    RegionName = "SystemSetupContentRegion",
                    OuterRegionView = systemSetupShellRegionView
                },
                AssemblyName = Assembly.GetExecutingAssembly().FullName,
                FilePath = "Resources/Help/Help_Users"
            };

            // Passed as an array holding just this one registration.
            applicationRegistration.RegisterHelp(new[] { args });
        }
    }
}
