using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    /// <summary>
    /// Represents unmapped calculation results of nurse call events details.
    /// </summary>
    public class NurseCallUnmappedEventsCounterModel
    {
        /// <summary>
        /// Gets or sets the count of all unmapped delta events .
        /// </summary>
        public int UnmappedEventCount { get; set; }

        /// <summary>
        /// Gets or sets the current nursecall events name. 
        /// </summary>
        public string NurseCallEventsName { get; set; }

        /// <summary>
        /// Gets or sets the current nursecall unmapped event name. 
        /// </summary>
        public string UnmappedEvents { get; set; }

        /// <summary>
        /// Gets or sets the total number of events.
        /// </summary>
        public int TotalNumberOfEvents { get; set; }

        /// <summary>
        /// Gets or sets the list of the unmapped events.
        /// </summary>
        public List<SourceEventDataContract> ListOfUnmappedEvents { get; set; }
    }
}
