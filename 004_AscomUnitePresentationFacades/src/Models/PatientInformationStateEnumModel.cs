namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Created is the first member and the default for an unset state.
    /// </summary>
    public enum PatientInformationStateEnumModel
    {
        Created,
        Admitted,
        Discharged,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        Active,
        Normal
    }
}
