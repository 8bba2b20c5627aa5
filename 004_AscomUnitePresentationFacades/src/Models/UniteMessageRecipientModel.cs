/*
 * Describes one recipient of a Unite message: its site, recipient string and call id, the parent
 * UniteMessageModel and its status kind, the Usd response code with the server UTC time it
 * arrived, and the linked user. Every setter stores the value and then passes a lambda naming the
 * property to OnPropertyChanged from TimestampModel. None of these setters checks for an unchanged
 * value, so assigning the same value again still notifies.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class UniteMessageRecipientModel : TimestampModel
    {
        private SiteModel site;
        private int id;
        private string callId;
        private string recipient;
        /// <summary>
        /// Holds the parent message object itself rather than only its id, so the recipient can
        /// reach the message's data directly.
        /// </summary>
        private UniteMessageModel uniteMessage;
        private UniteMessageStatusKindModel uniteMessageStatusKind;
        /// <summary>
        /// Stays 0 until a response code is assigned, so an unset code and a code of 0 look the
        /// same.
        /// </summary>
        private int usdResponseCode;
        /// <summary>
        /// A non-nullable DateTime that defaults to DateTime.MinValue when never set, so there is
        /// no null to mark that no response has arrived yet.
        /// </summary>
        private DateTime usdResponseReceivedServerUtc;
        private UserModel user;

        public SiteModel Site
        {
            get { return this.site; }
            set
            {
                this.site = value;
                this.OnPropertyChanged(() => Site);
            }
        }

        public int Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => Id);
            }
        }

        public string Recipient
        {
            get { return this.recipient; }
            set
            {
                this.recipient = value;
                this.OnPropertyChanged(() => Recipient);
            }
        }

        /// <summary>
        /// Gets or sets the  identified the phone call.
        /// </summary>
        /// <value>
        /// The call id.
        /// </value>
        public string CallId
        {
            get => this.callId;
            set
            {
                this.callId = value;
                this.OnPropertyChanged(() => CallId);
            }
        }

        public UniteMessageModel UniteMessage
        {
            get { return this.uniteMessage; }
            set
            {
                this.uniteMessage = value;
                this.OnPropertyChanged(() => UniteMessage);
            }
        }

        public UniteMessageStatusKindModel UniteMessageStatusKind
        {
            get { return this.uniteMessageStatusKind; }
            set
            {
                this.uniteMessageStatusKind = value;
                this.OnPropertyChanged(() => UniteMessageStatusKind);
            }
        }

        public int UsdResponseCode
        {
            get { return this.usdResponseCode; }
            set
            {
                this.usdResponseCode = value;
                this.OnPropertyChanged(() => UsdResponseCode);
            }
        }

        public DateTime UsdResponseReceivedServerUtc
        {
            get { return this.usdResponseReceivedServerUtc; }
            set
            {
                this.usdResponseReceivedServerUtc = value;
                this.OnPropertyChanged(() => UsdResponseReceivedServerUtc);
            }
        }

        public UserModel User
        {
            get { return this.user; }
            set
            {
                this.user = value;
                this.OnPropertyChanged(() => User);
            }
        }
    }
}
