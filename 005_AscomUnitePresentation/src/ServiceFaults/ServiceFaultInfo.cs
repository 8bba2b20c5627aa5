namespace Ascom.Unite.Presentation.ServiceFaults
{
    /// <summary>
    /// Service fault info.
    /// </summary>
    public class ServiceFaultInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceFaultInfo"/> class.
        /// </summary>
        /// <param name="kind">Kind of fault.</param>
        /// <param name="localizedMessage">Fault message.</param>
        public ServiceFaultInfo(ServiceFaultKind kind, string localizedMessage)
        {
            // Two faults count as equal when both kind and message match; AddFaultIfNecessary
            // compares them that way.
            Kind = kind;
            LocalizedMessage = localizedMessage;
        }

        /// <summary>
        /// Gets kind of fault.
        /// </summary>
        public ServiceFaultKind Kind { get; private set; }

        /// <summary>
        /// Gets fault message.
        /// </summary>
        public string LocalizedMessage { get; private set; }
    }
}
