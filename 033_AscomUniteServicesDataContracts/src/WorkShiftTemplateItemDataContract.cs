/*
 * WCF contract for a recurring work-shift template item: a name and group, a start, one flag per
 * weekday, and the id of the assignment area it belongs to.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WorkShiftTemplateItemDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Group { get; set; }

        /// <summary>
        /// The start is a TimeSpan. No end or duration is carried in this contract.
        /// </summary>
        [DataMember]
        public TimeSpan Start { get; set; }

        /// <summary>
        /// These are seven independent flags, one per weekday; any combination can be set,
        /// including none.
        /// </summary>
        [DataMember]
        public bool Monday { get; set; }

        [DataMember]
        public bool Tuesday { get; set; }

        [DataMember]
        public bool Wednesday { get; set; }

        [DataMember]
        public bool Thursday { get; set; }

        [DataMember]
        public bool Friday { get; set; }

        [DataMember]
        public bool Saturday { get; set; }

        [DataMember]
        public bool Sunday { get; set; }

        [DataMember]
        public int AssignmentAreaId { get; set; }
    }
}
