/*
 * Holds one archived message row for binding, with timestamp and operation state inherited from
 * TimestampModel. Every setter stores its value and raises a change notification for that
 * property, even when the value has not changed. No property is derived from another.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System;

    /// <summary>
    /// Compressed/reduced version of <see cref="UniteMessageModel"/>. Used for listing archived messages.
    /// </summary>
    public class UniteMessageArchiveItemModel : TimestampModel {

        #region Fields

        /// <summary>
        /// Site the message belongs to, held by reference.
        /// </summary>
        private SiteModel site;
        private int id;
        private bool isDeleteMessage;
        private string title;
        private string message;
        /// <summary>
        /// A display string kept apart from RecipientUserCallId; neither is filled from the other.
        /// </summary>
        private string recipient;
        /// <summary>
        /// Server time in UTC and client local time are separate fields. Nothing here converts one
        /// into the other, so each must be set on its own.
        /// </summary>
        private DateTime creationTimeServerUtc;
        private DateTime creationTimeClientLocal;
        private UniteMessageKindModel messageKind;
        /// <summary>
        /// Status of the message, separate from messageKind, which holds its kind.
        /// </summary>
        private UniteMessageStatusKindModel uniteMessageStatusKind;
        /// <summary>
        /// Stays at default(DateTime) unless set, so this field alone cannot tell an unset response
        /// time from that value.
        /// </summary>
        private DateTime usdResponseReceivedServerUtc;
        private string recipientUserCallId;
        #endregion

        #region Public Properties

        public SiteModel Site {
            get => this.site;
            set {
                this.site = value;
                this.OnPropertyChanged(() => this.Site);
            }
        }

        public int Id {
            get => this.id;
            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public bool IsDeleteMessage {
            get => this.isDeleteMessage;
            set {
                this.isDeleteMessage = value;
                this.OnPropertyChanged(() => this.IsDeleteMessage);
            }
        }

        public string Title {
            get => this.title;

            set {
                this.title = value;
                this.OnPropertyChanged(() => this.Title);
            }
        }

        public string Message {
            get => this.message;

            set {
                this.message = value;
                this.OnPropertyChanged(() => this.Message);
            }
        }

        /// <summary>
        /// DateTime values are stored as given, and their Kind is neither checked nor changed. The
        /// caller must keep the UTC-versus-local split that the names imply.
        /// </summary>
        public DateTime CreationTimeServerUtc {
            get => this.creationTimeServerUtc;

            set {
                this.creationTimeServerUtc = value;
                this.OnPropertyChanged(() => this.CreationTimeServerUtc);
            }
        }

        public DateTime CreationTimeClientLocal {
            get => this.creationTimeClientLocal;

            set {
                this.creationTimeClientLocal = value;
                this.OnPropertyChanged(() => this.CreationTimeClientLocal);
            }
        }

        public UniteMessageKindModel MessageKind {
            get => this.messageKind;

            set {
                this.messageKind = value;
                this.OnPropertyChanged(() => this.MessageKind);
            }
        }

        public UniteMessageStatusKindModel UniteMessageStatusKind {
            get => this.uniteMessageStatusKind;

            set {
                this.uniteMessageStatusKind = value;
                this.OnPropertyChanged(() => this.UniteMessageStatusKind);
            }
        }

        public DateTime UsdResponseReceivedServerUtc {
            get => this.usdResponseReceivedServerUtc;
            set {
                this.usdResponseReceivedServerUtc = value;
                this.OnPropertyChanged(() => this.UsdResponseReceivedServerUtc);
            }
        }

        public string Recipient {
            get => this.recipient;
            set {
                this.recipient = value;
                this.OnPropertyChanged(() => this.Recipient);
            }
        }

        public string RecipientUserCallId {
            get => this.recipientUserCallId;
            set {
                this.recipientUserCallId = value;
                this.OnPropertyChanged(() => this.RecipientUserCallId);
            }
        }
        #endregion
    }
}
