/*
 * Backs a details view for one competence title. It loads the title through the user facade,
 * exposes it as Model, and saves edits back to the server as soon as the name, abbreviation or
 * level changes. Loading starts in the constructor from the last selected title and runs again
 * when a title-selected event, a title-updated notification or a user-updated notification
 * arrives; each load replaces Model on the dispatcher and moves the ModelChanged handler to the
 * new instance. ModelChanged passes edits to TryUpdateModel, which uses IsNotUpdating as a guard
 * so only one save is in flight at a time. In-use state drives FeedbackType and FeedbackContent,
 * and service faults collected in ServiceFaultInfoHandler are cleared on navigation away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Presentation.Users.Utilities;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels 
{
    /// <summary>
    /// NonShared makes MEF create a fresh instance for each import, so each view gets its own
    /// model, subscriptions and fault handler.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TitleDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware 
    {
        #region Private fields

        /// <summary>
        /// These constants must match the property names the title model reports through
        /// PropertyChanged, because ModelChanged switches on them.
        /// </summary>
        private const string NameField = "Name";
        private const string AbbreviationField = "Abbreviation";
        private const string LevelField = "LevelText";
        private const string ErrorField = "Error";
        private const string IsInUseField = "IsInUse";
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Maps a property name to its messages. HasErrors is true as soon as any key exists, even
        /// with an empty list, while HasError also requires at least one message.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
        private FeedbackType feedbackType;
        private CompetenceTitleModel titleModel;
        private string feedbackContent;
        private int selectedAccordionIndex;
        /// <summary>
        /// Starts true so the first edit after loading is allowed to save.
        /// </summary>
        private bool isNotUpdating = true;
        private bool unsavedChanges;
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.Users.Resources.LocalizationResource", Assembly.GetExecutingAssembly()); //Needed for GetStringSafe
        private TabControl accordion;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public TitleDetailsViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastSiteSelectedEvent lastSiteSelectedEvent, LastCompetenceTitleSelectedEvent lastCompetenceTitleSelectedEvent)
        {
            // Created first so the FaultsChanged accessors always have a handler to forward to.
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            this.eventAggregator = eventAggregator;

            // The load finishes asynchronously, so Model stays null until the dispatcher callback
            // in LoadTitle runs; the notification handlers check for null for this reason.
            RefreshTitle(lastCompetenceTitleSelectedEvent.Payload);

            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(OnSystemSetupNavigation);
            eventAggregator.GetEvent<CompetenceTitleSelectedEvent>().Subscribe(RefreshTitle);

            // Navigates the user content region back to the SearchTitles view.
            Close = new DelegateCommand(() => regionManager.RequestNavigate("UserContentRegion", new Uri("SearchTitles", UriKind.Relative)));

            // Title-updated notifications go to RereadTitle, which reloads only when the notified
            // id matches the shown title; user-updated notifications go to
            // RereadTitleIfLockChange.
            PublishSubscribeFacade.Instance.Subscribe("CompetenceTitleUpdated 557C2F52-1A09-4A07-980E-62B158311AAF", RereadTitle, false);
            PublishSubscribeFacade.Instance.Subscribe("UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2", RereadTitleIfLockChange, false);
        }

        #endregion

        #region Service fault support

        /// <summary>
        /// Add and remove are forwarded, so listeners attach directly to the handler's own
        /// FaultsChanged event.
        /// </summary>
        public event EventHandler<NotifyServiceFaultEventArgs> FaultsChanged
        {
            add
            {
                this.ServiceFaultInfoHandler.FaultsChanged += value;
            }
            remove
            {
                this.ServiceFaultInfoHandler.FaultsChanged -= value;
            }
        }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        #endregion

        #region Properties

        public bool HasErrors => errors.Keys.Count > 0;

        public FeedbackType FeedbackType //This is needed to get databinding to work from accordion headers
        {
            get
            {
                return feedbackType;
            }
            set
            {
                feedbackType = value;
                OnPropertyChanged(() => FeedbackType);
            }
        }

        public string FeedbackContent //This is needed to get databinding to work from accordion headers
        {
            get
            {
                if (!string.IsNullOrEmpty(feedbackContent))
                {
                    return feedbackContent;
                }

                return string.Empty;
            }
            set
            {
                feedbackContent = value;
                OnPropertyChanged(() => FeedbackContent);
            }
        }

        public ICommand Close { get; set; }

        public Action SelectNameField { get; set; }

        /// <summary>
        /// When the first tab (index 0) becomes selected, or the control loads with it selected,
        /// the SelectNameField callback runs if the view has set it.
        /// </summary>
        public TabControl Accordion //this is needed to expand accordion when select title without reloading the accordion page
        {
            get
            {
                return accordion;
            }

            set
            {
                accordion = value;

                accordion.SelectionChanged += (sender, args) =>
                {
                    if (accordion.SelectedIndex == 0)
                    {
                        if (SelectNameField != null)
                        {
                            SelectNameField();
                        }
                    }
                };

                accordion.Loaded += (sender, args) =>
                {
                    if (accordion.SelectedIndex == 0)
                    {
                        if (SelectNameField != null)
                        {
                            SelectNameField();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// The private setter raises the Model change and then sets the feedback. An in-use title
        /// gets a warning whose text comes from GetTitleFeedbackHelper, read synchronously through
        /// Result. Otherwise the type is None and the previous FeedbackContent text is left as it
        /// was.
        /// </summary>
        public CompetenceTitleModel Model
        {
            get
            {
                return titleModel;
            }

            private set
            {
                titleModel = value;
                OnPropertyChanged(() => Model);

                if (Model.IsInUse)
                {
                    FeedbackType = FeedbackType.Warning;
                    
                    FeedbackContent =
                        GetTitleFeedbackHelper.GetTitleInUseFeedbackString(value, LocalizationResource.Title_TitleInformation_InUseFeedback).Result;
                }
                else
                {
                    FeedbackType = FeedbackType.None;
                }
            }
        }

        /// <summary>
        /// The index is stored even while Accordion is unset. Once the accordion exists, the item
        /// at that index is selected unless it is already selected; items that are not TabItem are
        /// ignored.
        /// </summary>
        public int SelectedAccordionIndex
        {
            get
            {
                return selectedAccordionIndex;
            }

            set
            {
                selectedAccordionIndex = value;

                if (Accordion == null)
                {
                    return;
                }

                var tabItem = Accordion.Items[selectedAccordionIndex] as TabItem;
                if (tabItem != null)
                {
                    if (!tabItem.IsSelected)
                    {
                        tabItem.IsSelected = true;
                    }
                }
            }
        }

        public string Error => string.Empty;

        /// <summary>
        /// False while a save is in flight; TryUpdateModel returns early in that state.
        /// </summary>
        public bool IsNotUpdating
        {
            get
            {
                return isNotUpdating;
            }
            set
            {
                isNotUpdating = value;
                OnPropertyChanged(() => IsNotUpdating);
            }
        }

        public bool UnsavedChanges
        {
            get
            {
                return unsavedChanges;
            }

            set
            {
                unsavedChanges = value;
                OnPropertyChanged(() => UnsavedChanges);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Joins all messages for the property with newlines, or returns null when the property has
        /// no entry.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                if (errors.ContainsKey(propertyName))
                {
                    return string.Join(Environment.NewLine, errors[propertyName]);
                }
                return null;
            }
        }

        /// <summary>
        /// Expects a property lambda such as () =&gt; Name and looks up the member's name; any body
        /// that is not a member access yields false.
        /// </summary>
        public bool HasError<T>(Expression<Func<T>> ex)
        {
            var memberExpression = ex.Body as MemberExpression;
            if (memberExpression != null)
            {
                var propertyName = memberExpression.Member.Name;
                return errors.ContainsKey(propertyName) && errors[propertyName].Count > 0;
            }
            return false;
        }

        /// <summary>
        /// Looks up the user named in the notification at the title's site, and rereads the title
        /// only if that lookup did not fault. On the dispatcher, a title whose timestamp differs
        /// from the current model has just its IsInUse copied over; the rest of the model is not
        /// replaced.
        /// </summary>
        public void RereadTitleIfLockChange(NotificationData notificationData)
        {
            // Model is checked first, because a notification can arrive before a title has
            // loaded.
            if (Model != null && Model.Site != null)
            {
                int userId = Ascom.Unite.Services.DataContracts.Notification.UserNotification.Parse(notificationData).UserId;
                UserFacade.Instance.GetUser(userId, Model.Site.ServerEndpoint, null).ContinueWith(userTask =>
                {
                    if (userTask.Status != System.Threading.Tasks.TaskStatus.Faulted)
                    {
                        UserFacade.Instance.GetCompetenceTitle(Model.Id, Model.Site.ServerEndpoint, null).ContinueWith(task =>
                        {
                            if (task.Status != System.Threading.Tasks.TaskStatus.Faulted)
                            {
                                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                                {
                                    if (!task.Result.Timestamp.SequenceEqual(Model.Timestamp))
                                    {
                                        Model.IsInUse = task.Result.IsInUse;
                                    }
                                });
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Notifications for other titles are ignored; a match reloads the whole title from its
        /// site's endpoint.
        /// </summary>
        public void RereadTitle(NotificationData notificationData)
        {
            if (Model != null && Model.Site != null)
            {
                var titleNotification = CompetenceTitleNotification.Parse(notificationData);

                if (Model.Id == titleNotification.CompetenceTitleId)
                {
                    LoadTitle(Model.Id, Model.Site.ServerEndpoint);
                }
            }
        }

        /// <summary>
        /// Load a title using id and serverendpoint and refresh the title details model data
        /// </summary>
        /// <param name="id">Title id</param>
        /// <param name="serverEndpoint">Title site's server endpoint</param>
        private void LoadTitle(int id, ServerEndpointModel serverEndpoint)
        {
            // A faulted load is dropped, and Model keeps its previous value.
            UserFacade.Instance.GetCompetenceTitle(id, serverEndpoint, null).ContinueWith(task =>
            {
                if (task.Status != System.Threading.Tasks.TaskStatus.Faulted)
                {
                    // The swap runs on the dispatcher because the Model setter raises binding
                    // notifications. The handler is removed from the old instance first so that
                    // edits to it can no longer start saves.
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                    {
                        if (Model == null)
                        {
                            Model = task.Result;
                            Model.PropertyChanged += ModelChanged;
                        }
                        else
                        {
                            Model.PropertyChanged -= ModelChanged;
                            Model = task.Result;
                            Model.PropertyChanged += ModelChanged;
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Used by the constructor and by CompetenceTitleSelectedEvent. Only the payload's id and
        /// server endpoint are used, so a fresh copy is always fetched rather than the payload
        /// being shown.
        /// </summary>
        public void RefreshTitle(CompetenceTitleModel title)
        {
            LoadTitle(title.Id, title.Site.ServerEndpoint);
        }

        /// <summary>
        /// Gets the errors for the given property. If the property does not exist, return list of no strings.
        /// </summary>
        /// <param name="propertyName">Name of the property that have errors.</param>
        /// <returns>A list of strings. </returns>
        public IEnumerable GetErrors(string propertyName)
        {
            if (!errors.ContainsKey(propertyName))
            {
                return new List<string>();
            }

            return errors[propertyName];
        }

        /// <summary>
        /// Does nothing when no one is subscribed.
        /// </summary>
        public void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Publishes -1 to the user navigation menu each time this view becomes active.
            eventAggregator.GetEvent<SetUserNavigationMenuEvent>().Publish(-1);
        }

        /// <summary>
        /// Returning true lets Prism reuse this instance for every navigation to this view instead
        /// of creating another.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Faults are cleared on leaving so stale messages do not show when the view is reached
            // again.
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        public void OnSystemSetupNavigation(string obj)
        {
            // Setup navigation clears faults the same way leaving the view does.
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Resets the feedback type and re-raises FeedbackContent without changing its text; the
        /// errors dictionary is not touched.
        /// </summary>
        private void ClearErrors()
        {
            FeedbackType = FeedbackType.None;
            OnPropertyChanged(() => FeedbackContent);
        }

        /// <summary>
        /// The property name is only checked for null; it does not limit which fields are saved,
        /// because the whole model is sent.
        /// </summary>
        private void TryUpdateModel(string propertyName)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // Only update if the model is not already in updating state (i.e. updated from service or property was set from OnPropertyChanged(ModelChanged())) and model is valid
            if (!this.IsNotUpdating)
            {
                return;
            }

            // A save needs a non-empty name, a non-empty abbreviation and no model errors. For
            // example, clearing the abbreviation to "" gives length 0, so nothing is sent and
            // UnsavedChanges keeps its value.
            if (Model.Name.Length > 0 && Model.Abbreviation.Length > 0 && Model.Errors.Count == 0)
            {
                // Connect to the right server endpoint
                Model.Site.ServerEndpoint = Model.ServerEndpoint;
                // The first continuation runs on the captured UI context, so the model refresh and
                // feedback changes happen on the UI thread. The second continuation runs whether
                // or not the save faulted, so IsNotUpdating is reset after every attempt, while
                // UnsavedChanges is cleared only after a successful save.
                IsNotUpdating = false;
                UserFacade.Instance.UpdateCompetenceTitle(Model, (exception) => false).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        // Update Timestamp and clear errors
                        Model.Refresh(task.Result.Timestamp);
                        // Clears only after the server accepted the save, so a warning from an
                        // earlier in-use state is dropped once the save succeeds.
                        ClearErrors();
                        UnsavedChanges = false;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(task =>
                {
                    IsNotUpdating = true;
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Name, abbreviation and level edits trigger a save. Error changes are ignored, and any
        /// property name not listed falls through with no effect.
        /// </summary>
        private void ModelChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case NameField:
                case AbbreviationField:
                case LevelField:
                    TryUpdateModel(args.PropertyName);
                    break;
                case ErrorField: break;
                // Unlike the Model setter, this path takes the warning text straight from the
                // resource by key instead of building it with GetTitleFeedbackHelper.
                case IsInUseField:
                    if (Model.IsInUse)
                    {
                        FeedbackType = FeedbackType.Warning;
                        FeedbackContent = resourceManager.GetStringSafe("Title.TitleInformation.InUseFeedback");
                    }
                    else
                    {
                        FeedbackType = FeedbackType.None;
                    }
                    break;
            }
        }

        #endregion
    }
}
