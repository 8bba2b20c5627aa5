/*
 * Command naming an application setting category to delete. Validate fills Errors and returns true
 * only when both fields are set.
 */
using Ascom.Unite.UtilityLibrary;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Linq;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
	[DataContract]
	public class ApplicationSettingCategoryDeleteCommand : Command
	{
		[DataMember]
		[Required]
		public Guid ApplicationIdentifier { get; set; }

		[DataMember]
		[Required]
		public string CategoryKey { get; set; }

		/// <summary>
		/// Errors is created if null and cleared first, so a repeated call reports only the current
		/// problems, with at most one entry per field.
		/// </summary>
		public override bool Validate()
		{
			if (Errors == null)
				Errors = new System.Collections.Generic.Dictionary<string, string>();
			Errors.Clear();
			// Required cannot reject an empty Guid, because the value type is never null, so
			// Guid.Empty is tested here explicitly.
			if (ApplicationIdentifier == Guid.Empty)
				Errors.Add("ApplicationIdentifier", "Value must be specified");
			if (string.IsNullOrEmpty(CategoryKey))
				Errors.Add("CategoryKey", "Value must be specified");
			return !Errors.Any();
		}
	}
}
