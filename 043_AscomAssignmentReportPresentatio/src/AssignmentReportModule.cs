/*
 * Registers the assignment report application with the host shell when Prism initializes the
 * module. MEF exports the class as a module and injects the shared ApplicationRegistration through
 * the constructor. Initialize then supplies a localized header and a help resource, both under the
 * key "AssignmentReport".
 */
using System.ComponentModel.Composition;
using System.Reflection;
using System.Resources;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades.Extensions;
using Prism.Mef.Modularity;
using Prism.Modularity;

namespace Ascom.AssignmentReport.Presentation.Module.WPF
{
    [ModuleExport(typeof(AssignmentReportModule))]
    public class AssignmentReportModule : IModule
    {
        private readonly ApplicationRegistration applicationRegistration;

        /// <summary>
        /// The base name must match the embedded resource's full name, because the
        /// "Application_Header" lookup goes through this manager.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.AssignmentReport.Presentation.Module.WPF.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        [ImportingConstructor]
        public AssignmentReportModule(ApplicationRegistration appRegistration)
        {
            this.applicationRegistration = appRegistration;
        }

        public void Initialize()
        {
            string title = this.resourceManager.GetStringSafe("Application_Header");
            this.applicationRegistration.RegisterHeader("AssignmentReport", title);
            this.applicationRegistration.RegisterHelp(ApplicationRegistrationHelpRegion.Before, "AssignmentReport", Assembly.GetExecutingAssembly().FullName, "Resources/Help/AssignmentReportHelp");
        }
    }
}
