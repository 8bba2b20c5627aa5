/*
 * Sets a user's availability. The base command carries the user id, the status value and source
 * details, and its Validate accepts anything. The Ex subclass adds profile, expiry, delegate and
 * reason fields whose presence its Validate ties to the status, and the by-UusId subclass names
 * the user through UusId with Id fixed at 0. A separate result type holds an availability value,
 * its time and its details.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SetUserAvailabilityCommand: Command
    {

        /// <summary>
        /// Leaves every field at its default, so AvailabilityInfo and Id start at 0.
        /// </summary>
        public SetUserAvailabilityCommand() { }

        public SetUserAvailabilityCommand(int id, int availabilityInfo)
        {
            this.Id = id;
            this.AvailabilityInfo = availabilityInfo;
        }

        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Use one of <see cref="Ascom.Unite.Services.DataContracts.UserAvailabilityInfo"/>
        /// </summary>
        [DataMember]
        public int AvailabilityInfo { get; set; }
        /// <summary>
        /// Alternative user key; SetUserAvailabilityByUusIdCommand sets it while leaving Id at 0.
        /// </summary>
        [DataMember]
        public int UusId { get; set; }
        [DataMember]
        public string? Service { get; set; }
        [DataMember]
        public string? NumberAddress { get; set; }
        [DataMember]
        public string? Ip { get; set; }
        [DataMember]
        public ModuleTypeDataContract ModuleKind { get; set; }


        /// <summary>
        /// Belongs to Ex command
        /// </summary>
        [DataMember]
        public bool? AutomaticExpiration { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;

    }
    [DataContract]
    public class SetUserAvailabilityExCommand: SetUserAvailabilityCommand
    {

        public SetUserAvailabilityExCommand() { }

        /// <summary>
        /// Sets the same two fields as the base two-argument constructor, but directly rather than
        /// by calling it.
        /// </summary>
        public SetUserAvailabilityExCommand(int id, int availabilityInfo)
        {
            this.Id = id;
            this.AvailabilityInfo = availabilityInfo;
        }

        [DataMember]
        public int? ProfileId { get; set; }

        [DataMember]
        public System.DateTimeOffset? ExpireTime { get; set; }

        [DataMember]
        public int? DelegateUserId { get; set; }

        [DataMember]
        public string? ReasonText { get; set; }

        /// <inheritdoc />
        public override bool Validate()
        {
            // Does not call base.Validate; it starts a fresh Errors dictionary, so every rule for
            // this command sits in this method.
            this.Errors = new Dictionary<string, string>();

            // Busy and DND both allow the extra fields, and only DND also requires ProfileId: DND
            // without a profile gives one error, Busy without one passes.
            if (this.AvailabilityInfo.OneOf(UserAvailabilityInfo.BUSY, UserAvailabilityInfo.DND))
            {
                if (this.AvailabilityInfo == UserAvailabilityInfo.DND)
                {
                    if (!this.ProfileId.HasValue)
                    {
                        this.Errors.Add(nameof(this.ProfileId), $"{nameof(this.ProfileId)} must be specified with DND");
                    }
                }
            }
            else
            {
                // For any other status each extra field that is set adds its own error, so a
                // status of 0 with ProfileId and ReasonText yields two entries.
                if (this.ProfileId.HasValue)
                {
                    this.Errors.Add(nameof(this.ProfileId), $"{nameof(this.ProfileId)} must not be specified unless Busy or DND");
                }
                if (this.ExpireTime.HasValue)
                {
                    this.Errors.Add(nameof(this.ExpireTime), $"{nameof(this.ExpireTime)} must not be specified unless Busy or DND");
                }
                if (this.DelegateUserId.HasValue)
                {
                    this.Errors.Add(nameof(this.DelegateUserId), $"{nameof(this.DelegateUserId)} must not be specified unless Busy or DND");
                }
                // Compared with null, so an empty string still counts as specified.
                if (this.ReasonText != null)
                {
                    this.Errors.Add(nameof(this.ReasonText), $"{nameof(this.ReasonText)} must not be specified unless Busy or DND");
                }
            }

            return !this.Errors.Any();
        }
    }
    /// <summary>
    /// Result type with an availability value, its time and its details; its only constructor
    /// passes false to the CommandResult base.
    /// </summary>
    [DataContract]
    public class SetUserAvailabilityExCommandResult: CommandResult
    {
        [DataMember]
        public int AvailabilityInfo { get; set; }
        [DataMember]
        public System.DateTimeOffset? AvailabilityInfoTime { get; set; }
        [DataMember]
        public DataContracts.UserContract.AvailabilityInfoDetails AvailabilityInfoDetails { get; set; }

        public SetUserAvailabilityExCommandResult() : base(false) { }

    }


    /// <summary>
    /// Set availability based on a UusId, intended for use by exchange 
    /// </summary>
    [DataContract]
    public class SetUserAvailabilityByUusIdCommand: SetUserAvailabilityCommand
    {

        /// <summary>
        /// Passes 0 as Id to the base constructor and then sets UusId, so the user is named only by
        /// UusId.
        /// </summary>
        public SetUserAvailabilityByUusIdCommand(int uusId, int availabilityInfo) : base(0, availabilityInfo)
        {
            this.UusId = uusId;
        }
    }
}
