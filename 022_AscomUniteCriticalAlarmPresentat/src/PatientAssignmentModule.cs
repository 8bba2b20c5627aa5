/*
 * Registers the patient assignment section with the host shell once Prism loads this module. MEF
 * exports the class and builds it with an injected ApplicationRegistration, and Prism then calls
 * Initialize. Initialize registers a localized section header and a footer help entry, both under
 * the same shell key.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using System.Resources;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades.Extensions;
using Prism.Mef.Modularity;
using Prism.Modularity;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment
{
    [ModuleExport(typeof(PatientAssignmentModule))]
    public class PatientAssignmentModule : IModule
    {
        private readonly ApplicationRegistration applicationRegistration;

        private readonly ResourceManager resourceManager =
            new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        [ImportingConstructor]
        public PatientAssignmentModule(ApplicationRegistration applicationRegistration)
        {
            this.applicationRegistration = applicationRegistration;
        }

        /// <summary>
        /// Runs initialization logic for the module.
        /// </summary>
        public void Initialize()
        {
            // Both registrations use the key "PatientAssignmentShell", so renaming it means
            // changing both calls.
            applicationRegistration.RegisterHeader("PatientAssignmentShell", resourceManager.GetStringSafe("PatientAssignment_SectionHeader"));

            // The help content is found by this assembly's full name plus a resource path inside
            // that assembly.
            applicationRegistration.RegisterHelp(ApplicationRegistrationHelpRegion.Footer, "PatientAssignmentShell", Assembly.GetExecutingAssembly().FullName, "Resources/Help/Help_StaffAssignment");
        }
    }
}
