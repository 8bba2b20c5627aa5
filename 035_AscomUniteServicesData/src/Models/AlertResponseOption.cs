namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Response options available on an alert. These shall always be specified when an alert is issued since we cannot know if the receiver is present and able to respond to an alert.
    /// </summary>
    public enum AlertResponseOption
    {
        /// <summary>
        /// Accept and AcceptReject take implicit values 1 and 2, so inserting a member shifts them.
        /// </summary>
        None = 0,
        Accept,
        AcceptReject
    }
}
