/*
 * Command identifying one application setting to delete, optionally narrowed by messaging group id
 * or integration id. Validate rebuilds Errors and succeeds when the identifier is not Guid.Empty
 * and SettingKey is non-empty.
 */
using Ascom.Unite.UtilityLibrary;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
	[DataContract]
	public class ApplicationSettingDeleteCommand : Command
	{
		[DataMember]
		public Guid ApplicationIdentifier { get; set; }

		[DataMember]
		public string CategoryKey { get; set; }

		[DataMember]
		public string SettingKey { get; set; }

		[DataMember]
		public int? MessagingGroupId { get; set; }

		[DataMember]
		public int? IntegrationId { get; set; }

		public override bool Validate()
		{
			if (Errors == null)
				Errors = new System.Collections.Generic.Dictionary<string, string>();
			Errors.Clear();
			if (ApplicationIdentifier == Guid.Empty)
				Errors.Add("ApplicationIdentifier", "Value must be specified");
			// A null CategoryKey is not an error here. Validate rewrites it to an empty string, so
			// calling Validate changes the command itself.
			if (CategoryKey == null)
				CategoryKey = string.Empty;
			if (string.IsNullOrEmpty(SettingKey))
				Errors.Add("SettingKey", "Value must be specified");
			return !Errors.Any();
		}
	}
}
