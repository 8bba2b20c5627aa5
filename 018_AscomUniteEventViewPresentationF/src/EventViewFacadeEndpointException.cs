namespace Ascom.Unite.EventView.Presentation.Facades
{
    using System;
    using Ascom.Unite.Presentation.Facades;

    /// <summary>
    /// Exception that is thrown when endpoint is off or can not be reached.
    /// </summary>
    public class EventViewFacadeEndpointException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewFacadeEndpointException"/> class.
        /// </summary>
        public EventViewFacadeEndpointException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewFacadeEndpointException"/> class.
        /// </summary>
        public EventViewFacadeEndpointException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
