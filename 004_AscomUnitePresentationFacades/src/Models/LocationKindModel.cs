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
        /// The site above the buildings, and a unit, at the numbers the contract gives them.
        /// </summary>
        Site = -1,
        Unit = 12,

        /// <summary>
        /// Kinds some screens test for that this version has no location of: no location carries
        /// them and they are never sent.
        /// </summary>
        CareProvider = 18,
        CheckPoint = 19,
        Department = 20,
        Stream = 21,
        DepartmentGroup = 22,
        TrackingArea = 23,
        HospitalGroup = 24,
        Unknown = 25
    }
}
