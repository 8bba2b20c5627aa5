/*
 * Describes an availability profile by name, status, time-outs, reason texts and call, chat and
 * delegation settings. Validate rebuilds Errors and checks only three things: a non-empty name, a
 * status equal to one of the Busy or DND constants, and AllowChatEnum between 0 and 2. Time-outs,
 * the default time-out, reason texts and the priority threshold pass unchecked.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands.Internal
{
    [DataContract]
    public class UserAvailabilityProfileAddOrUpdateCommand : Command
    {
		public UserAvailabilityProfileAddOrUpdateCommand() : base()
		{

		}

        [DataMember]
        public string? Name { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public IEnumerable<int>? TimeOuts { get; set; }

        [DataMember]
        public int DefaultTimeOut { get; set; }

        [DataMember]
        public IEnumerable<string>? ReasonTexts { get; set; }

        [DataMember]
        public int AlertPriorityThreshold { get; set; }

        [DataMember]
        public bool AllowVoiceCall { get; set; }

        [DataMember, Obsolete]
		public bool AllowChat { get; set; }

		[DataMember]
		public int AllowChatEnum { get; set; }
		[DataMember]
		public bool EnableDelegation { get; set; }

        [DataMember]
        public bool IsDisabled { get; set; }

        /// <inheritdoc />
        public override bool Validate()
        {
            this.Errors = new Dictionary<string, string>();

            // IsNullOrEmpty, so a name of only spaces passes here.
            if (string.IsNullOrEmpty(this.Name))
            {
                this.Errors.Add(nameof(this.Name), $"{nameof(this.Name)} must be specified");
            }

            // Any status other than the two UserAvailabilityInfo constants adds an error, whatever
            // its value.
            if (this.Status != UserAvailabilityInfo.BUSY && this.Status != UserAvailabilityInfo.DND)
            {
                this.Errors.Add(nameof(this.Status), $"{nameof(this.Status)} must be 1 (Busy) or 3 (DND)");
            }

			// Checks the integer AllowChatEnum, not the obsolete AllowChat flag, which Validate
			// never reads; -1 or 3 fails, 0, 1 and 2 pass.
			if (this.AllowChatEnum < 0 || this.AllowChatEnum > 2)
			{
				this.Errors.Add(nameof(this.AllowChatEnum), $"{nameof(this.AllowChatEnum)} must be 0 (All), 1 (Urgent messages), or 2 (No).");
			}

			return !this.Errors.Any();
        }
	}
	/// <summary>
	/// Adds an IsEnabled flag that has no DataMember attribute, on a class not marked DataContract;
	/// it inherits Validate unchanged.
	/// </summary>
	public class UserAvailabilityProfileAddOrUpdateCommandExtended: UserAvailabilityProfileAddOrUpdateCommand
	{
		public bool IsEnabled { get; set; }
	}
}
