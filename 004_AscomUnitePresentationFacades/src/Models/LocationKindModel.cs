namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Building is the first member, so an unset field of this type reads as Building rather than a
    /// neutral value.
    /// </summary>
    public enum LocationKindModel
    {
        Building,
        Floor,
        Corridor,
        Room,
        Toilet,
        Bed,
        DutyArea,
        Custom,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        Area,
        CalledLocation,
        CareProvider,
        CheckPoint,
        Department,
        DepartmentGroup,
        DoorLocation,
        Hospital,
        HospitalGroup,
        Organization,
        PillowSpeakerLocation,
        Root,
        Site,
        Stream,
        ToiletLocation,
        TrackingArea,
        Unit,
        Unknown
    }
}
