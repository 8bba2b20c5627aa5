namespace Ascom.Unite.Services
{
    /// <summary>
    /// Factory for message queue clients.
    /// </summary>
    public interface IPublishClientFactory
    {
        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>
        /// The message queue client.
        /// </returns>
        IPublishClient Create();
    }
}
