namespace Ascom.Unite.Presentation.ViewModels
{
	using System;
	using System.Windows.Input;

	using Prism.Commands;
	using Prism.Events;
	using Prism.Regions;

	/// <summary>
	/// Abstract class ApplicationWidgetViewModel
	/// Implements the <see cref="NavigationViewModel" />
	/// </summary>
	/// <seealso cref="NavigationViewModel" />
	public abstract class ApplicationWidgetViewModel : NavigationViewModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ApplicationWidgetViewModel" /> class.
		/// </summary>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="regionManager">The region manager.</param>
		protected ApplicationWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
			: base(eventAggregator, regionManager)
		{
			// The command is created in the base class, so every widget navigates the same way and
			// only DisplayUri differs.
			this.NavigateCommand = new DelegateCommand(() =>
			{
				// The target region is fixed as "ContentRegion"; DisplayUri is read when the
				// command runs, not at construction.
				this.Navigate("ContentRegion", this.DisplayUri);
			});
		}

		/// <summary>
		/// Gets the navigate command.
		/// </summary>
		/// <value>The navigate command.</value>
		public ICommand NavigateCommand { get; private set; }

		/// <summary>
		/// Gets the URI of the display.
		/// </summary>
		/// <value>The URI of the display.</value>
		protected abstract Uri DisplayUri { get; }
	}
}
