using System;

namespace Ascom.Unite.Presentation.ServiceFaults
{
    /// <summary>
    /// Event arguments for <see cref="ServiceFaultInfoHandler"/>.
    /// </summary>
    public class NotifyServiceFaultEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyServiceFaultEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">Name of property whose value changed.</param>
        public NotifyServiceFaultEventArgs(string propertyName)
        {
            // Carries the fault key that changed, not a property of a model.
            PropertyName = propertyName;
        }

        /// <summary>
        /// Gets name of property whose value changed.
        /// </summary>
        public string PropertyName { get; private set; }
    }
}
