namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Models
{
    public enum WorkshiftActivationState
    {
        NotActive = 0,
        Active = 1,
        ActiveChanged = 2,
        PartiallyActivated = 3,
        PartiallyActivatedAndChanged = 4
    }
}
