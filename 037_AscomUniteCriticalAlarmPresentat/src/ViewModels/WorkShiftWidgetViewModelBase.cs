/*
 * Base for work-shift widgets whose command opens a widget's screen in three chained region
 * navigations: the widget's DisplayUri into "ContentRegion", the subclass's content URI into its
 * content region, then the shared ShiftSelector into its work-shift region. After that it
 * publishes SystemSetupNavigationEvent and calls the subclass hook AfterNavigateCallback.
 */
using System;
using System.Windows.Input;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Prism.Interactivity.InteractionRequest;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
	public abstract class WorkShiftWidgetViewModelBase : ApplicationWidgetViewModel
	{
		/// <summary>
		/// Same instance as the one handed to the base constructor; used only to detach
		/// ShiftSelector.
		/// </summary>
		private readonly IRegionManager regionManager;

		protected abstract string WorkShiftRegionName { get; }
		protected abstract string WorkShiftContentRegionName { get; }

		protected abstract Uri WorkShiftContentDisplayUri { get; }

		protected WorkShiftWidgetViewModelBase(IEventAggregator eventAggregator, IRegionManager regionManager) : base(eventAggregator, regionManager)
		{
			this.regionManager = regionManager;

			NavigateCallbackCommand = new DelegateCommand(() =>
				RegionManager.RequestNavigate("ContentRegion", DisplayUri,
					result =>
						RegionManager.RequestNavigate(WorkShiftContentRegionName,
							WorkShiftContentDisplayUri,
							innerResult => {
								// Detaches the shared ShiftSelector from whichever region holds
								// it, so it can be placed again.
								RemoveSharedViewFromRegion(typeof(ShiftSelector));

								RegionManager.RequestNavigate(WorkShiftRegionName, new Uri("ShiftSelector", UriKind.Relative),
																								  navigationResult => {
																									  eventAggregator.GetEvent<Ascom.Unite.Presentation.Common.CompositeEvents.SystemSetupNavigationEvent>().Publish(WorkShiftContentDisplayUri.OriginalString);
																									  // Runs last, after the event is published, whatever
																									  // the navigation result.
																									  AfterNavigateCallback();
																								  });
							}))
			);
		}

		protected abstract void AfterNavigateCallback();

		public ICommand NavigateCallbackCommand { get; private set; }

		/// <summary>
		/// Removes only the first view of the exact type, from the first region that holds one.
		/// </summary>
		private void RemoveSharedViewFromRegion(Type type)
		{
			var targetRegion = regionManager.Regions.FirstOrDefault(item => item.Views.Any(view => view.GetType() == type));
			if (targetRegion == null)
			{
				return;
			}

			var view          = targetRegion.Views.FirstOrDefault(item => item.GetType() == type);
			if (view != null)
			{
				targetRegion.Remove(view);
			}
		}
	}
}
