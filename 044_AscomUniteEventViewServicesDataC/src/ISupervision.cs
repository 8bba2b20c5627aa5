namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Health monitoring contract: registered threads must call ReportRunningThread within their
    /// interval or be treated as stalled.
    /// </summary>
    public interface ISupervision
    {
        /// <summary>
        /// Gets or sets the current service status.
        /// </summary>
        ServiceStatus Status { get; set; }

        /// <summary>
        /// Called by the message exchange subscriptions if there has been errors in communication.
        /// </summary>
        void ReportPubSubNotificationStatus(string errorMessage);

        /// <summary>
        /// Removes an entry from the supervision table. The supervision table is used to verify that threads are still running and updating the table at certain intervals.
        /// </summary>
        void DeregisterThread(string name);

        /// <summary>
        /// Called by the message exchange subscriptions if there has been a startup error when trying to start the subscriptions.
        /// </summary>
        void ReportStartupError(string errorMessage);

        /// <summary>
        /// Adds an entry in the supervision table that will verify that a thread is still running and updating the supervision table at certain intervals.
        /// </summary>
        /// <param name="maxIntervalMs">Maximum interval in milliseconds allowed between updates for the thread. Used to determine if the thread is still updating the 
        ///                             supervision table or if it should be restarted.</param>
        void RegisterThread(string name, int maxIntervalMs);

        /// <summary>
        /// Called to update the last updated time for an Asap RPC message exchange consumer.
        /// </summary>
        /// <param name="consumers">Number of processed messages.</param>
        /// <param name="maxConsumers">Number of maximum consumers</param>
        /// <param name="errorThreshold">Number of consumers that is needed to be reached before the service is marked as not working.</param>
        void ReportAsapRpcConsumerStatus(int consumers, int maxConsumers, int errorThreshold);

        /// <summary>
        /// Called to update the last updated time for a thread.
        /// </summary>
        void ReportRunningThread(string name);

        /// <summary>
        /// Starts health monitoring.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops health monitoring.
        /// </summary>
        void Stop();
    }
}
