/*
 * Prism module found through its MEF module export. When initialized, it registers help content
 * for the EventViewSettings view under the logging help region, pointing at a help file path
 * inside this module's assembly.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using Ascom.Unite.Presentation;
using Prism.Mef.Modularity;
using Prism.Modularity;

namespace Ascom.Unite.EventView.Presentation.Module
{
    [ModuleExport(typeof(EventViewModule))]
    public class EventViewModule : IModule
    {
        #region Fields

        private readonly ApplicationRegistration applicationRegistration;

        #endregion Fields

        #region Constructors 

        [ImportingConstructor]
        public EventViewModule(ApplicationRegistration applicationRegistration)
        {
            this.applicationRegistration = applicationRegistration;
        }

        #endregion Constructors 

        #region Public methods

        /// <summary>
        /// Prism calls Initialize after MEF has built the module with the imported registration
        /// service. The executing assembly's full name tells the registration which assembly holds
        /// the help file.
        /// </summary>
        public void Initialize() => this.applicationRegistration.RegisterHelp(
            helpRegion: ApplicationRegistrationHelpRegion.Logging, 
            viewName: "EventViewSettings",
            assemblyName: Assembly.GetExecutingAssembly().FullName,
            filePath: "Resources/Help/HelpEventViewSettings");

        #endregion
    }
}
