/*
 * Holds an alert's event with its discipline, event record and a list of record updates.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AlertEventContract
    {
        [DataMember]
        public int Id { get; set; }
        /// <summary>
        /// LogId has no DataMember, so it is not serialized.
        /// </summary>
        public string LogId { get; set; }
        [DataMember]
        public int DisciplineId { get; set; }
        [DataMember]
        public string EventRecord { get; set; }

        #region Many-to-one.

        /// <summary>
        /// Empty when built with new, so updates can be added at once.
        /// </summary>
        [DataMember]
        public ICollection<AlertEventUpdateContract> Updates { get; set; } = new List<AlertEventUpdateContract>();

        #endregion
    }
}
