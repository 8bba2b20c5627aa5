namespace Ascom.Unite.Presentation;

using System;

using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

/// <summary>
/// Base abstract navigation view model
/// </summary>
/// <seealso cref="Prism.Mvvm.BindableBase" />
public abstract class NavigationViewModel : BindableBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NavigationViewModel" /> class.
	/// </summary>
	/// <param name="eventAggregator">The event aggregator.</param>
	/// <param name="regionManager">The region manager.</param>
	protected NavigationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
	{
		// Both services are stored once at construction and cannot be replaced later, because the
		// setters are private.
		EventAggregator = eventAggregator;
		RegionManager = regionManager;
	}

	/// <summary>
	/// Gets the region manager.
	/// </summary>
	/// <value>The region manager.</value>
	protected IRegionManager RegionManager { get; private set; }

	/// <summary>
	/// Gets the event aggregator.
	/// </summary>
	/// <value>The event aggregator.</value>
	protected IEventAggregator EventAggregator { get; private set; }

	/// <summary>
	/// Navigates the to the specified uri within a region.
	/// </summary>
	/// <param name="regionName">The target region name to navigate within.</param>
	/// <param name="displayUri">The uri to, view to display within specified region.</param>
	/// <param name="action">The navigation action callback.</param>
	protected virtual void Navigate(string regionName, Uri displayUri, Action<NavigationResult> action)
	{
		// A null callback picks the overload without a callback, so callers never have to pass a
		// no-op action.
		if (action != null)
		{
			// Prism reports the outcome of the request through this callback.
			this.RegionManager.RequestNavigate(regionName, displayUri, action);
		}
		else
		{
            // Navigation is still requested here, but the caller gets no result.
            this.RegionManager.RequestNavigate(regionName, displayUri);
		}
	}

	/// <summary>
	/// Navigates the to the specified uri within a region.
	/// </summary>
	/// <param name="regionName">The target region name to navigate within.</param>
	/// <param name="displayUri">The uri to, view to display within specified region.</param>
	protected virtual void Navigate(string regionName, Uri displayUri)
		=> this.Navigate(regionName, displayUri, null);
}
