namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Models
{
    public enum WorkshiftActivationState
    {
        NotActive = 0,
        Active = 1,
        ActiveChanged = 2,
        PartiallyActivated = 3,
        PartiallyActivatedAndChanged = 4,

        // The names the assignment screen and its activation control use for the same states.
        Inactive = NotActive,
        IsActive = Active,
        IsActiveChanged = ActiveChanged,
        /// <summary>
        /// ChangedTeam equals IsActiveChanged (2) and OngoingCheckIn equals 3, so these names
        /// cannot be told apart by value.
        /// </summary>
        ChangedTeam = ActiveChanged,
        IsActivatePartial = PartiallyActivated,
        OngoingCheckIn = PartiallyActivated,
        IsActivePartialChanged = PartiallyActivatedAndChanged,
        ChangedResponsibilities = PartiallyActivatedAndChanged
    }
}
