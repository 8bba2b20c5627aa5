/*
 * Names the per-client display and behaviour switches of the event view, such as sounds, filters
 * and staff list options.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum EventViewClientSettingPropertyTypeEnumModel
    {
        /// <summary>
        /// No values are written, so members are numbered by position from 0.
        /// </summary>
        DisplayUserProfileImage,

        DisplayActiveEventTimer,

        DisplayEsclationChain,

        DisplayAssignedNurse,

        DisplayAcknowledgedNurse,

        DisplayStaffList,

        PlayEventSound,

        Fullscreen,

        ShowLocationFilter,

        ShowPriorityFilter,

        ShowEventTypeFilter,

        RepeatEventSounds,

        ShowPresenceInGreenInBedView,

        DisableRecipientList,

        DisableMessageButton,

        ShowSystemStatusWarnings,

        OrderStaffByLastName,
    }
}
