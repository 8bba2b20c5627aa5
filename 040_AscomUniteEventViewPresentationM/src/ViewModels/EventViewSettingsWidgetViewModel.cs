/*
 * Provides the event view entry among the application settings widgets as a single shared MEF
 * export. Navigation is handled by the base class.
 */
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.ViewModels;
using Prism.Events;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;

namespace Ascom.Unite.EventView.Presentation.Module.ViewModels
{
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class EventViewSettingsWidgetViewModel : ApplicationSettingsWidgetViewModel
	{
		[ImportingConstructor]
		public EventViewSettingsWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
			: base(eventAggregator, regionManager)
		{
		}

		/// <summary>
		/// This loads the relative "EventViewSettings" view into "SystemSetupContentRegion" and
		/// passes the caller's callback through.
		/// </summary>
		public override void Navigate(Action<NavigationResult>? callback) => this.Navigate(
																				"SystemSetupContentRegion",
																				new Uri("EventViewSettings", UriKind.Relative),
																				callback
																			);
	}
}
