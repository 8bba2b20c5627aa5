/*
 * Declares a Prism event whose payload is a sequence of help registration arguments, so one
 * publish can carry several entries.
 */
using System.Collections.Generic;
using Ascom.Unite.Presentation.EventArguments;
using Prism.Events;

namespace Ascom.Unite.Presentation.Events
{
    public class RegisterApplicationHelpEvent : PubSubEvent<IEnumerable<RegisterApplicationHelpEventArgs>>
    {
    }
}
