using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// No member is a data member, so none of these values are serialized.
    /// </summary>
    [DataContract]
    public class AbortAlertCommand : Command
    {
        public int AlertId { get; set; }
        public string Reason { get; set; }
        public string Notes { get; set; }
        public string InfoToReceivers { get; set; }
        public DateTime AbortedDateTimeUtc { get; set; }
        public int? AbortedByUserId { get; set; }
        public string AbortedTranslation { get; set; }
        public string OriginalMessageTranslation { get; set; }
        public bool ShouldDeleteAlert { get; set; }
        /// <summary>
        /// Always succeeds; no field is checked.
        /// </summary>
        public override bool Validate()
        {
            return true;
        }
    }
}
