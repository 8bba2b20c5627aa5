namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Possible status code used to report status changes.
    /// </summary>
    public enum StatusCode
    {
        /// <summary>
        /// The service is not working properly.
        /// </summary>
        Red,

        /// <summary>
        /// The service status is yellow. If a service does not use the yellow status code it must change such that it either reports a red status code or a green status code.
        /// </summary>
        Yellow,

        /// <summary>
        /// Service is working properly.
        /// </summary>
        Green,

        /// <summary>
        /// Blue status-code. This code has been deprecated and has taken on the same semantics as standby.
        /// </summary>
        [System.Obsolete]
        Blue,

        /// <summary>
        /// <para>This status code indicates that the service is cold (disconnected from DM module) and has not yet been startet/restarted.</para>
        /// <para>This status code has been introduced to fix unecessary restarts from connectionMonitor (the connectionMonitor already restarts services nouw).</para>
        /// </summary>
        Standby,

        /// <summary>
        /// <para>This status code indicates that the service is starting after being cold (disconnected from Data Manager).</para>
        /// <para>This state has been introduced to fix unecessary restarts of the service by the connectionMonitor.</para>
        /// </summary>
        Starting,
    }
}
