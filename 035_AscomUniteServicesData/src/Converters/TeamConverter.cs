using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
	/// <summary>
	/// Class TeamConverter.
	/// </summary>
	internal static class TeamConverter
	{
		/// <summary>
		/// Convert a team to a data contract.
		/// </summary>
		/// <param name="item">The team.</param>
		/// <returns>The data contract.</returns>
		public static TeamDataContract Convert(this Team item) => new TeamDataContract
		{
			Id = item.Id,
			Timestamp = item.Timestamp,
			Name = item.Name,
			Kind = (TeamKindDataContract)item.Kind,
			UseRoles = item.UseRoles,
			AssignmentArea = item.AssignmentArea?.Convert()
		};

		/// <summary>
		/// Popoulate a team based on a data contract.
		/// </summary>
		/// <param name="target">The team.</param>
		/// <param name="source">The data contract.</param>
		public static void Populate(this Team target, TeamDataContract source)
		{
			// Id, timestamp, assignment area and uploaded icon are not written here and keep their
			// stored values.
			target.Name = source.Name;
			// Kind is cast to int, so the contract and model kind values must match numerically.
			target.Kind = (int)source.Kind;
			target.UseRoles = source.UseRoles;
		}

		/// <summary>
		/// Same as Convert, plus the raw image of the uploaded icon; when no icon is loaded or set,
		/// UploadedIcon is null.
		/// </summary>
		public static TeamWithOptionalIconDataContract ConvertWithOptionalIcon(this Team item) =>
			new TeamWithOptionalIconDataContract
			{
				Id = item.Id,
				Timestamp = item.Timestamp,
				Name = item.Name,
				Kind = (TeamKindDataContract)item.Kind,
				UseRoles = item.UseRoles,
				AssignmentArea = item.AssignmentArea?.Convert(),
				UploadedIcon = item.UploadedIcon?.Image
			};
	}
}
