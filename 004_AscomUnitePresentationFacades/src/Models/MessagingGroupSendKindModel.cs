namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Broadcast is the first member and the default for an unset field of this type.
    /// </summary>
    public enum MessagingGroupSendKindModel
    {
        Broadcast,
        Multicast,
        Sequential,
        Settings,
        PredefinedAccess,
        CustomAccess,
        License,
        AssignmentTeam,
        ResponseTeam,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        Access,
        Alarm,
        Assignment,
        Audio,
        Backup,
        BroadcastArea,
        Call,
        Dynamic,
        ExternalTeamChat,
        FacilityChat,
        InternalTeamChat,
        OpenIdAccessConfig,
        OpenSound,
        Paging,
        PredefinedLicense,
        Team,
        Unknown
    }
}
