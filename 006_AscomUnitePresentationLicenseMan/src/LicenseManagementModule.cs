/*
 * Registers the license management view with the host application when Prism loads this module.
 * Initialize adds a header titled LICENSE MANAGEMENT and a local help entry, both keyed by the
 * view name LicenseManagementMain.
 */
using System.Reflection;

using Prism.Modularity;
using Prism.Mef.Modularity;

using System.ComponentModel.Composition;

namespace Ascom.Unite.Presentation.LicenseManagement
{
    [ModuleExport(typeof(LicenseManagementModule))]
    public class LicenseManagementModule : IModule
    {
        private readonly ApplicationRegistration applicationRegistration;

        [ImportingConstructor]
        public LicenseManagementModule(ApplicationRegistration applicationRegistration)
        {
            this.applicationRegistration = applicationRegistration;
        }


        #region IModule Members

        public void Initialize()
        {
            applicationRegistration.RegisterHeader("LicenseManagementMain", "LICENSE MANAGEMENT");
            // The help entry is located by this assembly's full name plus a resource path inside
            // it.
            applicationRegistration.RegisterHelp(ApplicationRegistrationHelpRegion.LocalApplication, "LicenseManagementMain", Assembly.GetExecutingAssembly().FullName, "Resources/Help/Help_Licensing");
        }

        #endregion
    }
}
