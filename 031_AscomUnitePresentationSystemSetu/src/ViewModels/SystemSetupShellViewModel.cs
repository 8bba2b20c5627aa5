/*
 * Forwards navigation to the System Setup content region and can hold up leaving it. OnNavigatedTo
 * and OnNavigatedFrom each find the active content view whose DataContext is not this shell and
 * pass the call to that DataContext if it implements INavigationAware. Leaving the shell also
 * publishes a navigated-from event first. ConfirmNavigationRequest holds navigation while an
 * Integrations view is active by publishing the continuation callback for a subscriber to resolve.
 * The constructor passes the shell itself to a new NavigationPanelViewModel, together with the
 * same aggregator and region manager.
 */
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.WPF.Helpers;
using Ascom.Unite.Presentation.Facades.WPF.Interfaces;
using Ascom.Unite.Presentation.ViewModels;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System.Windows.Controls;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// System Setup shell View Model.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SystemSetupShellViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware
    {
        #region Private Fields
        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// The region manager.
        /// </summary>
        private readonly IRegionManager regionManager;


        /// <summary>
        /// The busy waiter.
        /// </summary>
        private BusyWaiter busyWaiter = new BusyWaiter();
        #endregion Private Fields


        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSetupShellViewModel" /> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="regionManager">The region manager.</param>
        [ImportingConstructor]
        public SystemSetupShellViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
            // The panel receives this shell instance, so the panel and the shell share one
            // aggregator and one region manager.
            this.NavigationPanel = new NavigationPanelViewModel(this, eventAggregator, regionManager);
        }
        #endregion Public Constructors

        #region Public Properties
        /// <summary>
        /// Gets the navigation panel view model.
        /// </summary>
        /// <value>
        /// The navigation panel view model.
        /// </value>
        public NavigationPanelViewModel NavigationPanel { get; private set; }

        /// <summary>
        /// Gets the busy waiter.
        /// </summary>
        /// <value>The busy waiter.</value>
        public BusyWaiter BusyWaiter => busyWaiter;


        #endregion

        #region Implementation of INavigationAware

        /// <inheritdoc/>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Views whose DataContext is the shell are skipped. A view that is not a
            // FrameworkElement has a null DataContext, which passes the filter and can be picked,
            // but it then casts to null below and nothing is forwarded.
            var activeView = this.regionManager.Regions["SystemSetupContentRegion"].ActiveViews.FirstOrDefault(v => (v as FrameworkElement)?.DataContext is not SystemSetupShellViewModel);
            var frameworkElement = activeView as FrameworkElement;
            var navigationAware= frameworkElement?.DataContext as INavigationAware;
            // When the region has no matching view, or the view's DataContext does not implement
            // INavigationAware, the call is dropped silently.
            navigationAware?.OnNavigatedTo(navigationContext);
        }

        /// <inheritdoc/>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true for every request tells Prism to reuse the existing shell view
            // instead of creating a new one.
            return true;
        }

        /// <inheritdoc/>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // This is published before the content view is told, so subscribers see the event
            // first.
            this.eventAggregator.GetEvent<SystemSetupNavigationEvent>().Publish("SystemConfiguration_NavigatedFrom");

            var activeView = this.regionManager.Regions["SystemSetupContentRegion"].ActiveViews.FirstOrDefault(v => (v as FrameworkElement)?.DataContext is not SystemSetupShellViewModel);
            var frameworkElement = activeView as FrameworkElement;
            var navigationAware = frameworkElement?.DataContext as INavigationAware;
            navigationAware?.OnNavigatedFrom(navigationContext);
        }
        #endregion Implementation of INavigationAware

        #region IConfirmNavigationRequest

        /// <inheritdoc/>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // It stays false when the content region is not registered, so navigation then goes
            // ahead at once.
            var isIntegrationView = false;
            if (this.regionManager.Regions.ContainsRegionWithName("SystemSetupContentRegion"))
            {
                // A view counts as Integrations only if its type carries a ViewExportAttribute
                // whose ContractName equals "Integrations" exactly.
                isIntegrationView = this.regionManager.Regions["SystemSetupContentRegion"].ActiveViews
                    .Any(view => Attribute.GetCustomAttributes(view.GetType()).Any(attribute => attribute is ViewExportAttribute viewExportAttribute && viewExportAttribute.ContractName == "Integrations"));
            }

            if (isIntegrationView)
            {
                // Navigation stays pending until a subscriber invokes the callback: true lets it
                // continue and false cancels it.
                this.eventAggregator.GetEvent<NavigationContinuationEvent>().Publish(continuationCallback);
            }
            else
            {
                // Any other content view lets navigation continue straight away.
                continuationCallback(true);
            }
        }
        #endregion IConfirmNavigationRequest
    }
}
