using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// EventElement as a data container.
    /// </summary>
    [DataContract]
    public class StaticEventElementValueDataContract 
    {
        #region Data

        /// <summary>
        /// The database id.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// To handle concurrency.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// The event element.
        /// </summary>
        [DataMember]
        public EventElementDataContract EventElement { get; set; }

        /// <summary>
        /// The event.
        /// </summary>
        [DataMember]
        public EventDataContract EventModel { get; set; }

        /// <summary>
        /// The string value.
        /// </summary>
        [DataMember]
        public string StaticValue { get; set; }

        #endregion

    }
}
