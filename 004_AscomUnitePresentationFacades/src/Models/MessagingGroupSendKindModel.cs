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
        /// Kinds some screens test for that this version has no group of: no group carries them
        /// and they are never sent.
        /// </summary>
        Audio = 12,
        BroadcastArea = 14,
        ExternalTeamChat = 17,
        FacilityChat = 18,
        InternalTeamChat = 19,
        OpenSound = 21,
        Paging = 22
    }
}
