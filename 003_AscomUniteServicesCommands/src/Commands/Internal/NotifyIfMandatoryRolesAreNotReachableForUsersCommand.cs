/*
 * Carries a list of user ids; Validate rebuilds Errors and fails only when the list is null or
 * empty, without checking the ids themselves.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.Internal
{
	[DataContract]
	public class NotifyIfMandatoryRolesAreNotReachableForUsersCommand: Command
	{
		[DataMember]
		public IEnumerable<int> UserIds { get; set; }


		/// <inheritdoc />
		public override bool Validate()
		{
			this.Errors = new Dictionary<string, string>();

			// Short-circuit order keeps Any from running on null.
			if (this.UserIds == null || this.UserIds.Any() == false)
			{
				this.Errors.Add(nameof(this.UserIds), $"{nameof(this.UserIds)} cannot be empty");
			}

			return !this.Errors.Any();
		}
	}
}
