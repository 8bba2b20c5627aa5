/*
 * Extends the alert send or update command with its send status, archive and abort details, and
 * child deliveries and events. It adds two helpers that turn team recipient data into a team id or
 * a yes/no test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AlertContract : SendUpdateAlertCommand
    {
        [DataMember]
        public DateTime SendTimeUtc { get; set; }
        [DataMember]
        public AlertSendStatusEnum SendStatus { get; set; }
        [DataMember]
        public long UspId { get; set; }
        [DataMember]
        public string LogId { get; set; }
        [DataMember]
        public string SharedIdentifier { get; set; }
        [DataMember]
        public bool IsMultiRedirection { get; set; }
        [DataMember]
        public AlertActionEnum Action { get; set; }
        [DataMember]
        public int? ArchivedByUserId { get; set; }
        [DataMember]
        public string ArchivedNotes { get; set; }
        [DataMember]
        public DateTime? ArchivedDateTime { get; set; }
        [DataMember]
        public bool ArchivedBySystem { get; set; }
        [DataMember]
        public DateTime? AbortedDateTimeUtc { get; set; }
        [DataMember]
        public string AbortedReason { get; set; }
        [DataMember]
        public string AbortedNotes { get; set; }
        [DataMember]
        public int? AbortedByUserId { get; set; }
        [DataMember]
        public string AbortedExtraInfo { get; set; }

        #region Many-to-one.
        /// <summary>
        /// Starts as an empty list when built with new, so code can add deliveries without first
        /// checking for null.
        /// </summary>
        [DataMember]
        public ICollection<AlertDeliveryContract> Deliveries { get; set; } = new List<AlertDeliveryContract>();
        #endregion

        #region Many-to-many (through a kind of one-to-many).

        [DataMember]
        public ICollection<AlertEventContract> Events { get; set; } = new List<AlertEventContract>();

        #endregion

        /// <summary>
        /// Returns true only when the inherited TeamRecipientId has a value above zero; null, zero
        /// or a negative value give false.
        /// </summary>
        public bool IsTeamAlert()
        {
            return TeamRecipientId != null && TeamRecipientId > 0;
        }

        /// <summary>
        /// Takes the first number that ToIntEnumerable yields for the "tid:" prefix. FirstOrDefault
        /// gives 0 when nothing is found, and the next line turns 0 into null. So a recipients
        /// string with no team id and one whose team id is 0 both give null.
        /// </summary>
        public static int? RecipientsToTeamRecipient(string recipients)
        {
            int? teamId = recipients.ToIntEnumerable("tid:").FirstOrDefault();
            return teamId != 0 ? teamId : null;
        }
    }
}
