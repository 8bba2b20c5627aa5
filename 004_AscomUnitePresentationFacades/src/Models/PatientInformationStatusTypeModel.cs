namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// UnOccupied is the first member and the default for an unset status.
    /// </summary>
    public enum PatientInformationStatusTypeModel
    {
        UnOccupied,
        Occupied,
        NoAccess,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        Active,
        Hidden,
        NormalPatientInformation,
        OK,
        Registered
    }
}
