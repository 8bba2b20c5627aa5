namespace Ascom.Unite.Presentation
{
	using System.ComponentModel.Composition;

	using Ascom.Unite.Presentation.Events;
	using Ascom.Unite.Presentation.Facades.Models;

	using Prism.Events;

	/// <summary>
	/// Class LastActiveDirectorySelectedEvent.
	/// Implements the <see cref="Ascom.Unite.Presentation.Events.LastEvent{ActiveDirectorySelectedEvent, ActiveDirectoryModel}" />
	/// </summary>
	/// <seealso cref="Ascom.Unite.Presentation.Events.LastEvent{ActiveDirectorySelectedEvent, ActiveDirectoryModel}" />
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class LastActiveDirectorySelectedEvent : LastEvent<ActiveDirectorySelectedEvent, ActiveDirectoryModel>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LastActiveDirectorySelectedEvent"/> class.
		/// </summary>
		/// <param name="eventAggregator">The event aggregator.</param>
		[ImportingConstructor]
		public LastActiveDirectorySelectedEvent(IEventAggregator eventAggregator)
			: base(eventAggregator)
		{
		}
	}
}
