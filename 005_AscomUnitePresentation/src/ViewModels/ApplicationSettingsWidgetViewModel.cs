namespace Ascom.Unite.Presentation.ViewModels;

using System;

using Prism.Events;
using Prism.Regions;

/// <summary>
/// The application settings widget view model. This is an abstract class.
/// </summary>
/// <seealso cref="NavigationViewModel" />
public abstract class ApplicationSettingsWidgetViewModel : NavigationViewModel
{
	/// <summary>
	/// Navigates to the view of the widget.
	/// </summary>
	/// <param name="callback">The navigation callback.</param>
	public abstract void Navigate(Action<NavigationResult> callback);

	/// <summary>
	/// Initializes a new instance of the <see cref="ApplicationSettingsWidgetViewModel" /> class.
	/// </summary>
	/// <param name="eventAggregator">The event aggregator.</param>
	/// <param name="regionManager">The region manager.</param>
	protected ApplicationSettingsWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
		: base(eventAggregator, regionManager)
	{
	}
}
