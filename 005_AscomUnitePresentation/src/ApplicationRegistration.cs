/*
 * Exposes a shared, MEF-exported service that turns registration calls into Prism event-aggregator
 * publications, so views can announce their header text and help content without referencing
 * whoever listens. Each method builds a payload and publishes it at once; nothing is stored, so
 * only subscribers already attached receive it.
 */
namespace Ascom.Unite.Presentation
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using Ascom.Unite.Presentation.EventArguments;
    using Ascom.Unite.Presentation.Events;

    using Prism.Events;

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ApplicationRegistration
    {
        #region Fields

        private readonly IEventAggregator eventAggregator;

        #endregion

        #region Constructors and Destructors

        [ImportingConstructor]
        public ApplicationRegistration(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        #endregion

        #region Public Methods and Operators

        public void RegisterHeader(string viewName, string header)
        {
            // The payload pairs the view name as key with the header text as value.
            this.eventAggregator.GetEvent<RegisterApplicationHeaderEvent>().Publish(
                new KeyValuePair<string, string>(viewName, header));
        }

        public void RegisterHelp(ApplicationRegistrationHelpRegion helpRegion, string viewName, string assemblyName, string filePath)
        {
            RegisterApplicationHelpRegionView registerHelpRegionView;
            // For system settings the help target is nested: the view sits in
            // "SystemSetupContentRegion", which lives in the "SystemSetupShell" view inside
            // "ContentRegion"; every other region value maps straight to "ContentRegion".
            if (helpRegion == ApplicationRegistrationHelpRegion.SystemSettingsView)
            {
                registerHelpRegionView = new RegisterApplicationHelpRegionView
                {
                    RegionName = "SystemSetupContentRegion",
                    ViewName = viewName,
                    OuterRegionView = new RegisterApplicationHelpRegionView
                    {
                        RegionName = "ContentRegion",
                        ViewName = "SystemSetupShell"
                    }
                };
            }
            else
            {
                registerHelpRegionView = new RegisterApplicationHelpRegionView
                {
                    RegionName = "ContentRegion",
                    ViewName = viewName
                };
            }

            // The single registration is wrapped in a one-element array so it travels through the
            // same event as the batch overload below.
            this.eventAggregator.GetEvent<RegisterApplicationHelpEvent>()
                .Publish(
                    new RegisterApplicationHelpEventArgs[]
                    {
                        new RegisterApplicationHelpEventArgs
                        {
                            RegionView = registerHelpRegionView,
                            AssemblyName = assemblyName,
                            FilePath = filePath
                        }
                    });
        }
        #endregion

        /// <summary>
        /// Publishes the caller's sequence as given, so several help entries go out in one event;
        /// it is neither enumerated nor checked here.
        /// </summary>
        public void RegisterHelp(System.Collections.Generic.IEnumerable<EventArguments.RegisterApplicationHelpEventArgs> registerApplicationHelpEventArgs)
        {
            this.eventAggregator.GetEvent<RegisterApplicationHelpEvent>()
                .Publish(registerApplicationHelpEventArgs);
        }
    }
}
