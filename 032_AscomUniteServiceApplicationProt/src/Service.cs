namespace Ascom.Unite.ServiceApplicationProtocol
{
    #region SPS Types

    /// <summary>
    /// Event priority.
    /// </summary>
    public enum EventPriority
    {
        /// <summary>
        /// None is both the default and the undefined member, so a missing or unrecognised priority
        /// reads as None, not as a real level.
        /// </summary>
        [AsapEnumMember(IsDefault = true, IsUndefined = true)]
        None = 0,

        /// <summary>
        /// Values run from Alarm at 1 to Info at 5; zero is reserved for None.
        /// </summary>
        Alarm = 1,
        High = 2,
        Medium = 3,
        Low = 4,
        Info = 5
    }

    /// <summary>
    /// Alert state.
    /// </summary>
    public enum AlertState
    {
        /// <summary>
        /// NotSet is -1 so that zero remains New, a real state; it is also the default and
        /// undefined member.
        /// </summary>
        [AsapEnumMember(IsDefault = true, IsUndefined = true)]
        NotSet = -1,
        New = 0,
        Accepted = 1,
        Rejected = 2,
        Completed = 3
    }

    /// <summary>
    /// Alert 'New' state reason.
    /// </summary>
    public enum AlertStateReasonNew
    {
        NotSet = 0,

        /// <summary>
        /// Alert has not been send before.
        /// </summary>
        FirstTime = 1,

        /// <summary>
        /// Alert has been sent before, but it's considered new anyway.
        /// </summary>
        Repeated = 2
    }

    /// <summary>
    /// Alert 'Accepted' state reason.
    /// </summary>
    public enum AlertStateReasonAccepted
    {
        NotSet = 0
    }

    /// <summary>
    /// Alert 'Rejected' state reason.
    /// </summary>
    public enum AlertStateReasonRejected
    {
        NotSet = 0,

        /// <summary>
        /// The Peer has already been accepted by another client (on same notification level).
        /// </summary>
        AcceptedOnSameLevel = 1,

        /// <summary>
        /// The Peer has been rejected by the user.
        /// </summary>
        UserRejected = 2,

        /// <summary>
        /// The Peer has timed out.
        /// </summary>
        Timeout = 3
    }

    #endregion
}
