using System;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment
{
    /// <summary>
    /// Represents "in vivo" state of an alarm and corresponing assignments to staff
    /// </summary>
    public class Event
    {
        /// <summary>
        /// Gets the alarm chain.
        /// </summary>
        public AlarmChain AlarmChain
        {
            get
            {
                return alarmChain;
            }
        }

        private AlarmChain alarmChain;

        /// <summary>
        /// Gets the Event State. Must contain a reference for booking if "in vivo".
        /// </summary>
        public EventLiteModel EventState
        {
            get { return eventState; }
        }

        private EventLiteModel eventState;

        public EventKindModel EventKind
        {
            // Throws if the event was built with a null state.
            get { return eventState.Kind; }
        }

        /// <summary>
        /// Creates the specified event model.
        /// </summary>
        /// <param name="eventModel">The event model.</param>
        public static Event Create(EventLiteModel eventModel)
        {
            var e = new Event { eventState = eventModel };

            // The chain is built only after eventState is set, because AlarmChain.Create receives
            // this event while it is being created.
            e.alarmChain = AlarmChain.Create(e);
            return e;
        }

        /// <summary>
        /// Clones this Event.
        /// </summary>
        public Event Clone()
        {
            // The clone shares the same EventState instance; only the chain is replaced by a
            // clone, discarding the new chain that Create built.
            var e = Create(EventState);
            e.alarmChain = this.AlarmChain.Clone();
            return e;
        }

        public override string ToString()
        {
            return String.Format( System.Globalization.CultureInfo.InvariantCulture,  "kind: {0}, event: {1}, chain: {2}", EventKind, EventState, AlarmChain);
        }

    }
}
