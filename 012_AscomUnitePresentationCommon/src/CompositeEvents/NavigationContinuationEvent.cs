/*
 * Prism event whose payload is a callback taking a boolean, handed to subscribers.
 */
using System;
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class NavigationContinuationEvent : PubSubEvent<Action<bool>>
    {
    }
}
