/*
 * Declares a Prism event whose payload is a single pair of a string key and a string value.
 */
using System.Collections.Generic;
using Ascom.Unite.Presentation.EventArguments;
using Prism.Events;

namespace Ascom.Unite.Presentation.Events
{
    public class RegisterApplicationHeaderEvent : PubSubEvent<KeyValuePair<string, string>>
    {
    }
}
