using Ascom.Unite.EventView.Presentation.Models;
using Ascom.Unite.EventView.Services.DataContracts;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Riok.Mapperly.Abstractions;

namespace Ascom.Unite.EventView.Presentation.Facades.Converters
{
	/// <summary>
	/// Contains methods for converting between <see cref="ClientDataContract"/> object and <see cref="EventViewClientActivateModel"/>.
	/// </summary>
	[Mapper(UseReferenceHandling = true)]
	public static partial class EventViewClientActivateConverter
	{
		/// <summary>
		/// Converts a <see cref="ClientDataContract"/> object to a <see cref="EventViewClientActivateModel"/> object.
		/// </summary>
		/// <param name="dataContract">A <see cref="ClientDataContract"/> object to convert to a <see cref="EventViewClientActivateModel"/>.</param>
		/// <returns>A converted value.</returns>
		public static partial EventViewClientActivateModel? Convert(this ClientDataContract? dataContract);

		/// <summary>
		/// Populates a <see cref="ClientDataContract"/> object to a <see cref="EventViewClientActivateModel"/> object.
		/// </summary>
		/// <param name="model">A <see cref="EventViewClientActivateModel"/> to populate to the <see cref="ClientDataContract"/> object.</param>
		/// <returns>A <see cref="ClientDataContract"/> object reference.</returns>
		public static partial ClientDataContract? Populate(this EventViewClientActivateModel? model);
	}
}
