namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Values are explicit, and None is placed last at 3 so that Ok, Pending and Error keep 0 to 2.
    /// </summary>
    public enum MessagingGroupMulticastStatusType
    {
        Ok = 0,
        Pending = 1,
        Error = 2,
        None = 3,
        NoneUpstream = 4,
        /// <summary>
        /// Names callers use; they have no data-contract counterpart.
        /// </summary>
        NoMember = 5,
        NoState = 6
    }
}
