/*
 * Event data with a settable flag that handlers set to mark the event handled.
 */
using System;

namespace Ascom.Unite.Presentation.EventArguments
{
    public class IsHandledEventArgs : EventArgs
    {
        public bool IsHandled { get; set; }
    }
}
