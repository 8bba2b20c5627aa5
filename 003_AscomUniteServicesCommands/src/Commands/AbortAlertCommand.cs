/*
 * Carries the details of aborting one alert: which alert, why, when and by whom, the texts
 * involved, and whether the alert should also be deleted. The class does no checking of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Every member is a data member, so all of these values are serialized.
    /// </summary>
    [DataContract]
    public class AbortAlertCommand : Command
    {
        [DataMember]
        public int AlertId { get; set; }
        [DataMember]
        public string Reason { get; set; }
        [DataMember]
        public string Notes { get; set; }
        [DataMember]
        public string InfoToReceivers { get; set; }
        [DataMember]
        public DateTime AbortedDateTimeUtc { get; set; }
        [DataMember]
        public int? AbortedByUserId { get; set; }
        [DataMember]
        public string AbortedTranslation { get; set; }
        [DataMember]
        public string OriginalMessageTranslation { get; set; }
        [DataMember]
        public bool ShouldDeleteAlert { get; set; }
        /// <summary>
        /// Accepts every instance and leaves Errors untouched, so even an AlertId of 0 or an empty
        /// Reason passes.
        /// </summary>
        public override bool Validate()
        {
            return true;
        }
    }
}
