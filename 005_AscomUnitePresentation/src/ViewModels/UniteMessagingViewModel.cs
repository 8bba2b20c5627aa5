/*
 * Backs a view for composing a message to chosen users: it searches users, builds a recipient
 * list, loads ready-made texts and sends the message through UserFacade. Typing a non-blank search
 * pattern runs a search whose results are shaped into one entry per callable address, and choosing
 * an entry adds it as a recipient and clears the search. Picking a predefined message copies its
 * title and text into the editable fields. Sending is allowed only while a site, at least one
 * recipient and a title or message are present, and the setters and recipient handlers ask the
 * send command to re-check this. Results of the asynchronous facade calls return through task
 * continuations, and the outcome of a send is reported through the MessageSent event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.UtilityLibrary.Helpers;

using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.ViewModels
{
    /// <summary>
    /// Exported to MEF with a shared creation policy, so every import from the same container
    /// receives one instance and its recipients, search results and message text.
    /// </summary>
    [Export(typeof(UniteMessagingViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UniteMessagingViewModel : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Backing fields for the bindable properties; each setter below ignores an unchanged
        /// value, so change notification and side effects run only on a real change.
        /// </summary>
        private string messageTitle;
        private string message;
        private string sentFrom;
        private string searchPattern;
        private UserModel selectedSearchResult;
        private ObservableCollection<UniteMessageRecipientModel> recipients;
        private ObservableCollection<UniteMessagePredefinedModel> predefinedMessages;
        private UniteMessagePredefinedModel selectedPredefinedMessage;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public UniteMessagingViewModel()
        {
            // The commands must exist before the collections are assigned, because the Recipients
            // setter calls SendCommand.RaiseCanExecuteChanged and would fail on a null command.
            SendCommand = new DelegateCommand(Send, CanExecuteSend);
            SearchCommand = new DelegateCommand(Search);
            AddToRecipientCommand = new DelegateCommand(OnAddToRecipient);
            // Takes the recipient to remove as the command parameter, so a view can bind one
            // command to every row of the recipient list.
            RemoveFromRecipientCommand = new DelegateCommand<UniteMessageRecipientModel>(OnRemoveFromRecipient);

            SearchResult = new ObservableCollection<UserModel>();
            Recipients = new ObservableCollection<UniteMessageRecipientModel>();
            PredefinedMessages = new ObservableCollection<UniteMessagePredefinedModel>();
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event is raised when a message is sent or or an error has occurred.
        /// </summary>
        public event EventHandler<UniteMessageSendEventArgs> MessageSent;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a command for sending a Unite message
        /// </summary>
        public DelegateCommand SendCommand { get; set; }

        /// <summary>
        /// Gets a command for searching for users.
        /// </summary>
        public DelegateCommand SearchCommand { get; set; }

        /// <summary>
        /// Gets a command for adding user to recipient list.
        /// </summary>
        public DelegateCommand AddToRecipientCommand { get; set; }

        /// <summary>
        /// Gets a command for removing user from receipient list.
        /// </summary>
        public DelegateCommand<UniteMessageRecipientModel> RemoveFromRecipientCommand { get; set; }

        /// <summary>
        /// Gives the server endpoint for searches and the target of sent messages; Search reads
        /// Site.ServerEndpoint, so a search needs Site to be set first.
        /// </summary>
        public SiteModel Site { get; set; }

        public string MessageTitle
        {
            get
            {
                return this.messageTitle;
            }

            set
            {
                if (this.messageTitle == value)
                {
                    return;
                }

                this.messageTitle = value;
                this.OnPropertyChanged(() => this.MessageTitle);
                // A new title can change whether sending is allowed, so the send command
                // re-evaluates CanExecuteSend.
                SendCommand.RaiseCanExecuteChanged();
            }
        }

        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                if (this.message == value)
                {
                    return;
                }

                this.message = value;
                this.OnPropertyChanged(() => this.Message);
                // Same as for the title: an empty title plus an empty message disables sending.
                SendCommand.RaiseCanExecuteChanged();
            }
        }

        public string SentFrom
        {
            get
            {
                return this.sentFrom;
            }

            set
            {
                if (this.sentFrom == value)
                {
                    return;
                }

                this.sentFrom = value;
                // SentFrom does not affect CanExecuteSend, so no command refresh follows; Send
                // appends it to the message text.
                this.OnPropertyChanged(() => this.SentFrom);
            }
        }

        public string SearchPattern
        {
            get
            {
                return this.searchPattern;
            }

            set
            {
                if (this.searchPattern == value)
                {
                    return;
                }

                this.searchPattern = value;
                this.OnPropertyChanged(() => this.SearchPattern);
                // Only a non-blank pattern starts a search, so clearing the field, as
                // OnAddToRecipient does, leaves results untouched and sends no query.
                if (!string.IsNullOrWhiteSpace(this.searchPattern))
                {
                    this.SearchCommand.Execute();
                }
            }
        }

        public UserModel SelectedSearchResult
        {
            get
            {
                return this.selectedSearchResult;
            }

            set
            {
                if (this.selectedSearchResult == value)
                {
                    return;
                }

                this.selectedSearchResult = value;
                this.OnPropertyChanged(() => this.SelectedSearchResult);
                // Selecting a search result immediately tries to add it as a recipient; a null
                // selection passes through OnAddToRecipient without effect.
                this.AddToRecipientCommand.Execute();
            }
        }

        public ObservableCollection<UniteMessageRecipientModel> Recipients
        {
            get
            {
                return this.recipients;
            }

            set
            {
                if (this.recipients == value)
                {
                    return;
                }

                this.recipients = value;
                this.OnPropertyChanged(() => this.Recipients);
                // Replacing the whole collection changes the recipient count, so sending is
                // re-checked.
                SendCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<UniteMessagePredefinedModel> PredefinedMessages
        {
            get
            {
                return this.predefinedMessages;
            }

            set
            {
                if (this.predefinedMessages == value)
                {
                    return;
                }

                this.predefinedMessages = value;
                this.OnPropertyChanged(() => this.PredefinedMessages);
            }
        }


        /// <summary>
        /// Gets or sets the selected predefined message
        /// </summary>
        public UniteMessagePredefinedModel SelectedPredefinedMessage
        {
            get
            {
                return this.selectedPredefinedMessage;
            }

            set
            {
                if (this.selectedPredefinedMessage == value)
                {
                    return;
                }

                this.selectedPredefinedMessage = value;
                // A null selection keeps the current title and text; otherwise both are
                // overwritten, and their setters raise their own notifications and refresh the
                // send command.
                if (this.selectedPredefinedMessage != null)
                {
                    this.MessageTitle = this.selectedPredefinedMessage.Title;
                    this.Message = this.selectedPredefinedMessage.Message;
                }

                this.OnPropertyChanged(() => this.SelectedPredefinedMessage);
            }
        }

        /// <summary>
        /// Gets a collection of search results.
        /// </summary>
        public ObservableCollection<UserModel> SearchResult { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not any search results are available.
        /// </summary>
        public bool AnySearchResult
        {
            // Views learn of a change here only through the notification raised at the end of
            // OnSearchFinished.
            get { return SearchResult.Count > 0; }
        }

        #endregion

        /// <summary>
        /// Load predefined unite messages
        /// </summary>
        public void LoadPreDefinedUniteMessages(IEnumerable<int> orgIds)
        {
            // Runs asynchronously; the list is replaced when the query completes, not when this
            // call returns.
            RunPredefinedMessagesQueryCommand(orgIds);
        }

        #region Private methods

        /// <summary>
        /// Command for sending the message
        /// </summary>
        private void Send()
        {
            // Builds the outgoing message from the current fields with fixed kind, high priority
            // and no indication code.
            var message = new UniteMessageModel();
            message.Site = Site;
            message.Title = this.MessageTitle;
            // With Message "Hello" and SentFrom "Ward 3", the sent text is "Hello", a new line,
            // then "Ward 3"; an empty SentFrom leaves the text unchanged.
            message.Message = !string.IsNullOrEmpty(this.SentFrom)
                ? this.Message + Environment.NewLine + this.SentFrom
                : this.Message;
            message.MessageKind = UniteMessageKindModel.Normal;
            message.PriorityKind = UniteMessagePriorityKindModel.High;
            message.Recipients = this.Recipients;
            message.IndicationKind = UniteMessageUspIndicationCodeKindModel.NotSet;

            // The continuation is given no scheduler, so OnAddUniteMessage and the MessageSent
            // handlers may run off the UI thread.
            UserFacade.Instance.AddUniteMessage(message).ContinueWith(OnAddUniteMessage);
        }

        /// <summary>
        /// Command for searching for receipients to include in an Unite message
        /// </summary>
        private void Search()
        {
            // Splits the typed pattern into a number or into first and second name parts.
            var pattern = StringHelper.GetSearchParameters(this.SearchPattern);
            // A number searches by call id, e.g. "c:1234"; otherwise first "x" and second "y" give
            // "firstname: x lastname: y orderby|ascending:lastname".
            var searchExpression = pattern.Number != null
                ? string.Format(CultureInfo.InvariantCulture, "c:{0}", pattern.Number)
                : string.Format(CultureInfo.InvariantCulture, "firstname: {0} lastname: {1} orderby|ascending:lastname", pattern.First, pattern.Second);

            var siteModel = new UserSearchFilterModel()
            {
                IncludeFunctionalPhonesInDeviceAddresses = true,
                ServerEndpoint = this.Site.ServerEndpoint
            };

            // Searches only the current site's endpoint, with functional phones included in device
            // addresses.
            UserFacade.Instance.SearchUsers(searchExpression, SearchStateModel.Empty(100), new[] { siteModel }).ContinueWith(OnSearchFinished);
        }

        /// <summary>
        /// Command for searching for pre defined unite messages
        /// </summary>
        private void RunPredefinedMessagesQueryCommand(IEnumerable<int> orgIds)
        {
            var query = new UniteMessagePredefinedQuery(orgIds);
            // FromCurrentSynchronizationContext captures the caller's context, so the collection
            // is updated on the thread that called this method, normally the UI thread.
            CommandFacade.SendQuery<UniteMessagePredefinedQueryResult>(query).ContinueWith(
                (task) =>
                    {
                        // A faulted query leaves the previously loaded messages in place.
                        if (task.IsFaulted == false)
                        {
                            this.PredefinedMessages.Clear();
                            // Results are sorted by Label and duplicates by Id are dropped,
                            // keeping the first in label order; e.g. Id 2 "B", Id 1 "A", Id 2 "C"
                            // gives A(1) and B(2).
                            foreach (var message in task.Result.PredefinedMesssages.OrderBy(i => i.Label))
                            {
                                if (!this.PredefinedMessages.Any(i => i.Id == message.Id))
                                {
                                    this.PredefinedMessages.Add(
                                        new UniteMessagePredefinedModel
                                        {
                                            Id = message.Id,
                                            Label = message.Label,
                                            Title = message.Title,
                                            Message = message.Message
                                        });
                                }
                            }
                        }
                    },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Turns each found user into one or more selectable entries, each carrying the call id
        /// that will be used as recipient address.
        /// </summary>
        private void OnSearchFinished(Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> task)
        {
            // On failure the old results remain shown and AnySearchResult is not re-notified.
            if (task.IsFaulted)
            {
                return;
            }

            // The continuation may run on a pool thread, so the bound collection is changed
            // through the dispatcher.
            Dispatcher.BeginInvoke(() =>
            {
                this.SearchResult.Clear();
                foreach (var user in task.Result.Item1)
                {
                    if (!string.IsNullOrEmpty(user.CallId))
                    {
                        // Adding the user itself as a recipient
                        this.SearchResult.Add(user);
                    }
                    else
                    {
                        // Adding the user's main device address as a recipient
                        var mainDeviceNumber = user.SharedDeviceAddresses.FirstOrDefault(sda => sda.IsUserMainDeviceAddress)?.InputNumber;
                        // A user without a call id and without a main shared device address gets
                        // no entry for themselves, though their personal device addresses below
                        // are still listed.
                        if (mainDeviceNumber != null)
                        {
                            // The entry copies the user's name and competence title but uses the
                            // device number as CallId, so the recipient caption shows the device
                            // number.
                            var recipient = new UserModel
                            {
                                CallId = mainDeviceNumber,
                                FirstName = user.FirstName,
                                LastName = user.LastName,
                                CompetenceTitle = user.CompetenceTitle,
                            };

                            this.SearchResult.Add(recipient);
                        }
                    }

                    // Including the extra device addresses as recipients
                    foreach (var deviceAddress in user.DeviceAddresses.Where(i => i.Kind == DeviceAddressKindModel.Personal))
                    {
                        // One more entry per personal device address; e.g. a user with call id
                        // "100" and two personal addresses yields three entries, all with the same
                        // name.
                        var recipient = new UserModel
                        {
                            CallId = deviceAddress.User.CallId,
                            FirstName = user.FirstName,
                            LastName = user.LastName,
                            CompetenceTitle = user.CompetenceTitle,
                        };

                        this.SearchResult.Add(recipient);
                    }
                }

                // Raised after the list is rebuilt so views showing or hiding the result list
                // update once.
                this.OnPropertyChanged(() => this.AnySearchResult);
            });
        }

        /// <summary>
        /// Reports the outcome of Send to MessageSent subscribers; nothing happens when there are
        /// none.
        /// </summary>
        private void OnAddUniteMessage(Task<UniteMessageModel> task)
        {
            if (this.MessageSent != null)
            {
                // On failure the event carries a model rebuilt from the current fields, which may
                // have been edited since sending; on success it carries the model the facade
                // returned.
                this.MessageSent(
                this,
                task.IsFaulted
                    ? new UniteMessageSendEventArgs(
                        false,
                        new UniteMessageModel
                        {
                            Title = this.MessageTitle,
                            Message = this.Message,
                            Recipients = this.Recipients,
                        })
                    : new UniteMessageSendEventArgs(true, task.Result));
            }
        }

        private void OnAddToRecipient()
        {
            // Recipients are unique by CallId, so picking an already listed address does nothing.
            if (this.SelectedSearchResult != null && this.Recipients.All(u => u.CallId != this.SelectedSearchResult.CallId))
            {
                var userCompetenceAbbreviation = this.SelectedSearchResult.CompetenceTitle == null ? string.Empty : this.SelectedSearchResult.CompetenceTitle.Abbreviation;
                var name = string.Format("{0} {1}", this.SelectedSearchResult.FirstName, this.SelectedSearchResult.LastName);
                // Caption is "First Last, CallId", or "First Last, Abbr, CallId" when the
                // competence title has an abbreviation.
                var recipientCaption = string.IsNullOrEmpty(userCompetenceAbbreviation) ? string.Format("{0}, {1}", name, this.SelectedSearchResult.CallId) : string.Format("{0}, {1}, {2}", name, userCompetenceAbbreviation, this.SelectedSearchResult.CallId);

                this.Recipients.Add(new UniteMessageRecipientModel()
                {
                    CallId = this.SelectedSearchResult.CallId,
                    Recipient = recipientCaption
                });

                // Clear the search input and results
                this.SearchPattern = string.Empty;
                // SearchPattern is set to an empty string above, which starts no search because
                // the setter skips blank patterns.
                this.SearchResult.Clear();

                // The recipient count changed, so sending may now be allowed.
                this.SendCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Called with the recipient row bound to the remove command.
        /// </summary>
        private void OnRemoveFromRecipient(UniteMessageRecipientModel user)
        {
            if (user != null)
            {
                // Removing an item not in the list leaves the collection unchanged.
                this.Recipients.Remove(user);
                this.SendCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Determine if its possible to send a message
        /// </summary>
        private bool CanExecuteSend()
        {
            // No site defined
            if (this.Site == null)
            {
                // The command state is re-read only when RaiseCanExecuteChanged is called, which
                // the text setters and recipient handlers do.
                return false;
            }

            // No receivers added
            if (this.Recipients == null || this.Recipients.Count <= 0)
            {
                // A null collection counts as no recipients.
                return false;
            }

            // No message content
            if (string.IsNullOrEmpty(this.MessageTitle) && string.IsNullOrEmpty(this.Message))
            {
                // Either a title or a message alone is enough content.
                return false;
            }

            // All requirements fulfilled.
            return true;
        }

        /// <summary>
        /// Raises <see cref="E:PropertyChanged"/> event.
        /// </summary>
        /// <typeparam name="T">Delegate type.</typeparam>
        /// <param name="lambda">Delegate.</param>
        private void OnPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> lambda)
        {
            // Reads the property name from the lambda body, e.g. () => this.Message gives
            // "Message", so renaming a property keeps notifications matching.
            var propertyName = PropertySupport.ExtractPropertyName(lambda);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
