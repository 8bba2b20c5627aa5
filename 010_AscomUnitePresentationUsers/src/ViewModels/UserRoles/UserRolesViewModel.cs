/*
 * Drives a paged, searchable list of user roles and a form for adding, editing, bulk-adding,
 * deleting and exporting them. Paged loads go through the search base class: Search clears faults
 * and calls SearchAsync, which queries the command facade, and Refresh then replaces the bound
 * collection with the returned page. Form edits run through Validate, which feeds both the
 * ServiceFaultInfoHandler and the errors dictionary behind INotifyDataErrorInfo, and the add and
 * update commands read those faults to decide whether they can run. Publish/subscribe
 * notifications either patch the loaded page in place or set NeedsRefresh. Site changes and
 * credential reloads wait in needsSiteRefresh until the view is navigated to.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Data;
using AutoMapper;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Users.ViewModels.UserRoles
{
    /// <summary>
    /// MEF shares one instance per container, so every importer sees the same list, form state and
    /// subscriptions.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UserRolesViewModel : SearchViewModel<UserRoleNewModel, InvalidPagingServiceFault>, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        #region constants

        /// <summary>
        /// Used by the delete confirmation dialog, which looks up its title, statement and question
        /// strings by key.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.Users.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        #endregion

        #region fields

        private string name;
        /// <summary>
        /// Ids of the credentials picked in the form. The setter replaces the whole collection and
        /// raises change notification, so views bound to the old instance switch to the new one.
        /// </summary>
        private ObservableCollection<int> selectedCompetenceCredentials = new ObservableCollection<int>();
        /// <summary>
        /// True while the form edits SelectedUserRole rather than adding a role; Validate reads it
        /// so that the edited role may keep its own name.
        /// </summary>
        private bool isEditing;
        /// <summary>
        /// Maps a property name to its messages for INotifyDataErrorInfo. RemoveError deletes the
        /// whole key, so a key exists only while AddError has put messages there, and HasErrors
        /// just counts keys.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
        /// <summary>
        /// The current page of roles. UserRoles wraps it for binding, and notification handlers and
        /// add or delete results edit it in place instead of reloading.
        /// </summary>
        private readonly ObservableCollection<UserRoleNewModel> userRoleCollection = new ObservableCollection<UserRoleNewModel>();
        private UserRoleNewModel selectedUserRole;
        private SiteModel site;
        /// <summary>
        /// True between OnNavigatedTo and OnNavigatedFrom; while it is false, site changes and
        /// credential reloads are put off.
        /// </summary>
        private bool isNavigatedTo;
        /// <summary>
        /// Set when a site change or credential reload arrives while the view is not navigated to;
        /// OnNavigatedTo consumes it and replays SiteSelected.
        /// </summary>
        private bool needsSiteRefresh;
        private bool needsRefresh;
        private FeedbackType addUserRoleFeedbackType;
        private string addUserRoleFeedbackText;
        /// <summary>
        /// Makes Validate return early while ClearForm resets the fields, so setting Name to null
        /// does not raise a Required error.
        /// </summary>
        private bool dontValidate;
        /// <summary>
        /// Refresh passes this to UpdateSearchInfo and then resets it to null; a null value removes
        /// the SearchInfo entry.
        /// </summary>
        private string delayedSearchInfo = null;

        #endregion

        #region properies

        public ObservableCollection<IdNameNewModel> AllCompetenceCredentials { get; } = new ObservableCollection<IdNameNewModel>();

        public CollectionViewSource UserRoles { get; } = new CollectionViewSource();

        #endregion

        #region constructor

        [ImportingConstructor]
        public UserRolesViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
            : base(new[] { 20, 50, 100, 250, 500 }, 1)
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            site = lastSiteSelectedEvent.Payload;

            // Subscribed before the call below, so a site chosen later also goes through
            // SiteSelected.
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);

            UserRoles.Source = userRoleCollection;

            // isNavigatedTo is still false here, so for a non-null site this call only sets
            // needsSiteRefresh; the actual load happens at the first OnNavigatedTo.
            SiteSelected(site);

            DeleteUserRoleCommand = new DelegateCommand<UserRoleNewModel>(DeleteUserRole, CanDeleteUserRole);

            // SetProperty raises PropertyChanged before Validate runs, so the check made through
            // ObservesProperty can miss new faults; the Name setter therefore raises
            // CanExecuteChanged again after Validate.
            AddUserRoleCommand = new DelegateCommand(AddUserRole, CanAddUserRole).ObservesProperty(() => Name);

            // Editing is enabled only with a selection, which the IsEditing setter needs because
            // it copies that role into the form.
            EditUserRoleCommand = new DelegateCommand(() => IsEditing = true,
                                                     () => SelectedUserRole != null)
                                    .ObservesProperty(() => SelectedUserRole);

            UpdateUserRoleCommand = new DelegateCommand(UpdateUserRole, CanUpdateUserRole).ObservesProperty(() => Name);

            CancelUserRoleEditCommand = new DelegateCommand(() => IsEditing = false);

            AddManyCommand = new DelegateCommand(AddMany);

            // Bulk add is enabled only when the entered text is neither null nor empty.
            DoAddManyCommand = new DelegateCommand<string>(DoAddMany, s => !s.IsNullOrEmpty());

            ExportCommand = new DelegateCommand(Export);

            // Topics are matched as exact strings. RefreshUserRoles compares notification.Topic
            // with the same literals, so a topic key must be changed in both places.
            PublishSubscribeFacade.Instance.Subscribe("UserRoleAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", data =>
            {
                RefreshUserRoles(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("UserRoleUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                RefreshUserRoles(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("UserRoleDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", data =>
            {
                RefreshUserRoles(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("UserRoleUsedByUniteAssign 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                RefreshUserRoles(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("UserRoleNotUsedByUniteAssign 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                RefreshUserRoles(data);
            });

            // Messaging group and assignment role changes never edit the list directly; their
            // handlers only decide whether to set NeedsRefresh.
            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                MessagingGroupChanged(data);
            }); 

            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleAdded AE900189-461E-4813-AB98-358D0BA4BD2E", data =>
            {
                AssignmentRolesChanges(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleUpdated A776C6EB-40E9-4A63-9CF8-69804AF68BC9", data =>
            {
                AssignmentRolesChanges(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleDeleted E8BE570B-5575-4D8E-A4A1-3BC70B0E4B0F", data =>
            {
                AssignmentRolesChanges(data);
            });

            // Each credential notification reloads the whole credential list. The returned task is
            // not awaited, so the handler returns before the query finishes.
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", data =>
            {
                GetAllCompetenceCredentials(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                GetAllCompetenceCredentials(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", data =>
            {
                GetAllCompetenceCredentials(data);
            });

            // WarnAboutCompetenceCredentialsConflict acts only on this client's own user role
            // changes.
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialsConflict CCF8F918-E36B-4E76-9087-290724F92DB1", WarnAboutCompetenceCredentialsConflict);
        }

        #endregion

        #region methods

        /// <summary>
        /// Resets the form to empty with no faults or errors; it runs after a successful add, when
        /// leaving edit mode and before a bulk add. Both stores are cleared because CanAddUserRole
        /// reads the fault handler while the view reads the errors dictionary.
        /// </summary>
        private void ClearForm()
        {
            dontValidate = true;

            Name = null;

            SelectedCompetenceCredentials.Clear(); 

            ServiceFaultInfoHandler.RemoveAllFaults();

            RemoveError(nameof(Name));
            RemoveError(nameof(SelectedCompetenceCredentials));

            dontValidate = false;
        }

        /// <summary>
        /// Checks one property against its data annotations and, for Name, against the names in the
        /// loaded page. Old faults and errors for the property are removed first, so only the
        /// current value counts. Each annotation message becomes a separate fault, while the errors
        /// dictionary gets them joined by newlines as one entry. CallerMemberName makes the calling
        /// setter's name the key.
        /// </summary>
        private void Validate(object value, [CallerMemberName]string propertyName = null)
        {
            if (dontValidate)
            {
                return;
            }

            var errors = new List<ValidationResult>();

            ClearServiceFaultAndError(propertyName);

            // MemberName tells Validator which property's attributes to check; for Name these are
            // Required and MaxLength(40), so a 41-character name fails.
            var context = new ValidationContext(this) { MemberName = propertyName };
            if (!Validator.TryValidateProperty(value, context, errors))
            {
                errors.ForEach(vr => ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, vr.ErrorMessage));
                AddError(propertyName, string.Join(Environment.NewLine, errors.Select(vr => vr.ErrorMessage)), false);
            }

            // The duplicate check only sees roles on the current page and compares them
            // case-insensitively with the current culture; a duplicate rejected by the service is
            // reported through HandleResultFaults.
            if (propertyName == nameof(Name))
            {
                if (userRoleCollection.Any(item => item.Name.Equals(Name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    // While editing, the role's own name is allowed. If "Nurse" is being edited
                    // and "NURSE" is typed, it matches the selected role and no error is added;
                    // matching any other role's name still adds the duplicate error.
                    if(!(isEditing && Name.Equals(selectedUserRole?.Name, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        var duplicateMessage = $"'{Name}' already exists.";
                        ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, duplicateMessage);
                        AddError(propertyName, duplicateMessage, false);
                    }
                }
            }
        }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get;  }

        /// <summary>
        /// Removes one property's entries from both the fault handler and the errors dictionary;
        /// Validate calls it before checking again.
        /// </summary>
        public void ClearServiceFaultAndError(string propertyName)
        {
            ServiceFaultInfoHandler.RemoveFault(propertyName);
            RemoveError(propertyName);
        }

        /// <summary>
        /// Validate evaluates these attributes through Validator.TryValidateProperty, and their
        /// messages come from the localized resources.
        /// </summary>
        [Required(ErrorMessageResourceName = "UserRoles_Name_Required", ErrorMessageResourceType = typeof(LocalizationResource))]
        [MaxLength(40, ErrorMessageResourceType = typeof(LocalizationResource), ErrorMessageResourceName = "UserRoles_Name_Length_Error")]
        public string Name
        {
            get => name;

            set
            {
                // SetProperty returns false when the value does not change, so assigning the same
                // name neither validates again nor re-queries the commands.
                if (SetProperty(ref name, value))
                {
                    Validate(value);
                    AddUserRoleCommand.RaiseCanExecuteChanged();
                    UpdateUserRoleCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Only replacing the collection raises notification here; Clear and AddRange on the
        /// existing instance notify through the collection itself.
        /// </summary>
        public ObservableCollection<int> SelectedCompetenceCredentials
        {
            get => selectedCompetenceCredentials;

            set
            {
                selectedCompetenceCredentials = value;

                OnPropertyChanged(() => SelectedCompetenceCredentials);
            }
        }

        /// <summary>
        /// Entering edit mode copies the selected role's name and credential ids into the form, and
        /// leaving it clears the form. Assigning false runs ClearForm even when the form was not
        /// being edited.
        /// </summary>
        public bool IsEditing
        {
            get => isEditing;

            set
            {
                // This must come before Name is set below, so that Validate already sees isEditing
                // as true and accepts the role's current name.
                SetProperty(ref isEditing, value);

                if (isEditing)
                {
                    Name = selectedUserRole.Name;

                    // The collection is cleared and refilled rather than replaced, so bindings to
                    // the existing instance see the new ids.
                    SelectedCompetenceCredentials.Clear();
                    SelectedCompetenceCredentials.AddRange(selectedUserRole.CompetenceCredentials.Select(x => x.Id));
                }
                else
                {
                    ClearForm();
                }
            }
        }

        /// <summary>
        /// Only DeleteUserRoleCommand is re-queried here; EditUserRoleCommand observes this
        /// property by itself.
        /// </summary>
        public UserRoleNewModel SelectedUserRole
        {
            get => selectedUserRole;
            set
            {
                selectedUserRole = value;
                OnPropertyChanged(() => SelectedUserRole);
                DeleteUserRoleCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// RemoveError deletes keys instead of leaving empty lists, so any key left means an error
        /// is present.
        /// </summary>
        public bool HasErrors => errors.Keys.Count > 0;

        public FeedbackType AddUserRoleFeedbackType
        {
            get => addUserRoleFeedbackType;
            set
            {
                addUserRoleFeedbackType = value;
                OnPropertyChanged(() => AddUserRoleFeedbackType);
            }
        }

        public string AddUserRoleFeedbackText
        {
            get => addUserRoleFeedbackText;
            set
            {
                addUserRoleFeedbackText = value;
                OnPropertyChanged(() => AddUserRoleFeedbackText);
            }
        }

        /// <summary>
        /// Handlers set this when a remote change cannot be applied to the loaded page; Search
        /// clears it when a new load starts.
        /// </summary>
        public bool NeedsRefresh
        {
            get => needsRefresh;
            set
            {
                needsRefresh = value;
                OnPropertyChanged(() => NeedsRefresh);
            }
        }

        #endregion

        #region commands

        public DelegateCommand AddUserRoleCommand { get; }

        public DelegateCommand EditUserRoleCommand { get; }

        public DelegateCommand UpdateUserRoleCommand { get; }

        public DelegateCommand CancelUserRoleEditCommand { get; }

        public DelegateCommand<UserRoleNewModel> DeleteUserRoleCommand { get; private set; }

        public DelegateCommand AddManyCommand { get; }

        public DelegateCommand<string> DoAddManyCommand { get; }

        public DelegateCommand ExportCommand { get; }
        #endregion

        #region public methods

        /// <summary>
        /// Forwards the text to the base class's search command, which leads to Search and then
        /// Refresh.
        /// </summary>
        public void OnUserRoleSearch(string searchArgument)
        {
            SearchQueryCommand.Execute(searchArgument);
        }

        /// <summary>
        /// Stores the site and, for a non-null site, reloads the credentials and the first page of
        /// roles. Before navigation it only sets needsSiteRefresh; a null site is stored and
        /// triggers nothing.
        /// </summary>
        public void SiteSelected(SiteModel obj)
        {
            site = obj;

            if (site != null)
            {
                if (!isNavigatedTo)
                {
                    needsSiteRefresh = true;
                    return;
                }

                GetAllCompetenceCredentials();

                // An empty NotificationData has no Topic, so RefreshUserRoles takes its reload
                // branch.
                RefreshUserRoles(new NotificationData());
            }
        }

        /// <summary>
        /// Returns an empty list rather than null for a null or unknown name, so bindings always
        /// get something they can enumerate.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && errors.ContainsKey(propertyName) ? errors[propertyName] : new List<string>();
        }

        /// <summary>
        /// Takes a property expression such as () =&gt; Name; a body that is not a member access
        /// yields false.
        /// </summary>
        public bool HasError<T>(Expression<Func<T>> ex)
        {
            if (ex.Body is MemberExpression memberExpression)
            {
                var propertyName = memberExpression.Member.Name;
                return errors.ContainsKey(propertyName) && errors[propertyName].Count > 0;
            }

            return false;
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Replays a site change that arrived while the view was away, so the lists load on the
        /// first navigation and again after any change made in between.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            isNavigatedTo = true;

            if (needsSiteRefresh)
            {
                needsSiteRefresh = false;
                SiteSelected(site);
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Clears the shown faults but keeps the loaded data; site changes from now on wait until
        /// OnNavigatedTo.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            isNavigatedTo = false;
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        public void OnUsersNavigation(string obj)
        {
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        #endregion

        #region internal methods

        /// <summary>
        /// A fresh load replaces whatever remote changes NeedsRefresh stood for, so the flag is
        /// cleared before the query starts.
        /// </summary>
        protected override Task<Tuple<IEnumerable<UserRoleNewModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            NeedsRefresh = false;

            ServiceFaultInfoHandler.RemoveAllFaults();

            return SearchAsync(pattern, searchState);
        }

        /// <summary>
        /// Builds the next paging state from the reply: Index moves forward by the number of items
        /// returned, at most BatchCount. With Index 0, batch 20 and 7 items returned, the next
        /// Index is 7 and Count is 7. Any exception gives an empty page with an empty state of the
        /// same batch size.
        /// </summary>
        private async Task<Tuple<IEnumerable<UserRoleNewModel>, SearchStateModel>> SearchAsync(string pattern, SearchStateModel searchState)
        {
            try
            {
                var query = new UserRoleQuery { IncludeOnCallRoleAndResponseTeamOrganizationsAndCompetenceCredentials = true, Index = searchState.Index, BatchCount = searchState.BatchCount };

                var result = await CommandFacade.SendQuery<UserRoleQueryResult>(query);
                var entities = Mapper.Map<IEnumerable<UserRoleNewModel>>(result.Items);
                var state = new SearchStateModel
                {
                    BatchCount = result.BatchCount,
                    Index = result.Index + Math.Min(result.BatchCount, result.Items.Count()),
                    Count = result.Items.Count(),
                    TotalCount = result.TotalCount
                };

                return new Tuple<IEnumerable<UserRoleNewModel>, SearchStateModel>(entities, state);
            }
            catch
            {
                return new Tuple<IEnumerable<UserRoleNewModel>, SearchStateModel>(Enumerable.Empty<UserRoleNewModel>(), SearchStateModel.Empty(searchState.BatchCount));
            }
        }

        /// <summary>
        /// Updates the search info first, then swaps the whole page into the bound collection.
        /// </summary>
        protected override void Refresh(IEnumerable<UserRoleNewModel> items, SearchStateModel state)
        {
            UpdateSearchInfo(delayedSearchInfo);
            delayedSearchInfo = null;

            userRoleCollection.Clear();
            userRoleCollection.AddRange(items);
        }

        /// <summary>
        /// Shows the message as an info fault under the "SearchInfo" key, or removes that entry
        /// when the message is null or empty.
        /// </summary>
        private void UpdateSearchInfo(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                ServiceFaultInfoHandler.AddFaultIfNecessary("SearchInfo", ServiceFaultKind.Info, message, true);
            }
            else
            {
                ServiceFaultInfoHandler.RemoveFault("SearchInfo");
            }
        }

        /// <summary>
        /// Applies a user role notification. No topic means a full reload. The in-use topics only
        /// flip InUseByUniteAssign on loaded roles, even for this client's own changes. Other
        /// topics raised by this client are ignored because their results are already applied
        /// locally. A delete from elsewhere removes the matching loaded roles and adjusts the
        /// counts, and any other topic sets NeedsRefresh.
        /// </summary>
        private void RefreshUserRoles(NotificationData data)
        {
            if (string.IsNullOrEmpty(data.Topic))
            {
                // The assignment inside the call clears the search box and passes the empty string
                // as the search argument.
                SearchQueryCommand.Execute(SearchText = string.Empty);
                return;
            }

            var notification = UserRoleNotification.Parse(data);

            if (notification.Topic == "UserRoleNotUsedByUniteAssign 3151B694-9B0D-4CDC-83D7-D401D9CB49C2")
            {
                foreach (var item in userRoleCollection.Where(item => notification.UserRoleIds.Contains(item.Id)))
                {
                    item.InUseByUniteAssign = false;
                }

                return;
            }

            if (notification.Topic == "UserRoleUsedByUniteAssign 3151B694-9B0D-4CDC-83D7-D401D9CB49C2")
            {
                foreach (var item in userRoleCollection.Where(item => notification.UserRoleIds.Contains(item.Id)))
                {
                    item.InUseByUniteAssign = true;
                }

                return;
            }

            // avoid reloading if it's a result of this client did a deletion
            if (data.OriginatorId == ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                return;
            }

            // Count and Index drop by the number of roles removed from this page, TotalCount by
            // all ids in the notification. If ids 4 and 9 are deleted and only 4 is loaded, Count
            // and Index fall by 1 and TotalCount by 2.
            if (notification.Topic == "UserRoleDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
            {
                var roles = userRoleCollection.Where(item => notification.UserRoleIds.Contains(item.Id)).ToList();

                if (roles.Any())
                {
                    roles.ForEach(ur => userRoleCollection.Remove(ur));
                    
                    ServiceFaultInfoHandler.AddFault("SearchInfo", ServiceFaultKind.Info, LocalizationResource.UserRoles_External_Removal);

                    SearchState.Count -= roles.Count;
                    SearchState.Index -= roles.Count;
                }

                SearchState.TotalCount -= notification.UserRoleIds.Count();

                // The counters are changed on the existing object, so notification is raised by
                // name to make bindings read them again.
                OnPropertyChanged(nameof(SearchState));

                return;
            }

            NeedsRefresh = true;
        }

        /// <summary>
        /// Sets NeedsRefresh only for a messaging group update that lists affected discipline
        /// assignment role ids; NullAsEmpty treats a missing list as empty.
        /// </summary>
        private void MessagingGroupChanged(NotificationData data)
        {
            var notification = MessagingGroupNotification.Parse(data);

            if (notification.Topic == "MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A")
            {
                if(notification.DisciplineAssignmentRoleIdsAffected.NullAsEmpty().Any())
                {
                    NeedsRefresh = true;
                }
            }
        }

        /// <summary>
        /// Sets NeedsRefresh when any listed assignment role type equals 3; other types or a
        /// missing list leave the page as it is.
        /// </summary>
        private void AssignmentRolesChanges(NotificationData data)
        {
            var assignmentNotification = AssignmentRoleNotification.Parse(data);

            if (assignmentNotification.AssignmentRoleTypes.NullAsEmpty().Any(type => type == 3))
            {
                NeedsRefresh = true;
            }
        }

        /// <summary>
        /// Enabled only when Name is non-empty and neither Name nor SelectedCompetenceCredentials
        /// has a recorded fault, so any validation or server error on Name blocks both add and
        /// update.
        /// </summary>
        private bool CanAddUserRole()
        {
            return
                !string.IsNullOrEmpty(Name) &&
                !ServiceFaultInfoHandler.GetFaults(nameof(Name)).Any() &&
                !ServiceFaultInfoHandler.GetFaults(nameof(SelectedCompetenceCredentials)).Any();
        }

        /// <summary>
        /// Same rules as adding, plus a selected role to update.
        /// </summary>
        private bool CanUpdateUserRole()
        {
            return SelectedUserRole != null && CanAddUserRole();
        }

        private void AddUserRole()
        {
            // The name is trimmed before sending, and the credential ids are copied with ToList so
            // later changes in the form do not change the command.
            var command = new UserRoleAddCommand
            { 
                Name = Name.Trim(),  
                CompetenceCredentialIds = selectedCompetenceCredentials.ToList() 
            };

            ExecuteAddCommand(command);
        }

        /// <summary>
        /// Sends an add or add-many command and handles the reply on the UI context. A fault in the
        /// reply goes to HandleResultFaults and an exception to HandleTaskException. On success a
        /// single add is inserted at the top of the page when possible; otherwise the search
        /// reloads.
        /// </summary>
        private void ExecuteAddCommand(Command addOrAddManyCommand)
        {
            ClearFeedback();

            IsBusy = true;

            CommandFacade.Instance.SendCommand(addOrAddManyCommand).ContinueWith(task =>
            {
                // The label only appears in error messages, so bulk and single adds can be told
                // apart there.
                var operation = addOrAddManyCommand is UserRoleAddManyCommand ? "Add Roles" : "Add Role";

                if (!task.IsFaulted)
                {
                    var result = task.Result;

                    if (result.IsFaulted)
                    {
                        HandleResultFaults(operation, result.ServiceFault);
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // A role can be placed locally only when the first page is shown with
                            // no search text and a single role was added; in all other cases its
                            // position is unknown, so the list reloads. The new role takes the
                            // form values, which is why ClearForm runs only after it is built.
                            if (SearchState.First == 1 && string.IsNullOrEmpty(SearchText) && addOrAddManyCommand is UserRoleAddCommand)
                            {
                                var newUserRole = new UserRoleNewModel
                                {
                                    Id = result.Id,
                                    Timestamp = result.TimeStamp,
                                    Name = Name,
                                    CompetenceCredentials = AllCompetenceCredentials.Where(ur => selectedCompetenceCredentials.Contains(ur.Id)).ToList()
                                };

                                userRoleCollection.Insert(0, newUserRole);

                                // Each counter grows by one, matching the one inserted role.
                                SearchState.TotalCount++;
                                SearchState.Count++;
                                SearchState.Index++;

                                OnPropertyChanged(nameof(SearchState));

                                ClearForm();

                                UpdateSearchInfo(LocalizationResource.UserRoles_Inserted_New_Record_To_Top_Of_List);
                                return;
                            }

                            SearchQueryCommand.Execute(SearchText = string.Empty);
                        });
                    }
                }
                else
                {
                    HandleTaskException(operation, task.Exception);
                }

                // This runs right after BeginInvoke queues the success work, so IsBusy can be
                // cleared before that work has run.
                IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Sends the form values for the selected role together with its Timestamp. On success the
        /// selected role is updated in place when it is still the same id, or the list reloads;
        /// either way edit mode ends and the form is cleared.
        /// </summary>
        private void UpdateUserRole()
        {
            ClearFeedback();

            var command = new UserRoleUpdateCommand
            {
                Id = SelectedUserRole.Id,
                Timestamp = SelectedUserRole.Timestamp,
                Name = Name.Trim(),
                CompetenceCredentialIds = selectedCompetenceCredentials.ToList() 
            };

            IsBusy = true;

            CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    var result = task.Result;

                    if (result.IsFaulted)
                    {
                        HandleResultFaults("Update Role", result.ServiceFault);
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // The selection may change while the command is pending; comparing Id
                            // makes sure the reply is applied only to the role it was sent for.
                            if (SelectedUserRole != null && SelectedUserRole.Id == task.Result.Id)
                            {
                                SelectedUserRole.Name = Name;
                                SelectedUserRole.Timestamp = task.Result.TimeStamp;
                                SelectedUserRole.CompetenceCredentials = AllCompetenceCredentials.Where(ur => selectedCompetenceCredentials.Contains(ur.Id)).ToList();
                            }
                            else
                            {
                                SearchQueryCommand.Execute(SearchText = string.Empty); 
                            }

                            IsEditing = false;
                        });
                    }
                }
                else
                {
                    HandleTaskException("Update Role", task.Exception);
                }

                IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Turns an exception into feedback text. Known exceptions get the facade's statement, and
        /// others get a generic message naming the operation, such as "Update Role". The feedback
        /// type is set to Error in both cases.
        /// </summary>
        private void HandleTaskException(string operation, Exception exception)
        {
            IFacadeBase facade = CommandFacade.Instance;

            var exceptionInformation = facade.CheckForKnownExceptions(exception);

            if (!exceptionInformation.IsKnown)
            {
                AddUserRoleFeedbackText = string.Format(Facades.Resources.LocalizationResource.ResourceManager.GetStringSafe("Facade_UnexpectedError_When_Performing_X_Statement"), operation);
            }
            else
            {
                AddUserRoleFeedbackText = facade.GetFacadeExceptionStatement(exceptionInformation);
            }

            AddUserRoleFeedbackType = FeedbackType.Error;
        }

        /// <summary>
        /// A uniqueness conflict on Name, or an in-use fault, is shown on the Name field, which
        /// disables add and update through CanAddUserRole. Any other fault, including a uniqueness
        /// conflict on another property, goes to the facade's general handling.
        /// </summary>
        private void HandleResultFaults(string operation, ServiceFault serviceFault)
        {
            if (serviceFault is PropertyNotUniqueServiceFault propertyNotUniqueFault)
            {
                if (propertyNotUniqueFault.PropertyName == nameof(Name))
                {
                    ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Name), ServiceFaultKind.Error, string.Format(LocalizationResource.UserRoles_Name_Duplicate, propertyNotUniqueFault.ConflictingIdentifiers), false);
                    return;
                }
            }
            else if (serviceFault is ObjectInUseServiceFault)
            {
                ServiceFaultInfoHandler.AddFaultIfNecessary(nameof(Name), ServiceFaultKind.Error, LocalizationResource.UserRoles_Name_IsInUse_Was_Not_Deleted, false);
                return;
            }

            IFacadeBase facade = CommandFacade.Instance;
            facade.HandleKnownAndUnknownServiceFaults(serviceFault, operation);
        }

        /// <summary>
        /// Deleting needs a role with a positive Id that is not flagged as in use.
        /// </summary>
        private bool CanDeleteUserRole(UserRoleNewModel model)
        {
            return model != null && model.Id > 0 && !model.InUseByUniteAssign;
        }

        /// <summary>
        /// Asks for confirmation and sends the delete only on yes. On success the model is removed
        /// and Count, TotalCount and Index each drop by one; faults and exceptions are handled as
        /// for add and update. Existing faults are cleared first so old messages do not stay next
        /// to the result.
        /// </summary>
        private void DeleteUserRole(UserRoleNewModel model)
        {
            ServiceFaultInfoHandler.RemoveAllFaults();

            CommonDialogHelpers.ShowConfirmationDialog(resourceManager,
                                                        "UserRoles_DeleteUserRole_Title",
                                                        "UserRoles_DeleteUserRole_Statement",
                                                        "UserRoles_DeleteUserRole_Question",
                                                        result =>
            {
                // A closed dialog (null) and a "no" answer (false) both skip the delete.
                if (result.HasValue && result.Value)
                {
                    var command = new UserRoleDeleteCommand(model.Id);

                    CommandFacade.Instance.SendCommand(command).ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            if (!task.Result.IsFaulted)
                            {
                                userRoleCollection.Remove(model);

                                SearchState.Count--;
                                SearchState.TotalCount--;
                                SearchState.Index--;

                                OnPropertyChanged(nameof(SearchState));
                                return;
                            }

                            HandleResultFaults("Delete Role", task.Result.ServiceFault);
                            return;
                        }

                        HandleTaskException("Delete Role", task.Exception);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            });
        }

        /// <summary>
        /// ErrorsChanged is raised only if an entry was actually removed.
        /// </summary>
        private void RemoveError(string propertyName)
        {
            if (errors.ContainsKey(propertyName))
            {
                errors.Remove(propertyName);
                RaiseErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Exact duplicate messages are ignored. Errors go first in the list and raise
        /// ErrorsChanged; warnings are appended without the event, so they appear only the next
        /// time that property's errors are announced.
        /// </summary>
        private void AddError(string propertyName, string error, bool isWarning)
        {
            if (!errors.ContainsKey(propertyName))
            {
                errors[propertyName] = new List<string>();
            }

            if (!errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    errors[propertyName].Add(error);
                }
                else
                {
                    errors[propertyName].Insert(0, error);
                    RaiseErrorsChanged(propertyName);
                }
            }
        }

        private void ClearFeedback()
        {
            // Both calls only queue work, so the reset takes effect after the caller has moved on.
            Dispatcher.BeginInvoke(
                () =>
                    {
                        // In case we get called within Dispatcher.CurrentDispatcher - call scheduler
                        Dispatcher.BeginInvoke(
                            () =>
                                {
                                    AddUserRoleFeedbackType = FeedbackType.Progress;
                                    AddUserRoleFeedbackText = string.Empty;
                                });
                    });
        }

        /// <summary>
        /// Reloads all credentials, ordered by name with NaturalSortComparer, while keeping the
        /// form's selection. Nothing loads before navigation. A delete notification drops the
        /// deleted ids from the selection and from each loaded role, any other notification sets
        /// NeedsRefresh, and a call without data, as from SiteSelected, only reloads.
        /// </summary>
        private async Task GetAllCompetenceCredentials(NotificationData data = null)
        {
            if (!isNavigatedTo)
            {
                needsSiteRefresh = true;
                return;
            }

            // remeber selected competence credentials
            var selected = new ObservableCollection<int>(selectedCompetenceCredentials);

            // get all competence credentials for site
            var query = new CompetenceCredentialQuery { IncludeAssignmentRoleOrganizations = false };

            // The selection was copied before this await, so it reflects the form at the time of
            // the call.
            var result = await CommandFacade.SendQuery<CompetenceCredentialQueryResult>(query);

            AllCompetenceCredentials.Clear();
            AllCompetenceCredentials.AddRange(result.Items.OrderBy(item => item.Name, new NaturalSortComparer())
                .Select(item => new IdNameNewModel { Id = item.Id, Name = item.Name }));

            if (data?.Topic == "CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
            {
                var notification = CompetenceCredentialNotification.Parse(data);

                // remove deleted credentials from selected list
                notification.CompetenceCredentialIds.ForEach(deleted => { selected.Remove(deleted); });

                // remove credentials from user roles list
                userRoleCollection.ForEach(ur => ur.CompetenceCredentials.RemoveWhere(item => notification.CompetenceCredentialIds.Contains(item.Id)));
            }
            else if (data != null)
            {
                //if an update occurred, but it is not a delete, it might be an add/update, they are not operations we do in this context
                NeedsRefresh = true;
            }

            // The collection is replaced rather than cleared, so the view gets the pruned
            // selection through the setter's notification.
            SelectedCompetenceCredentials = selected;
        }

        /// <summary>
        /// Only this client's own changes to an entity of type "UserRole" lead to a warning, which
        /// CompetenceCredentialsViewModel shows.
        /// </summary>
        private void WarnAboutCompetenceCredentialsConflict(NotificationData data)
        {
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                return;
            }

            var notification = AssignmentAreasNotification.Parse(data);
            if (notification.ChangedEntityType != "UserRole")
            {
                return;
            }

            CompetenceCredentialsViewModel.WarnAboutCompetenceCredentialsConflict(notification);
        }

        private void AddMany()
        {
            ClearForm();
        }

        /// <summary>
        /// Splits on Environment.NewLine, trims each line and drops blank ones: "A\r\n  \r\n B "
        /// gives ["A", "B"]. The names are then sent as one add-many command.
        /// </summary>
        private void DoAddMany(string userRoleList)
        {
            var names = userRoleList.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .ToArray();

            var command = new UserRoleAddManyCommand(names);

            ExecuteAddCommand(command);
        }

        private void Export()
        {
            // The default file name includes the current local time, down to seconds.
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                FileName = $"UserRoles-{DateTime.Now:yyyy-MM-ddTHHmmss}",
                DefaultExt = ".txt",
                Filter = "Text Files (.txt)|*.txt|All Files (*.*)|*.*",
                FilterIndex = 1
            };

            if (saveFileDialog.ShowDialog().GetValueOrDefault())
            {
                ExportAsync(saveFileDialog);
            }
        }

        /// <summary>
        /// Fetches every role in one batch of int.MaxValue without in-use data and writes one name
        /// per line, overwriting the chosen file. Export does not await this task.
        /// </summary>
        private static async Task ExportAsync(Microsoft.Win32.SaveFileDialog saveFileDialog)
        {
            var query = new UserRoleQuery
            {
                BatchCount = int.MaxValue,
                DontIncludeInUseInformation = true
            };

            var result = await CommandFacade.SendQuery<UserRoleQueryResult>(query);

            System.IO.File.WriteAllText(saveFileDialog.FileName, String.Join(Environment.NewLine, result.UserRoles.Select(item => item.Name)));
        }

        #endregion

        #region events

        /// <summary>
        /// Raised through RaiseErrorsChanged whenever RemoveError removes an entry or AddError adds
        /// an error, but not when it adds a warning.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #endregion    
    }
}
