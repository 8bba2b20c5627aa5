namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence
{
	using System.Globalization;

	using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
	using Ascom.Unite.Presentation.Facades.Models;
	using Ascom.Unite.Services.DataContracts;

	/// <summary>
	/// Implements extensions for converting models to mapping models.
	/// </summary>
	public static class EventMappingConverter
	{
		/// <summary>
		/// Converts from <see cref="EventModel"/> to <see cref="TelligenceDeptMappingModel"/>.
		/// </summary>
		/// <param name="model">instance of <see cref="EventModel"/></param>
		/// <returns>instance of <see cref="TelligenceDeptMappingModel"/></returns>
		public static TelligenceDeptMappingModel ConvertToMapModel(this EventModel model)
		{
			// Local event side of a mapping row. The id string uses the invariant culture, so it
			// holds the same digits under any UI culture.
			return new TelligenceDeptMappingModel
				{
					Id = model.Id,
					AscomId = model.Id.ToString(CultureInfo.InvariantCulture),
					AscomName = model.Name,
					Group = model.Name,
					GroupId = 1,
					AllowMapping = model.AllowMapping,
					ShowInMapping = model.ShowInMapping
				};
		}

		/// <summary>
		/// Converts from <see cref="SourceEventDataContract"/> to <see cref="TelligenceDeptMappingModel"/>.
		/// </summary>
		/// <param name="model">instance of <see cref="SourceEventDataContract"/></param>
		/// <returns>instance of <see cref="TelligenceDeptMappingModel"/></returns>
		public static TelligenceDeptMappingModel Convert(this SourceEventDataContract model)
		{
			// Remote nurse-call side: only the Remote fields and the clue are filled; the Ascom
			// fields stay at their defaults.
			return new TelligenceDeptMappingModel
					{
						Id = model.Id,
						RemoteId = model.Id.ToString(CultureInfo.InvariantCulture),
						RemoteName = model.Description,
						VisualMappingClue = model.GenerateVisualMappingClue()
					};
		}

		/// <summary>
		/// Generates string for key
		/// </summary>
		/// <param name="model">instance of <see cref="SourceEventDataContract"/></param>
		/// <returns>key as string</returns>
		public static string GenerateVisualMappingClue(this SourceEventDataContract model)
		{
			// Example: description "Fall" on module "Bed" gives "Fall (Bed)". Module must not be
			// null.
			return model.Description + " (" + model.Module.Name + ")";
		}
	}
}
