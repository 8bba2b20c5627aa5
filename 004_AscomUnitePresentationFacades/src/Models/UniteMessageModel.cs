/*
 * Holds a full message for binding: its content, sender, times, kind, indication and priority, its
 * recipients and the user linked to it. Each setter stores its value and raises a change
 * notification for that property, and timestamp and operation state come from TimestampModel.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System;
    using System.Collections.Generic;
    public class UniteMessageModel : TimestampModel {
        #region Fields

        private SiteModel site;
        private int id;
        private string title;
        private string message;
        /// <summary>
        /// A plain string, separate from User; neither is filled from the other here.
        /// </summary>
        private string sender;
        /// <summary>
        /// Server UTC time and client local time are independent fields, and this model does no
        /// conversion between them.
        /// </summary>
        private DateTime creationTimeServerUtc;
        private DateTime creationTimeClientLocal;
        private UniteMessageKindModel messageKind;
        /// <summary>
        /// Indication and priority kinds are stored as given, with no default other than their
        /// type's default value.
        /// </summary>
        private UniteMessageUspIndicationCodeKindModel indicationKind;
        private UniteMessagePriorityKindModel priorityKind;
        /// <summary>
        /// The sync models copy items into their own lists, but this field keeps the caller's
        /// collection instance itself.
        /// </summary>
        private ICollection<UniteMessageRecipientModel> recipients;
        /// <summary>
        /// Held by reference, so changes made inside the user model do not raise User here.
        /// </summary>
        private UserModel user;
        private bool isDeleteMessage;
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

        public string Sender {
            get => this.sender;

            set {
                this.sender = value;
                this.OnPropertyChanged(() => this.Sender);
            }
        }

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

        public UniteMessageUspIndicationCodeKindModel IndicationKind {
            get => this.indicationKind;

            set {
                this.indicationKind = value;
                this.OnPropertyChanged(() => this.IndicationKind);
            }
        }

        public UniteMessagePriorityKindModel PriorityKind {
            get => this.priorityKind;

            set {
                this.priorityKind = value;
                this.OnPropertyChanged(() => this.PriorityKind);
            }
        }

        public UniteMessageKindModel MessageKind {
            get => this.messageKind;

            set {
                this.messageKind = value;
                this.OnPropertyChanged(() => this.MessageKind);
            }
        }

        public ICollection<UniteMessageRecipientModel> Recipients {
            get => this.recipients;

            // Only reassigning Recipients raises a notification. Adding or removing recipients in
            // the held collection raises none from this model.
            set {
                this.recipients = value;
                this.OnPropertyChanged(() => this.Recipients);
            }
        }

        public UserModel User {
            get => this.user;
            set {
                this.user = value;
                this.OnPropertyChanged(() => this.User);
            }
        }


        /// <summary>
        /// Same flag as on UniteMessageArchiveItemModel; no other property here reacts to it.
        /// </summary>
        public bool IsDeleteMessage {
            get => this.isDeleteMessage;
            set {
                this.isDeleteMessage = value;
                this.OnPropertyChanged(() => this.IsDeleteMessage);
            }
        }
        #endregion
    }
}
