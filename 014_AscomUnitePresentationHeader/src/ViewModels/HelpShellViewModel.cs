/*
 * Keeps the help registrations published through the event aggregator. After every navigation in
 * any region, it loads into the shell's help control the registration whose chain of region views
 * is all active, preferring the deepest, and publishes a HelpShowEvent telling whether help was
 * found. Navigation handlers are attached to existing regions in the constructor and to regions
 * added later; nothing is shown until Help is set.
 */
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.Controls;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.EventArguments;
using Ascom.Unite.Presentation.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;

namespace Ascom.Unite.Presentation.Header.ViewModels
{
    /// <summary>
    /// Keeps the help files the modules register and loads the one of the active view into the
    /// help control after each navigation.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class HelpShellViewModel : BindableBase
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;
        /// <summary>
        /// The list only grows: each RegisterApplicationHelpEvent payload is appended, and
        /// duplicates are kept.
        /// </summary>
        private readonly List<RegisterApplicationHelpEventArgs> registrations = new List<RegisterApplicationHelpEventArgs>();
        private HelpControl help;

        [ImportingConstructor]
        public HelpShellViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;

            this.eventAggregator.GetEvent<RegisterApplicationHelpEvent>().Subscribe(args => registrations.AddRange(args));

            // Existing regions are hooked here; the CollectionChanged handler reads only NewItems,
            // so it covers regions added later.
            RegisterNavigatedCallback(this.regionManager.Regions);
            ((INotifyCollectionChanged)this.regionManager.Regions).CollectionChanged += (sender, args) =>
                {
                    if (args.NewItems != null)
                    {
                        RegisterNavigatedCallback(args.NewItems.Cast<IRegion>());
                    }
                };
        }

        /// <summary>
        /// The help control of the shell view; its bar clicks are passed on to the main shell.
        /// </summary>
        public HelpControl Help
        {
            get { return this.help; }
            set
            {
                this.help = value;
                // A bar click with state S publishes HelpClickedEvent with the text
                // "HelpClicked_S".
                this.help.BarClicked += state => this.eventAggregator.GetEvent<HelpClickedEvent>().Publish("HelpClicked_" + state);
            }
        }

        private void RegisterNavigatedCallback(IEnumerable<IRegion> regions)
        {
            foreach (var region in regions)
            {
                region.NavigationService.Navigated += (sender, args) => ShowHelpOfActiveView();
            }
        }

        /// <summary>
        /// The registration whose view and outer views are all active wins, the deepest first; with
        /// none the help is cleared and hidden.
        /// </summary>
        private void ShowHelpOfActiveView()
        {
            // Navigation can happen before the shell assigns Help; with no control there is
            // nothing to fill.
            if (this.help == null)
            {
                return;
            }

            // Example: if registrations on view A (depth 1) and on view B inside A (depth 2) are
            // both active, B is picked; if B's view is inactive, A is chosen. Ties keep list
            // order, because OrderByDescending is stable.
            var registration = this.registrations
                .Where(r => IsActive(r.RegionView))
                .OrderByDescending(r => Depth(r.RegionView))
                .FirstOrDefault();
            if (registration == null)
            {
                this.help.Clear();
                this.eventAggregator.GetEvent<HelpShowEvent>().Publish(false);
                return;
            }

            this.help.Populate(registration.AssemblyName, registration.FilePath);
            this.eventAggregator.GetEvent<HelpShowEvent>().Publish(true);
        }

        private bool IsActive(RegisterApplicationHelpRegionView regionView)
        {
            // A null view ends the chain of outer views, so the check succeeds there; a
            // registration with no RegionView counts as always active, at depth 0.
            return regionView == null
                || (this.regionManager.GetIsViewActive(regionView.ViewName, regionView.RegionName) && IsActive(regionView.OuterRegionView));
        }

        private static int Depth(RegisterApplicationHelpRegionView regionView)
        {
            return regionView == null ? 0 : 1 + Depth(regionView.OuterRegionView);
        }
    }
}
