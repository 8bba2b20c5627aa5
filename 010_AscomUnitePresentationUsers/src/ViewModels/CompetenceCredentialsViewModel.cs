using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facade.NewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.CommandResults;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using AutoMapper;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using ResourceLocalizationResource = Ascom.Unite.Presentation.Users.Resources.LocalizationResource;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// Data model for the Competence credentials view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CompetenceCredentialsViewModel :
        SearchViewModel<CompetenceCredentialNewModel, InvalidPagingServiceFault>,
        INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Busy waiter instance for controlling the busy indicator.
        /// </summary>
        private readonly BusyWaiter busyWaiter = new BusyWaiter(false);

        /// <summary>
        /// The resource manager instance of the display textes.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.Users.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// The errors in the credential editor dialog.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// The collection of credential types, shown in the drop-down.
        /// </summary>
        public ObservableCollection<IdNameNewModel> AllCredentialTypes { get; } = new ObservableCollection<IdNameNewModel>();

        /// <summary>
        /// The collection of user roles for the new credential type, shown in the drop-down.
        /// </summary>
        public ObservableCollection<IdNameNewModel> AllUserRoles { get; } = new ObservableCollection<IdNameNewModel>();

        /// <summary>
        /// Gets the view source of the listed competence credentials.
        /// </summary>
        public CollectionViewSource CompetenceCredentials { get; } = new CollectionViewSource();

        /// <summary>
        /// The collection of user roles to be granted for the new competence credential, selected in the drop-down.
        /// </summary>
        private ObservableCollection<int> selectedUserRoles = new ObservableCollection<int>();

        /// <summary>
        /// The name text box content.
        /// </summary>
        private string name;

        /// <summary>
        /// The abbreviation text box content.
        /// </summary>
        private string abbreviation;

        /// <summary>
        /// The type text box content.
        /// </summary>
        private string type;

        /// <summary>
        /// A flag indicating whether the credential being selected should be edited or just viewed.
        /// </summary>
        private bool isEditing;

        /// <summary>
        /// The user role being selected to be edited or just viewed.
        /// </summary>
        private CompetenceCredentialNewModel selectedCompetenceCredential;

        /// <summary>
        /// The site in focus before entering this node.
        /// </summary>
        private SiteModel site;

        /// <summary>
        /// The busy message of the busy indicator.
        /// </summary>
        private string busyMessage = "Please wait...";

        /// <summary>
        /// A flag indicating whether the view is currently visible.
        /// </summary>
        private bool isNavigatedTo;

        /// <summary>
        /// A flag indicating whether the site selection was changed while not currently being shown, and the actual refresh must be triggered
        /// when this changes.
        /// </summary>
        private bool needsSiteRefresh;

        /// <summary>
        /// A flag indicating whether the view should be refreshed because external things changed.
        /// </summary>
        private bool needsRefresh;

        /// <summary>
        /// The search information message to be shown on the next refresh.
        /// </summary>
        private string delayedSearchInfo;

        /// <summary>
        /// The aggregated collection for the list.
        /// </summary>
        private readonly ObservableCollection<CompetenceCredentialNewModel> competenceCredentialCollection =
            new ObservableCollection<CompetenceCredentialNewModel>();

        /// <summary>
        /// The feedback type of the feedback widget that shows messages during the editing of a competence credential.
        /// </summary>
        private FeedbackType addCredentialFeedbackType;

        /// <summary>
        /// The text of the feedback widget that shows messages during the editing of a competence credential.
        /// </summary>
        private string addCredentialFeedbackText;

        /// <summary>
        /// A flag indicating that being in the middle of updating a competence credential, the validation should not be performed at that time.
        /// </summary>
        private bool dontValidate;

        /// <summary>
        /// Used during the import to ensure that no conflict message is shown while the import result dialog is open.
        /// </summary>
        private bool protectSuccessfullImportDialog;

        /// <summary>
        /// The delayed conflict notification.
        /// </summary>
        private AssignmentAreasNotification delayedConflictNotification;

        /// <summary>
        /// The delayed message timer.
        /// </summary>
        private Timer delayedMessageTimer;

        private bool justAddedAnItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompetenceCredentialsViewModel"/> class. Setting up properties and commands.
        /// </summary>
        [ImportingConstructor]
        public CompetenceCredentialsViewModel(
            IEventAggregator eventAggregator,
            LastSiteSelectedEvent lastSiteSelectedEvent)
            : base(new[] { 20, 50, 100, 250, 500 }, 1)
        {
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            this.site = lastSiteSelectedEvent.Payload;
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.SiteSelected);

            this.CompetenceCredentials.Source = this.competenceCredentialCollection;

            // This runs before the commands below exist. It is safe only because the view is not
            // yet navigated to, so SiteSelected just sets the refresh flag.
            this.SiteSelected(this.site);

            // Wire up commands.

            // Delete command, bound to the Delete button next to a credential that is being listed.
            this.DeleteCompetenceCredentialCommand = new DelegateCommand<CompetenceCredentialNewModel>(this.DeleteCredential, this.CanDeleteCredential);

            // Add command, bound to the Add button on the Add tab on the right.
            this.AddCompetenceCredentialCommand = new DelegateCommand(
                    this.AddCompetenceCredential,
                    this.CanAddCompetenceCredential)
                .ObservesProperty(() => this.Name)
                .ObservesProperty(() => this.Abbreviation)
                .ObservesProperty(() => this.Type)
                .ObservesProperty(() => this.SelectedUserRoles);

            // Edit command, bound to the Edit toggle button next to a credential that is being listed.
            this.EditCompetenceCredentialCommand = new DelegateCommand(
                    () =>
                    {
                        this.IsEditing = true;
                    }, () => this.SelectedCompetenceCredential != null)
                .ObservesProperty(() => this.SelectedCompetenceCredential);

            // Update command, bound to the Save button of the Edit editor form.
            this.UpdateCompetenceCredentialCommand = new DelegateCommand(
                    this.UpdateCredential,
                    this.CanUpdateCredential)
                .ObservesProperty(() => this.Name)
                .ObservesProperty(() => this.Abbreviation)
                .ObservesProperty(() => this.Type)
                .ObservesProperty(() => this.SelectedUserRoles);

            // Cancel edit command, bound to the Cancel button of the Edit editor form.
            this.CancelCompetenceCredentialEditCommand = new DelegateCommand(() =>
            {
                this.IsEditing = false;
            });

            //
            // Subscribe to the publish/subscribe facade, to be able to
            // inspect other clients' change notifications and update this
            // screen accordingly.
            //
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", data =>
            {
                this.RefreshCompetenceCredentials(data);
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                this.RefreshCompetenceCredentials(data);
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", data =>
            {
                this.RefreshCompetenceCredentials(data);
            }, false);

            // Type and role notifications reload only the drop-down sources. The credential list
            // itself is left unchanged.
            PublishSubscribeFacade.Instance.Subscribe("CredentialTypeAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", data =>
            {
                this.GetAllCompetenceCredentialTypes();
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("CredentialTypeDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", data =>
            {
                this.GetAllCompetenceCredentialTypes();
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("UserRoleAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", data =>
            {
                this.GetAllUserRoles(data);
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("UserRoleUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                this.GetAllUserRoles(data);
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("UserRoleDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", data =>
            {
                this.GetAllUserRoles(data);
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("UserRoleUsedByUniteAssign 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data =>
            {
                this.GetAllUserRoles(data);
            }, false);

            // Conflict notifications go to a separate handler that shows a dialog instead of
            // refreshing the list.
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialsConflict CCF8F918-E36B-4E76-9087-290724F92DB1", this.WarnAboutCompetenceCredentialsConflict, false);
        }

        /// <summary>
        /// The error notifier event belonging to the <see cref="INotifyDataErrorInfo"/> interface.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets credential service fault information handler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }

        /// <summary>
        /// Gets the command for adding a new competence credential.
        /// </summary>
        public DelegateCommand AddCompetenceCredentialCommand { get; }

        /// <summary>
        /// Gets the command for editing an existing competence credential.
        /// </summary>
        public DelegateCommand EditCompetenceCredentialCommand { get; }

        /// <summary>
        /// Gets the command for updating an existing competence credentials data.
        /// </summary>
        public DelegateCommand UpdateCompetenceCredentialCommand { get; }

        /// <summary>
        /// Gets the command for ending the editing of an existing competence credential without performing an update to it.
        /// </summary>
        public DelegateCommand CancelCompetenceCredentialEditCommand { get; }

        /// <summary>
        /// Gets the command for deleting an existing competence credential.
        /// </summary>
        public DelegateCommand<CompetenceCredentialNewModel> DeleteCompetenceCredentialCommand { get; private set; }

        /// <summary>
        /// Gets busy waiter instance of the view representing the busy state of the view.
        /// </summary>
        public BusyWaiter BusyWaiter => this.busyWaiter;

        /// <summary>
        /// Gets or sets busy message showed on the busy indicator.
        /// </summary>
        public string BusyMessage
        {
            get
            {
                return this.busyMessage;
            }

            set
            {
                this.SetProperty(ref this.busyMessage, value);
            }
        }

        /// <summary>
        /// Gets and sets the name of the new credential.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ResourceLocalizationResource), ErrorMessageResourceName = "CompetenceCredentials_Name_Required")]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (this.SetProperty(ref this.name, value))
                {
                    this.Validate(value);
                }
            }
        }

        /// <summary>
        /// Gets and sets the abbreviation of the new credential.
        /// </summary>
        public string Abbreviation
        {
            get
            {
                return this.abbreviation;
            }

            set
            {
                if (this.SetProperty(ref this.abbreviation, value))
                {
                    this.Validate(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the new credential.
        /// </summary>
        public string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                if (this.SetProperty(ref this.type, value))
                {
                    this.Validate(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the user roles to be granted by the credential.
        /// </summary>
        public ObservableCollection<int> SelectedUserRoles
        {
            get
            {
                return this.selectedUserRoles;
            }

            set
            {
                this.selectedUserRoles = value;
                this.OnPropertyChanged(() => this.SelectedUserRoles);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected credential is in edit mode.
        /// When switching on the edit mode, the editor form fills up with the data of the current selected credential.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }

            set
            {
                // ClearFeedback and the refill below run even when the value did not change.
                // Setting IsEditing true twice reloads the form from the selected credential.
                this.SetProperty(ref this.isEditing, value);
                this.ClearFeedback();

                if (this.isEditing)
                {
                    // Just opened the credential editor. Filling in the editor fields.
                    this.Name = this.selectedCompetenceCredential.Name;
                    this.Abbreviation = this.selectedCompetenceCredential.Abbreviation;
                    this.Type = this.selectedCompetenceCredential.Type;
                    // The selected roles collection is refilled in place rather than replaced. No
                    // property change is raised here, so the commands observing SelectedUserRoles
                    // are not re-evaluated by this step.
                    this.SelectedUserRoles.Clear();
                    this.SelectedUserRoles.AddRange(this.selectedCompetenceCredential.UserRoles.Select(x => x.Id));
                }
                else
                {
                    // Just closed the credential editor. Clearing all error messages in the editor form.
                    this.ClearForm();
                }
            }
        }

        /// <summary>
        /// Clears the credential editor form.
        /// </summary>
        private void ClearForm()
        {
            // Validation is suppressed while the fields are reset. Otherwise setting Name to null
            // would raise a "required" error on an empty form.
            this.dontValidate = true;
            this.Name = null;
            this.Abbreviation = null;
            this.Type = null;
            this.SelectedUserRoles.Clear();
            this.ServiceFaultInfoHandler.RemoveAllFaults();

            this.RemoveError(nameof(this.Name));
            this.RemoveError(nameof(this.Abbreviation));
            this.RemoveError(nameof(this.Type));
            this.RemoveError(nameof(this.SelectedUserRoles));
            this.dontValidate = false;
        }

        /// <summary>
        /// Validates a single field of a competence credential.
        /// </summary>
        /// <param name="value">The current value.</param>
        /// <param name="propertyName">Name of the property.</param>
        private void Validate(object value, [CallerMemberName] string propertyName = null)
        {
            if (this.dontValidate)
            {
                return;
            }

            var results = new List<ValidationResult>();
            // Earlier faults for this property are cleared first, including server uniqueness
            // faults, so editing a field removes a stale duplicate message.
            this.ClearServiceFaultAndError(propertyName);

            // This applies the data annotation attributes. Only Name has one here, so Abbreviation
            // and Type rely on the checks below.
            if (!Validator.TryValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName }, results))
            {
                results.ForEach(vr => this.ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, vr.ErrorMessage));
                this.AddError(propertyName, string.Join(Environment.NewLine, results.Select(vr => vr.ErrorMessage)));
            }

            if (propertyName == "Name" && !this.Name.IsNullOrEmpty())
            {
                // The duplicate check only sees credentials loaded in the list, compared
                // case-insensitively in the current culture. Duplicates outside the loaded page
                // are caught by the server as PropertyNotUniqueServiceFault.
                if (this.competenceCredentialCollection.Any(item => item.Name.Equals(this.Name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    // This check must not stop when the current credential is being edited checking the same unmodified name.
                    if (!this.isEditing || !this.Name.Equals(this.selectedCompetenceCredential?.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var errorMessage = $"'{this.Name}' already exists.";
                        this.ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, errorMessage);
                        this.AddError(propertyName, errorMessage);
                    }
                }
            }

            if (propertyName == "Abbreviation" && !this.Abbreviation.IsNullOrEmpty())
            {
                // Empty abbreviations in the list are skipped, so several credentials may have no
                // abbreviation.
                if (this.competenceCredentialCollection.Any(item => !item.Abbreviation.IsNullOrEmpty() && item.Abbreviation.Equals(this.Abbreviation, StringComparison.CurrentCultureIgnoreCase)))
                {
                    // This check must not stop when the current credential is being edited checking the same unmodified abbreviation.
                    if (!this.isEditing || !this.Abbreviation.Equals(this.selectedCompetenceCredential?.Abbreviation, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var errorMessage = $"'{this.Abbreviation}' already exists.";
                        this.ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, errorMessage);
                        this.AddError(propertyName, errorMessage);
                    }
                }
            }

            // Type is limited to 15 characters, checked before trimming. For example, a
            // 15-character value plus a trailing space is rejected here.
            if (propertyName == "Type" && this.Type != null && this.Type.Length > 15)
            {
                var errorMessage = $"Type is too long.";
                this.ServiceFaultInfoHandler.AddFault(propertyName, ServiceFaultKind.Error, errorMessage);
                this.AddError(propertyName, errorMessage);
            }

            // The commands observe the validated properties, but they were re-evaluated before the
            // faults above changed, so they are re-evaluated once more now.
            this.AddCompetenceCredentialCommand?.RaiseCanExecuteChanged();
            this.UpdateCompetenceCredentialCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Clears all service fault and local error information of the specified property(s).
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property which errors and faults should be removed.
        /// If property name is null or an empty string, then all service faults and errors will be cleared.
        /// </param>
        public void ClearServiceFaultAndError(string propertyName)
        {
            this.ServiceFaultInfoHandler.RemoveFault(propertyName);
            this.RemoveError(propertyName);
        }

        /// <summary>
        /// The last selected credential.
        /// </summary>
        public CompetenceCredentialNewModel SelectedCompetenceCredential
        {
            get
            {
                return this.selectedCompetenceCredential;
            }

            set
            {
                this.selectedCompetenceCredential = value;
                this.OnPropertyChanged(() => this.SelectedCompetenceCredential);

                // Only the delete command is re-evaluated here. The edit command observes this
                // property itself.
                this.DeleteCompetenceCredentialCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets a bool value indicating whether there are any errors in the form.
        /// </summary>
        public bool HasErrors => this.errors.Keys.Count > 0;

        /// <summary>
        /// Gets or sets the type of the "feedback" control showing messages when adding a competence credential.
        /// </summary>
        public FeedbackType AddCredentialFeedbackType
        {
            get
            {
                return this.addCredentialFeedbackType;
            }

            set
            {
                this.addCredentialFeedbackType = value;
                this.OnPropertyChanged(() => this.AddCredentialFeedbackType);
            }
        }

        /// <summary>
        /// Gets or sets the message of the credential adding feedback.
        /// </summary>
        public string AddCredentialFeedbackText
        {
            get
            {
                return this.addCredentialFeedbackText;
            }

            set
            {
                this.addCredentialFeedbackText = value;
                this.OnPropertyChanged(() => this.AddCredentialFeedbackText);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the view should be refreshed because external things changed.
        /// </summary>
        public bool NeedsRefresh
        {
            get
            {
                return this.needsRefresh;
            }

            set
            {
                this.needsRefresh = value;
                this.OnPropertyChanged(() => this.NeedsRefresh);
            }
        }

        /// <summary>
        /// Executes when the user perform a credential search.
        /// </summary>
        /// <param name="searchArgument">The search argument.</param>
        public void OnCredentialSearch(string searchArgument)
        {
            this.SearchQueryCommand.Execute(searchArgument);
        }

        /// <summary>
        /// Reacts on the notification about a new site having been selected.
        /// For that, loads the user roles, the credential types and the competence credentials.
        /// </summary>
        /// <param name="obj">The new site selection.</param>
        public void SiteSelected(SiteModel obj)
        {
            this.site = obj;
            if (this.site != null)
            {
                // While the view is hidden, a site change only sets a flag. OnNavigatedTo replays
                // SiteSelected with the last stored site.
                if (!this.isNavigatedTo)
                {
                    this.needsSiteRefresh = true;
                    return;
                }

                this.GetAllUserRoles();
                this.GetAllCompetenceCredentialTypes();
                this.RefreshCompetenceCredentials(new NotificationData());
            }
        }

        /// <summary>
        /// Gets the error list for a given <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="propertyName">The name of the property to retrieve validation errors for; or null or <see cref="string.Empty"/>, to retrieve entity-level errors.</param>
        /// <returns> The error list for a given <paramref name="propertyName"/>, otherwise an empty list. </returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // Provides any errors for the specified property.
            return propertyName != null && this.errors.ContainsKey(propertyName) ? this.errors[propertyName] : new List<string>();
        }

        /// <summary>
        /// Tests whether the specified expression has errors.
        /// </summary>
        /// <typeparam name="T"> The result type of the expression.</typeparam>
        /// <param name="ex">The expression to test. Could be a chained property name.</param>
        /// <returns> Returns <see langword="true"/> if the specified expression has errors, otherwise <see langword="false"/>. </returns>
        public bool HasError<T>(Expression<Func<T>> ex)
        {
            // Extract the property name.
            if (ex.Body is MemberExpression expression)
            {
                var name = expression.Member.Name;

                // Indicate whether this property has/had errors.
                return this.errors.ContainsKey(name) && this.errors[name].Count > 0;
            }

            return false;
        }

        /// <summary>
        /// Notifies the listeners about an error change.
        /// </summary>
        /// <param name="propertyName">Property name of the error.</param>
        public void RaiseErrorsChanged(string propertyName)
        {
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <inheritdoc />
        /// <summary>
        /// Called after this is the target of navigation.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            this.isNavigatedTo = true;
            if (this.needsSiteRefresh)
            {
                this.needsSiteRefresh = false;
                this.SiteSelected(this.site);
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Determines whether the view is the target of a specific navigation request.
        /// </summary>
        /// <param name="navigationContext"> Context object that describes the navigation. </param>
        /// <returns> <see langword="True"/> always. </returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <inheritdoc />
        /// <summary>
        /// Called right before navigating from this is the target of navigation.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.isNavigatedTo = false;

            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Triggered when the main hub is navigated to another view. Clears all service faults.
        /// </summary>
        /// <param name="obj">The name of the view being navigated to.</param>
        public void OnUsersNavigation(string obj)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Called when the specified <paramref name="pattern" /> for search
        /// parameter has been entered and the user wants to get the result set.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <param name="searchState"> The state of the search, used for the incremental search. </param>
        /// <returns> Retrieved competence credentials list and the search state. </returns>
        protected override Task<Tuple<IEnumerable<CompetenceCredentialNewModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            this.justAddedAnItem = false;

            // The full search is specifically the refresh. No record counter update now.
            this.NeedsRefresh = false;

            // No further error display when search begins.
            this.ServiceFaultInfoHandler.RemoveAllFaults();

            return this.SearchAsync(pattern, searchState);
        }

        /// <summary>
        /// Called when the specified <paramref name="pattern" /> for search
        /// parameter has been entered and the user wants to get the result set.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <param name="searchState"> The state of the search. </param>
        /// <returns> Retrieved competence credentials list and the updated search state. </returns>
        private async Task<Tuple<IEnumerable<CompetenceCredentialNewModel>, SearchStateModel>> SearchAsync(string pattern, SearchStateModel searchState)
        {
            try
            {
                var response = await CommandFacade.SendQuery<CompetenceCredentialQueryResult>(
                    new CompetenceCredentialQuery
                    {
                        BatchCount = searchState.BatchCount,
                        Index = searchState.Index,
                        Pattern = pattern,
                        IncludeAssignmentRoleOrganizations = true,
                    });

                var mapped = Mapper.Map<IEnumerable<CompetenceCredentialNewModel>>(response.CompetenceCredentials);
                var newSearchState = new SearchStateModel
                {
                    BatchCount = response.BatchCount,
                    Index = response.Index + Math.Min(response.BatchCount, response.CompetenceCredentials.Count()),
                    Count = response.CompetenceCredentials.Count(),
                    TotalCount = response.TotalCount,
                };

                return new Tuple<IEnumerable<CompetenceCredentialNewModel>, SearchStateModel>(mapped, newSearchState);
            }
            catch
            {
                // Any query failure yields an empty list and an empty state instead of an error,
                // so the list just appears empty.
                return new Tuple<IEnumerable<CompetenceCredentialNewModel>, SearchStateModel>(Enumerable.Empty<CompetenceCredentialNewModel>(), SearchStateModel.Empty(searchState.BatchCount));
            }
        }

        /// <summary>
        /// Refreshes the shown list with the new data.
        /// </summary>
        /// <param name="items">The new competence credentials.</param>
        /// <param name="state">The new search state.</param>
        protected override void Refresh(IEnumerable<CompetenceCredentialNewModel> items, SearchStateModel state)
        {
            // A search info message stored earlier is shown once with this refresh and then
            // discarded. Passing null removes the SearchInfo message instead.
            this.UpdateSearchInfo(this.delayedSearchInfo);
            this.delayedSearchInfo = null;
            this.competenceCredentialCollection.Clear();
            this.competenceCredentialCollection.AddRange(items);
        }

        private void UpdateSearchInfo(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                this.ServiceFaultInfoHandler.AddFaultIfNecessary("SearchInfo", ServiceFaultKind.Info, message, true);
            }
            else
            {
                this.ServiceFaultInfoHandler.RemoveFault("SearchInfo");
            }
        }

        /// <summary>
        /// Forces an refresh to competence credentials by triggering a credential search.
        /// </summary>
        /// <param name="data">
        /// The notification data.
        /// In case of an empty event topic a full search is triggered, else the notification is evaluated.
        /// </param>
        private void RefreshCompetenceCredentials(NotificationData data)
        {
            if (string.IsNullOrEmpty(data.Topic))
            {
                // An empty topic means a full reload, such as after a site change. The search text
                // is cleared first so the reload is unfiltered.
                this.SearchQueryCommand.Execute(this.SearchText = string.Empty);
            }
            else
            {
                var notification = CompetenceCredentialNotification.Parse(data);

                // Changes made by this client are ignored here because the add, update and delete
                // handlers already update the list locally.
                if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    if (notification.Topic == "CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
                    {
                        // Deleted items are removed locally without a new search. Only items on
                        // the currently loaded page can be found and removed.
                        var itemsToRemove = this.competenceCredentialCollection.Where(item => notification.CompetenceCredentialIds.Contains(item.Id)).ToList();
                        if (itemsToRemove.Any())
                        {
                            itemsToRemove.ForEach(ur => this.competenceCredentialCollection.Remove(ur));
                            this.ServiceFaultInfoHandler.AddFault("SearchInfo", ServiceFaultKind.Info, ResourceLocalizationResource.CompetenceCredentials_External_Removal);
                            // Count and Index are reduced by the number removed from the loaded
                            // page, so the next incremental batch starts at the right offset. For
                            // example, Index 50 with 2 removed gives 48.
                            this.SearchState.Count -= itemsToRemove.Count();
                            this.SearchState.Index -= itemsToRemove.Count();
                        }

                        // TotalCount is reduced by every deleted id, including ids not loaded on
                        // this page, because the server total covers all of them.
                        this.SearchState.TotalCount -= notification.CompetenceCredentialIds.Count();
                        this.OnPropertyChanged(nameof(SearchState));
                    }
                    else
                    {
                        // Added and updated credentials from other clients are not merged in. The
                        // view only signals that a refresh is needed and leaves the search to the
                        // user.
                        this.NeedsRefresh = true;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the credential can be added.
        /// </summary>
        /// <returns>True if there are changes and there are no faults and errors, otherwise False.</returns>
        private bool CanAddCompetenceCredential()
        {
            // Only Name is required. Abbreviation, Type and roles may be empty; the button is
            // disabled only while a fault is recorded for any field.
            return !string.IsNullOrEmpty(this.Name) &&
                   !this.ServiceFaultInfoHandler.GetFaults(nameof(this.Name)).Any() &&
                   !this.ServiceFaultInfoHandler.GetFaults(nameof(this.Abbreviation)).Any() &&
                   !this.ServiceFaultInfoHandler.GetFaults(nameof(this.Type)).Any() &&
                   !this.ServiceFaultInfoHandler.GetFaults(nameof(this.SelectedUserRoles)).Any();
        }

        /// <summary>
        /// Determines if the new credential can be updated.
        /// </summary>
        /// <returns>True if there are changes and there are no faults and errors, otherwise False.</returns>
        private bool CanUpdateCredential()
        {
            return this.SelectedCompetenceCredential != null && this.CanAddCompetenceCredential();
        }

        /// <summary>
        /// Adds a new competence credential.
        /// </summary>
        private void AddCompetenceCredential()
        {
            var addCommand = new CompetenceCredentialAddCommand
            {
                Name = this.Name.Trim(),
                Abbreviation = this.Abbreviation?.Trim(),
                Type = this.Type?.Trim(),
                UserRoleIds = this.selectedUserRoles.ToList(),
            };

            this.ExecuteAddCommand(addCommand);
        }

        /// <summary>
        /// Executes the given add command and handles the results.
        /// </summary>
        /// <param name="addOrAddManyCommand"> The add or add many command to be executed. </param>
        private void ExecuteAddCommand(Command addOrAddManyCommand)
        {
            this.ClearFeedback();
            this.SetBusy(true, "Default", "Please wait...");

            // Executing the add command.
            CommandFacade.Instance.SendCommand(
                    addOrAddManyCommand,
                    null,
                    null)
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        // The command has been executed remote.
                        var result = task.Result;
                        if (result.IsFaulted)
                        {
                            this.HandleResultFaults("Add CompetenceCredential", result.ServiceFault);
                        }
                        else
                        {
                            Facades.Dispatcher.BeginInvoke(() =>
                            {
                                // After the first add since the last search, the list is replaced
                                // by the new item alone. Later adds keep earlier added items, so
                                // consecutive adds pile up at the top until the next search resets
                                // the flag.
                                if (!this.justAddedAnItem)
                                {
                                    this.SearchText = string.Empty;
                                    this.competenceCredentialCollection.Clear();
                                }

                                var updatedCollection = new List<CompetenceCredentialNewModel>(this.competenceCredentialCollection);

                                updatedCollection.Insert(0, new CompetenceCredentialNewModel
                                {
                                    Id = result.Id,
                                    Timestamp = result.TimeStamp,
                                    Name = this.Name,
                                    Abbreviation = this.Abbreviation,
                                    Type = this.Type,
                                    UserRoles = new ObservableCollection<IdNameNewModel>(this.AllUserRoles.Where(ur => this.selectedUserRoles.Contains(ur.Id))),
                                });
                                // Totals are set to the local list size because the list now holds
                                // only locally added items and not a server page.
                                this.SearchState.TotalCount = updatedCollection.Count;
                                this.SearchState.Count = updatedCollection.Count;
                                this.SearchState.Index = 0;
                                // The form is cleared only after the new item has been built from
                                // Name, Abbreviation, Type and the selected roles. Clearing first
                                // would insert an empty item.
                                this.ClearForm();
                                this.justAddedAnItem = true;

                                var updatedState = new SearchStateModel
                                {
                                    BatchCount = Math.Max(this.SearchState.BatchCount, updatedCollection.Count),
                                    Index = updatedCollection.Count,
                                    Count = updatedCollection.Count,
                                    TotalCount = updatedCollection.Count,
                                };

                                this.Refresh(updatedCollection, updatedState);
                                this.RefreshCore(updatedState);

                                this.UpdateSearchInfo(ResourceLocalizationResource.CompetenceCredentials_Inserted_New_Record_To_Top_Of_List);
                            });
                        }
                    }
                    else
                    {
                        // There was an unknown exception handling the command.
                        this.HandleTaskException("Add CompetenceCredential", task.Exception);
                    }

                    // The continuation runs on the captured synchronisation context, so the busy
                    // state is reset on the UI thread. The dispatcher work queued above may run
                    // after this line.
                    this.SetBusy(false, "Default", "Please wait...");
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Updates a new competence credential.
        /// </summary>
        private void UpdateCredential()
        {
            this.ClearFeedback();

            var updateCommand = new CompetenceCredentialUpdateCommand
            {
                Id = this.SelectedCompetenceCredential.Id,
                Timestamp = this.SelectedCompetenceCredential.Timestamp,
                Name = this.Name.Trim(),
                Abbreviation = this.Abbreviation?.Trim(),
                Type = this.Type?.Trim(),
                UserRoleIds = this.selectedUserRoles.ToList(),
            };

            this.SetBusy(true, "Default", "Please wait...");

            // Executing the update command.
            CommandFacade.Instance.SendCommand(
                    updateCommand,
                    null,
                    null)
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        // The command has been executed remote.
                        var result = task.Result;
                        if (result.IsFaulted)
                        {
                            this.HandleResultFaults("Update CompetenceCredential", result.ServiceFault);
                        }
                        else
                        {
                            Facades.Dispatcher.BeginInvoke(() =>
                            {
                                // The in-place update only happens when the selection still refers
                                // to the saved credential. If the user selected another item
                                // meanwhile, a full search is run instead.
                                if (this.SelectedCompetenceCredential != null && this.SelectedCompetenceCredential.Id == task.Result.Id)
                                {
                                    // Update in place.
                                    this.SelectedCompetenceCredential.Timestamp = task.Result.TimeStamp;
                                    this.SelectedCompetenceCredential.Name = this.Name;
                                    this.SelectedCompetenceCredential.Abbreviation = this.Abbreviation;
                                    this.SelectedCompetenceCredential.Type = this.Type;
                                    this.SelectedCompetenceCredential.UserRoles = new ObservableCollection<IdNameNewModel>(this.AllUserRoles.Where(ur => this.selectedUserRoles.Contains(ur.Id)));
                                }
                                else
                                {
                                    // The item had to be refreshed anyway.
                                    this.SearchQueryCommand.Execute(this.SearchText = string.Empty);
                                }

                                // Leaving edit mode clears the form. This must come after the
                                // fields above have been copied into the model.
                                this.IsEditing = false;
                            });
                        }
                    }
                    else
                    {
                        // There was an unknown exception handling the command.
                        this.HandleTaskException("Update CompetenceCredential", task.Exception);
                    }

                    this.SetBusy(false, "Default", "Please wait...");
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Analyzes the exception and sets the feedback type and text to be shown in case of a competence credential save event.
        /// </summary>
        /// <param name="operation">The operation to join at the beginning of the displayed text.</param>
        /// <param name="exception">The exception to translate into a displayed message.</param>
        private void HandleTaskException(string operation, Exception exception)
        {
            var facadeInformation = CommandFacade.Instance.CheckForKnownExceptions(exception);

            if (!facadeInformation.IsKnown)
            {
                this.AddCredentialFeedbackText = string.Format(Facades.Resources.LocalizationResource.ResourceManager.GetStringSafe("Facade_UnexpectedError_When_Performing_X_Statement"), operation);
            }
            else
            {
                this.AddCredentialFeedbackText = CommandFacade.Instance.GetFacadeExceptionStatement(facadeInformation);
            }

            this.AddCredentialFeedbackType = FeedbackType.Error;
        }

        /// <summary>
        /// Analyzes the results and sets the feedback type and text in case of a competence credential save event
        /// but only in case of specific faults that can be explained to the user.
        /// Other faults are sent to the facade for handling.
        /// </summary>
        /// <param name="operation">The operation to join at the beginning of the displayed text.</param>
        /// <param name="serviceFault">The exception to translate into a displayed message.</param>
        private void HandleResultFaults(string operation, ServiceFault serviceFault)
        {
            // Only uniqueness faults on Name or Abbreviation are shown next to their fields. Every
            // other fault, including uniqueness on other properties, goes to the facade.
            if (serviceFault is PropertyNotUniqueServiceFault faultNotUnique)
            {
                if (faultNotUnique.PropertyName == "Name")
                {
                    this.ServiceFaultInfoHandler.AddFaultIfNecessary(
                        "Name", ServiceFaultKind.Error, string.Format(ResourceLocalizationResource.CompetenceCredentials_Name_Duplicate, faultNotUnique.ConflictingIdentifiers), false);
                    // Both commands are re-evaluated because the added fault makes
                    // CanAddCompetenceCredential false. Adding a fault does not trigger
                    // ObservesProperty.
                    this.AddCompetenceCredentialCommand.RaiseCanExecuteChanged();
                    this.UpdateCompetenceCredentialCommand.RaiseCanExecuteChanged();

                    return;
                }

                if (faultNotUnique.PropertyName == "Abbreviation")
                {
                    this.ServiceFaultInfoHandler.AddFaultIfNecessary(
                        "Abbreviation", ServiceFaultKind.Error, string.Format(ResourceLocalizationResource.CompetenceCredentials_Abbreviation_Duplicate, faultNotUnique.ConflictingIdentifiers), false);
                    this.AddCompetenceCredentialCommand.RaiseCanExecuteChanged();
                    this.UpdateCompetenceCredentialCommand.RaiseCanExecuteChanged();

                    return;
                }
            }

            CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(serviceFault, operation);
        }

        /// <summary>
        /// Determines if the selected credential can be deleted.
        /// </summary>
        /// <param name="model">The credential model for deletion.</param>
        /// <returns>True if the model is an existing credential, otherwise False.</returns>
        private bool CanDeleteCredential(CompetenceCredentialNewModel model)
        {
            return model != null && model.Id > 0;
        }

        /// <summary>
        /// Deletes the current credential.
        /// </summary>
        /// <param name="model">The credential model for deletion.</param>
        private void DeleteCredential(CompetenceCredentialNewModel model)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();

            CommonDialogHelpers.ShowConfirmationDialog(
                this.resourceManager,
                nameof(ResourceLocalizationResource.CompetenceCredentials_DeleteCredential_Title),
                nameof(ResourceLocalizationResource.CompetenceCredentials_DeleteCredential_Statement),
                nameof(ResourceLocalizationResource.CompetenceCredentials_DeleteCredential_Question),
                result =>
                {
                    if (result.HasValue && result.Value)
                    {
                        // The model is captured when the button is clicked, so the item removed
                        // later is the one that was confirmed, even if the selection changed.
                        var deleteCommand = new CompetenceCredentialDeleteCommand(model.Id);

                        CommandFacade.Instance.SendCommand(deleteCommand, null, null)
                            .ContinueWith(task =>
                            {
                                if (!task.IsFaulted)
                                {
                                    if (!task.Result.IsFaulted)
                                    {
                                        // Edit mode ends first because the deleted credential may
                                        // be the one being edited.
                                        this.IsEditing = false;

                                        this.competenceCredentialCollection.Remove(model);
                                        // The local counters follow a single successful delete
                                        // without asking the server again. Index drops with Count
                                        // so the next page starts at the right offset.
                                        --this.SearchState.Count;
                                        --this.SearchState.TotalCount;
                                        --this.SearchState.Index;
                                        this.OnPropertyChanged(nameof(this.SearchState));
                                    }
                                    else
                                    {
                                        this.HandleResultFaults("Delete CompetenceCredential", task.Result.ServiceFault);
                                    }
                                }
                                else
                                {
                                    this.HandleTaskException("Delete CompetenceCredential", task.Exception);
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                });
        }

        /// <summary>
        /// Removes a given error collection.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void RemoveError(string propertyName)
        {
            // ErrorsChanged is raised only when something was removed, so clearing a field with no
            // errors does not notify the view.
            if (this.errors.ContainsKey(propertyName))
            {
                this.errors.Remove(propertyName);
                this.RaiseErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Adds a new given error.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="error">The new error.</param>
        /// <param name="isWarning">A value indicating whether the error is a warning.</param>
        private void AddError(string propertyName, string error, bool isWarning = false)
        {
            if (!this.errors.ContainsKey(propertyName))
            {
                this.errors[propertyName] = new List<string>();
            }

            // An identical message is not added twice. Errors are inserted at the front so the
            // newest shows first. Warnings are appended without raising ErrorsChanged.
            if (!this.errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    this.errors[propertyName].Add(error);
                }
                else
                {
                    this.errors[propertyName].Insert(0, error);
                    this.RaiseErrorsChanged(propertyName);
                }
            }
        }

        /// <summary>
        ///     Clears the feedback.
        /// </summary>
        private void ClearFeedback()
        {
            // This is queued on the dispatcher, so it runs after the current UI work. A feedback
            // set synchronously just after this call can be overwritten by this queued reset.
            Facades.Dispatcher.BeginInvoke(() =>
            {
                this.AddCredentialFeedbackType = FeedbackType.NoFeedback;
                this.AddCredentialFeedbackText = string.Empty;
            });
        }

        /// <summary>
        /// Gets all credential types.
        /// </summary>
        private async Task GetAllCompetenceCredentialTypes()
        {
            var response = await CommandFacade.SendQuery<CredentialTypeQueryResult>(new CompetenceCredentialTypeQuery());

            this.AllCredentialTypes.Clear();
            // Types and roles are ordered with a natural sort, so for example "Type 2" comes
            // before "Type 10".
            this.AllCredentialTypes.AddRange(response.Items.OrderBy(item => item.Name, new NaturalSortComparer()).Select(item => Mapper.Map<IdNameNewModel>(item)));
        }

        /// <summary>
        /// Gets all user roles.
        /// </summary>
        /// <param name="data">The notification data that describes the context generating the need to refresh the list.</param>
        private async Task GetAllUserRoles(NotificationData data = null)
        {
            // User role notifications that arrive while hidden are dropped and a full site refresh
            // is requested instead. The notification data is not kept.
            if (!this.isNavigatedTo)
            {
                this.needsSiteRefresh = true;
                return;
            }

            // Keeping the current selection.
            var selected = new ObservableCollection<int>(this.selectedUserRoles);

            // int.MaxValue as the batch count fetches all user roles in one query, with no paging.
            var response = await CommandFacade.SendQuery<UserRoleQueryResult>(new UserRoleQuery { DontIncludeInUseInformation = true, BatchCount = int.MaxValue });
            this.AllUserRoles.Clear();
            this.AllUserRoles.AddRange(response.Items.OrderBy(item => item.Name, new NaturalSortComparer()).Select(item => new IdNameNewModel
            {
                Id = item.Id,
                Name = item.Name,
            }));

            if (data?.Topic == "UserRoleDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
            {
                var userRoleNotification = UserRoleNotification.Parse(data);

                // Roles deleted elsewhere are removed from the selection and from every listed
                // credential, so no list shows a role that no longer exists.
                userRoleNotification.UserRoleIds.ForEach(deleted => selected.Remove(deleted));

                this.competenceCredentialCollection.ForEach(cc => cc.UserRoles.RemoveWhere(item => userRoleNotification.UserRoleIds.Contains(item.Id)));
            }
            else if (data != null)
            {
                this.NeedsRefresh = true;
            }

            // Assigning a new collection raises the property change. This lets the add and update
            // commands re-evaluate through ObservesProperty.
            this.SelectedUserRoles = selected;
        }

        /// <summary>
        /// Warns about competence credential conflicts caused by this client.
        /// </summary>
        private void WarnAboutCompetenceCredentialsConflict(NotificationData data)
        {
            // Only conflicts caused by this client are reported. Notifications originating
            // elsewhere are ignored, which is the reverse of the credential refresh filter.
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
            {
                return;
            }

            var notification = AssignmentAreasNotification.Parse(data);
            if (notification.ChangedEntityType != "CompetenceCredential")
            {
                return;
            }

            // While the import result dialog is protected, only the latest conflict is kept. An
            // earlier stored notification is overwritten.
            if (this.protectSuccessfullImportDialog)
            {
                this.delayedConflictNotification = notification;
            }
            else
            {
                WarnAboutCompetenceCredentialsConflict(notification);
            }
        }

        /// <summary>
        /// Shows the information about changed competence credentials.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        internal static void WarnAboutCompetenceCredentialsConflict(AssignmentAreasNotification notification)
        {
            // Show the message box asynchronously to avoid excessive synchronisation.
            CacheFacade.Instance.Organizations.GetAll().ContinueWith(task =>
            {
                // This runs as a plain continuation without a scheduler. If fetching the
                // organizations faults, task.Result throws and no dialog appears.
                var organizationNames = string.Join(", ", task.Result.Where(o => notification.OrganizationIds.Contains(o.Id)).Select(o => o.Name));
                var finalText = ResourceLocalizationResource.CompetenceCredentials_CompetenceCredentialsConflict_Message + Environment.NewLine + Environment.NewLine + organizationNames;

                CommonDialogHelpers.ShowInformationDialog(
                    ResourceLocalizationResource.CompetenceCredentials_CompetenceCredentialsConflict_Title.ToString,
                    finalText.ToString,
                    ModalDialogIconType.Warning);
            });
        }

        /// <summary>
        /// The command for exporting all competence credentials to an excel file for printing or later importing.
        /// </summary>
        public ICommand ExportToFileCommand
        {
            get
            {
                if (this.exportToFileCommand == null)
                {
                    this.exportToFileCommand = new DelegateCommand(this.ExportToFile);
                }

                return this.exportToFileCommand;
            }
        }

        /// <summary>
        /// The method being called when the export command is triggered.
        /// </summary>
        private void ExportToFile()
        {
            var saveFileDialog = new SaveFileDialog
            {
                Title = this.includeExisting ? "Save exported items" : "Save import template",
                FileName = $"{DateTime.Now.ToString("d").Replace('/', '-')}_CompetenceCredentials",
                Filter = this.Filter(this.SelectedFileType),
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                // The lock is checked after the modal dialog returns, because the session may have
                // locked while the dialog was open.
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                var extension = Path.GetExtension(saveFileDialog.SafeFileName);
                if (extension == null)
                {
                    extension = string.Empty;
                }

                // Any extension other than .xlsm is exported as xlsx. An unknown extension
                // therefore still produces xlsx bytes under whatever name the user typed.
                var fileType = ExportImportCompetenceCredentialsCommand.SupportedFileTypes.xlsx;
                switch (extension.ToLower())
                {
                    case ".xlsm":
                        fileType = ExportImportCompetenceCredentialsCommand.SupportedFileTypes.xlsm;
                        break;
                    case ".xlsx":
                        fileType = ExportImportCompetenceCredentialsCommand.SupportedFileTypes.xlsx;
                        break;
                }

                // The busy key includes the originator id so this export's busy state is keyed
                // separately from the "Default" and "FileImport" sources.
                var busySource = "Exporting" + ClaimsIdentitySessionManager.Current.OriginatorId;
                this.SetBusy(true, busySource, "Exporting");

                CommandFacade.Instance.SendCommand(new ExportCompetenceCredentialsCommand
                {
                    FileType = fileType.ToString(),
                    IncludeExisting = this.includeExisting,
                })
                    .ContinueWith(
                        task =>
                        {
                            // The busy state is cleared before the result is inspected. If the
                            // task faulted, reading task.Result throws inside the continuation and
                            // no dialog is shown.
                            this.SetBusy(false, busySource);
                            var result = task.Result;
                            if (result is ExportImportCompetenceCredentialsCommandResult exportImportCompetenceCredentialsCommandResult
                                && !exportImportCompetenceCredentialsCommandResult.IsFaulted)
                            {
                                Facades.Dispatcher.BeginInvoke(() =>
                                    {
                                        Stream fileStream = null;
                                        try
                                        {
                                            // The file is opened only after the server returned
                                            // the bytes. A failed export never creates or
                                            // truncates the chosen file.
                                            if ((fileStream = saveFileDialog.OpenFile()) != null)
                                            {
                                                fileStream.Write(exportImportCompetenceCredentialsCommandResult.FileBytes, 0, exportImportCompetenceCredentialsCommandResult.FileBytes.Length);
                                                fileStream.Close();

                                                CommonDialogHelpers.ShowInformationDialog(
                                                    ResourceLocalizationResource.CompetenceCredentials_Export_Header.ToString,
                                                    ResourceLocalizationResource.CompetenceCredentials_Export_Success.ToString,
                                                    ModalDialogIconType.Informational,
                                                    () => this.TryToShowFile(saveFileDialog.FileName));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            if (fileStream != null)
                                            {
                                                fileStream.Close();
                                            }

                                            var message = $"{ResourceLocalizationResource.CompetenceCredentials_Export_Cannot_Create_Template_File}{Environment.NewLine}{Environment.NewLine}{ex.Message}";

                                            CommonDialogHelpers.ShowInformationDialog(
                                                ResourceLocalizationResource.CompetenceCredentials_Export_Header.ToString,
                                                message.ToString,
                                                ModalDialogIconType.Error);
                                        }
                                    });
                            }
                        });
            }
        }

        private void HandleDelayedConflictWarning()
        {
            this.protectSuccessfullImportDialog = false;
            if (this.delayedConflictNotification != null)
            {
                // An earlier pending timer is disposed so that only one delayed warning can be
                // scheduled at a time.
                this.delayedMessageTimer?.Dispose();

                // Adding a slight delay to display the second message box.
                this.delayedMessageTimer = new Timer(
                    _ => Facades.Dispatcher.BeginInvoke(
                        () =>
                        {
                            // The stored notification is read when the timer fires, not captured
                            // when it is scheduled. It is cleared afterwards on the dispatcher.
                            WarnAboutCompetenceCredentialsConflict(this.delayedConflictNotification);
                            this.delayedConflictNotification = null;
                        }),
                    null,
                    TimeSpan.FromMilliseconds(1000),
                    TimeSpan.FromMilliseconds(-1));
            }
        }

        /// <summary>
        /// Sets the busy state of a given keyed busy indicator, and sets the busy message.
        /// </summary>
        /// <param name="state"> Value of busy state. </param>
        /// <param name="source"> Name of busy state. </param>
        /// <param name="message"> The busy message. </param>
        private void SetBusy(bool state, string source = "Default", string message = "Please wait...")
        {
            this.BusyMessage = message;
            this.BusyWaiter.SetBusyState(source, state);
        }

        /// <summary>
        /// The file save filter that the export command uses when it creates the excel file.
        /// </summary>
        /// <param name="fileType">Thew selected file type.</param>
        /// <returns>Returns the selected file extension.</returns>
        private string Filter(string fileType)
        {
            switch (fileType)
            {
                case "csv":
                    return "CSV file (*.csv)|*.csv";
                case "xml":
                    return "XML file (*.xml)|*.xml";
                case "xlsm":
                    return "Excel file (macro enabled) (*.xlsm)|*.xlsm";
                case "xlsx":
                    return "Excel file (*.xlsx)|*.xlsx";
                default:
                    // Unknown file types fall back to the macro-enabled Excel filter, which
                    // matches the default SelectedFileType.
                    return "Excel file (macro enabled) (*.xlsm)|*.xlsm";
            }
        }

        private DelegateCommand exportToFileCommand;
        private DelegateCommand importFromFileCommand;

        /// <summary>
        /// Gets the command for importing the competence credentials from an excel file.
        /// </summary>
        public ICommand ImportFromFileCommand
        {
            get
            {
                if (this.importFromFileCommand == null)
                {
                    this.importFromFileCommand = new DelegateCommand(this.ImportFromFile);
                }

                return this.importFromFileCommand;
            }
        }

        /// <summary>
        /// Occurs when the user pushes the import button.
        /// </summary>
        private void ImportFromFile()
        {
            var inputFileDialog = new OpenFileDialog
            {
                Title = "File to be imported",
                Filter = "Excel files (*.xlsm;*.xlsx)|*.xlsm;*.xlsx",
                Multiselect = false,
            };

            if (inputFileDialog.ShowDialog() == true)
            {
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                // An input of "a.xlsx" gives "xlsx". This extension is reused both for the result
                // dialog filter and as the import command's FileType.
                var extension = Path.GetExtension(inputFileDialog.FileName).Replace(".", string.Empty);
                var saveFileDialog = new SaveFileDialog
                {
                    Title = "Result file - may be the same as the imported one",
                    FileName = inputFileDialog.FileName,
                    Filter = this.Filter(extension),
                };
                if (saveFileDialog.ShowDialog() != true)
                {
                    return;
                }

                // The lock state is checked again because the second dialog can stay open long
                // enough for the auto lock to engage.
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                var busySource = "FileImport";
                this.SetBusy(true, busySource, "Reading, checking and storing the competence credentials of the file...");
                Stream fileStream = null;
                // Mode 1 means the input file is being read and mode 2 means the result file is
                // being written. HandleImportFileExceptions uses it to pick which message to show.
                // It is set to 2 before the temporary file is created, so a failure to create that
                // file is reported as a result-file problem.
                var mode = 1;
                // The import result is written to a temporary file next to the chosen result file
                // and only moved or replaced onto it once the server has answered. If the chosen
                // result file is the input file itself, it stays untouched until the import
                // finishes. On failure HandleBusyAndTempFile deletes the temporary file.
                var tempFile = Path.ChangeExtension(saveFileDialog.FileName, "~tmp");
                var command = new ImportCompetenceCredentialsCommand { FileType = extension };
                try
                {
                    fileStream = inputFileDialog.OpenFile();

                    command.FileBytes = new byte[fileStream.Length];
                    // The whole input file is read into memory in one call and sent as the command
                    // payload. The file's size therefore bounds the message size.
                    fileStream.Read(command.FileBytes, 0, command.FileBytes.Length);
                    fileStream.Close();

                    fileStream.Dispose();
                    fileStream = null;
                    // Mode switches here because reading the input file is complete. Any exception
                    // from now on concerns the output file.
                    mode = 2;
                    fileStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write);

                    CommandFacade.Instance.SendCommand(
                            command,
                            exception =>
                            {
                                // The callback closes the stream and deletes the temporary file,
                                // then hands the exception to the facade. It returns true; how the
                                // facade treats that value is not shown here.
                                this.HandleImportExceptions(busySource, tempFile, fileStream, mode, command, exception);
                                return true;
                            },
                            command.GetType().Name,
                            TimeSpan.FromSeconds(90))
                        .ContinueWith(
                            task =>
                            {
                                try
                                {
                                    Facades.Dispatcher.BeginInvoke(() =>
                                    {
                                      try
                                      {
                                        this.SetBusy(false, busySource);
                                        if (!task.IsFaulted)
                                        {
                                            if (task.Result is ExportImportCompetenceCredentialsCommandResult exportImportCompetenceCredentialsCommandResult)
                                            {
                                                // This flag makes conflict notifications that arrive
                                                // while the import result dialog is open be stored
                                                // rather than shown at once. TryToShowFile clears it
                                                // and shows the stored warning after a delay.
                                                this.protectSuccessfullImportDialog = true;
                                                // Mode is set again here because this catch block
                                                // can also be reached from the continuation. A
                                                // failure in the write, replace or move below must
                                                // be reported as a result-file problem.
                                                mode = 2;
                                                fileStream.Write(exportImportCompetenceCredentialsCommandResult.FileBytes, 0, exportImportCompetenceCredentialsCommandResult.FileBytes.Length);
                                                fileStream.Close();
                                                fileStream.Dispose();
                                                fileStream = null;

                                                // File.Replace requires the destination to exist, so
                                                // it is only used when overwriting. A new
                                                // destination is produced with File.Move instead.
                                                if (File.Exists(saveFileDialog.FileName))
                                                {
                                                    File.Replace(tempFile, saveFileDialog.FileName, null);
                                                }
                                                else
                                                {
                                                    File.Move(tempFile, saveFileDialog.FileName);
                                                }

                                                var message = exportImportCompetenceCredentialsCommandResult.IsFaulted
                                                    ? ResourceLocalizationResource.CompetenceCredentials_Import_Errors_In_Result_File
                                                    : ResourceLocalizationResource.CompetenceCredentials_Import_Success;

                                                CommonDialogHelpers.ShowInformationDialog(
                                                    ResourceLocalizationResource.CompetenceCredentials_Import_Header.ToString,
                                                    message.ToString,
                                                    exportImportCompetenceCredentialsCommandResult.IsFaulted ? ModalDialogIconType.Error : ModalDialogIconType.Informational,
                                                    () => this.TryToShowFile(saveFileDialog.FileName));

                                                if (!exportImportCompetenceCredentialsCommandResult.IsFaulted)
                                                {
                                                    // Reloading the list with the imported items.
                                                    this.SearchText = string.Empty;
                                                    this.SearchCommand.Execute();
                                                }

                                                // A command result of the import type, whether
                                                // faulted or not, ends here. The fault handling
                                                // below only applies when the result has some other
                                                // type.
                                                return;
                                            }
                                        }

                                        // This block runs only when the task completed and the
                                        // result is not the import result type. Such a result
                                        // carries a service fault from the command facade.
                                        if (!task.IsFaulted)
                                        {
                                            // The command has been executed remote.
                                            this.HandleBusyAndTempFile(busySource, tempFile, fileStream);
                                            switch (task.Result.ServiceFault)
                                            {
                                                case CommandTimeoutServiceFault ctsf:
                                                    CommonDialogHelpers.ShowInformationDialog(
                                                        ResourceLocalizationResource.CompetenceCredentials_Import_Header.ToString,
                                                        ResourceLocalizationResource.CompetenceCredentials_Import_Server_Timeout.ToString,
                                                        ModalDialogIconType.Error);
                                                    break;

                                                case CommandArgumentServiceFault casf:
                                                    CommonDialogHelpers.ShowInformationDialog(
                                                        ResourceLocalizationResource.CompetenceCredentials_Import_Header.ToString,
                                                        casf.Message.ToString,
                                                        ModalDialogIconType.Error);
                                                    break;

                                                default:
                                                    CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(task.Result.ServiceFault, command.GetType().Name);
                                                    break;
                                            }
                                        }
                                      }
                                      catch (Exception ex)
                                      {
                                          this.HandleImportFileExceptions(busySource, tempFile, fileStream, mode, ex);
                                      }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    this.HandleImportFileExceptions(busySource, tempFile, fileStream, mode, ex);
                                }
                            });
                }
                catch (Exception ex)
                {
                    this.HandleImportFileExceptions(busySource, tempFile, fileStream, mode, ex);
                }
            }
        }

        /// <summary>
        /// Handles the exceptions from the import command.
        /// </summary>
        /// <param name="busySource">The busy source.</param>
        /// <param name="tempFile">The intermediate temporary file.</param>
        /// <param name="fileStream">The open output file stream.</param>
        /// <param name="mode">The mode, to know dependent on which access file exception to display.</param>
        /// <param name="command">The command to report targeted at on failure.</param>
        /// <param name="exception">The exception to handle.</param>
        private void HandleImportExceptions(string busySource, string tempFile, Stream fileStream, int mode, Command command, Exception exception)
        {
            this.HandleBusyAndTempFile(busySource, tempFile, fileStream);
            CommandFacade.Instance.HandleKnownAndUnknownExceptions(exception, command.GetType().Name);
        }

        /// <summary>
        /// Handles the file access exceptions of the import.
        /// </summary>
        /// <param name="busySource">The busy source.</param>
        /// <param name="tempFile">The intermediate temporary file.</param>
        /// <param name="fileStream">The open output file stream.</param>
        /// <param name="mode">The mode, to know dependent on which access file exception to display.</param>
        /// <param name="ex">The exception to handle.</param>
        private void HandleImportFileExceptions(string busySource, string tempFile, Stream fileStream, int mode, Exception ex)
        {
            this.HandleBusyAndTempFile(busySource, tempFile, fileStream);
            var message = mode == 1
                ? $"{ResourceLocalizationResource.CompetenceCredentials_Import_Cannot_Open_Input_File}{Environment.NewLine}{Environment.NewLine}{ex.Message}"
                : $"{ResourceLocalizationResource.CompetenceCredentials_Import_Cannot_Create_Result_File}{Environment.NewLine}{Environment.NewLine}{ex.Message}";

            CommonDialogHelpers.ShowInformationDialog(
                ResourceLocalizationResource.CompetenceCredentials_Import_Header.ToString,
                message.ToString,
                ModalDialogIconType.Error);
        }

        private void HandleBusyAndTempFile(string busySource, string tempFile, Stream fileStream)
        {
            if (fileStream != null)
            {
                fileStream.Close();
            }

            if (!tempFile.IsNullOrEmpty() && File.Exists(tempFile))
            {
                try
                {
                    File.Delete(tempFile);
                }
                catch
                {
                    // Just tried.
                }
            }

            this.SetBusy(false, busySource);
        }

        private void TryToShowFile(string fileName)
        {
            // The delayed conflict warning is released when the user dismisses the result dialog.
            // It is released before the file is opened.
            this.HandleDelayedConflictWarning();
            // This starts the file with its associated application, for example Excel for .xlsx.
            // If no association exists, the file is simply not opened.
            try
            {
                Process.Start(fileName);
            }
            catch (Win32Exception)
            {
                // The file stays saved where the user chose.
            }
        }

        private bool includeExisting;

        /// <summary>
        /// Gets or sets a value indicating whether the export command creates an empty template or with existing competence credentials.
        /// </summary>
        public bool IncludeExisting
        {
            get
            {
                return this.includeExisting;
            }

            set
            {
                this.SetProperty(ref this.includeExisting, value);
            }
        }

        private string selectedFileType = "xlsm";

        /// <summary>
        /// Gets or sets the currently selected file type.
        /// </summary>
        public string SelectedFileType
        {
            get
            {
                return this.selectedFileType;
            }

            set
            {
                this.SetProperty(ref this.selectedFileType, value);
            }
        }
    }
}
