/*
 * Wraps one assignment role model so a settings screen can edit, save, cancel or delete it. The
 * constructor copies the role's values into working fields, and the bound properties change only
 * those copies until a save. Save first checks a changed voice number with the server, then writes
 * the copies into the role and sends it; a failed update restores the snapshot taken before.
 * Delete runs a series of server and local checks before removing the role from the parent's lists
 * and escalations. All server continuations run on the captured synchronization context, so they
 * can update bound state and show dialogs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.Commands.QueryResults.Assign;
using Ascom.Unite.Services.Commands.QueryResults.MessagingGroups;
using Ascom.Unite.Services.Commands.Queries.Assign;
using Ascom.Unite.Services.Commands.Queries.MessagingGroups;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using System.Collections.ObjectModel;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles
{
    public partial class AssignmentRoleUiModel : ValidationObject
    {
        #region public class ResponseTeamDetails
        /// <summary>
        /// Item type for the ResponseTeams collection.
        /// </summary>
        public class ResponseTeamDetails
        {
            public string Name { get; set; }
            public string Organization { get; set; }
            public string Disciplines { get; set; }
        }
        #endregion public class ResponseTeamDetails

        #region public class CompetenceCredentialDetails
        /// <summary>
        /// Item type for the CompetenceCredentials collection.
        /// </summary>
        public class CompetenceCredentialDetails
        {
            public string Name { get; set; }
            public string Abbreviation { get; set; }
            public string Type { get; set; }
        }
        #endregion public class CompetenceCredentialDetails
        
        #region protected fields
        /// <summary>
        /// True from the moment an update request is sent until its continuation runs; it blocks
        /// Save and Cancel for that time.
        /// </summary>
        protected bool saving;
        protected WorkShiftSettingsShellViewModel parentViewModel;
        /// <summary>
        /// The persisted role; the fields below are working copies that reach it only in DoSave.
        /// </summary>
        protected AssignmentRoleModel role;
        protected string name;
        protected bool mandatory;
        protected int sortNo;
        protected AssignmentRoleTypeEnumModel assignmentRoleType;
        protected bool isInEditMode;
        protected bool isInAvayaMode;
        protected bool isReadonly;
        protected string voiceNumber;
        protected bool allowRoleChat;
        protected int maxNoOfAssignees;
        #endregion protected fields
        
        #region public constructor
        public ObservableCollection<ResponseTeamDetails> ResponseTeams { get; set; } = new ObservableCollection<ResponseTeamDetails>();
        public ObservableCollection<CompetenceCredentialDetails> CompetenceCredentials { get; set; } = new ObservableCollection<CompetenceCredentialDetails>();

        /// <summary>
        /// A null roleModel gives defaults: no name or number, not mandatory, no chat, 10
        /// assignees, Location type and sort order 0.
        /// </summary>
        public AssignmentRoleUiModel(WorkShiftSettingsShellViewModel parent, AssignmentRoleModel roleModel)
        {
            // Fields are set directly rather than through the setters, because the setters raise
            // CanExecuteChanged on commands that are created further down.
            this.parentViewModel = parent;
            this.role = roleModel;
            this.name = role?.Name;
            this.voiceNumber = role?.VoiceNumber;
            this.mandatory = role?.Mandatory ?? false;
            this.allowRoleChat = role?.AllowRoleChat ?? false;
            this.maxNoOfAssignees = role?.MaxNoOfAssignees ?? 10;
            this.assignmentRoleType = role?.AssignmentRoleType ?? AssignmentRoleTypeEnumModel.Location;
            this.sortNo = roleModel?.SortOrder ?? 0;

            // Edit role
            this.EditCommand = new DelegateCommand(() =>
            {
                this.IsInEditMode = true;
            },
            () =>
            {
                return !this.IsInEditMode && !this.IsReadOnly;
            });
            // Save role update
            this.SaveCommand = new DelegateCommand(() =>
            {
                // DoSave runs only if the number check passes; on a conflict or error nothing is
                // saved and edit mode stays on.
                VerifyVoiceNumberIfNecessary(DoSave);
            },
            () =>
            {
                return this.IsInEditMode && !this.HasErrors && !this.IsReadOnly && !saving;
            });
            // Cancel role update
            this.CancelCommand = new DelegateCommand(DoCancel,
            () =>
            {
                return this.IsInEditMode && !this.IsReadOnly && !saving;
            });
            // Delete role
            this.DeleteCommand = new DelegateCommand(async () =>
            {
                // Delete has no can-execute condition, so it stays enabled in read-only and edit
                // modes; TryDelete does all the gating.
                await TryDelete();
            });
        }
        #endregion public constructor

        #region public commands
        public DelegateCommand EditCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        #endregion public commands

        #region public properties
        public AssignmentRoleModel AssignmentRole
        {
            get
            {
                return role;
            }
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Outside edit mode a null or empty value is ignored and the old name is kept; in
                // edit mode any value is taken so validation can flag it.
                if (isInEditMode ||
                    !string.IsNullOrEmpty(value))
                {
                    name = value;
                }
                // Validation and the notifications run even when the value was ignored.
                Validate();

                this.OnPropertyChanged(() => Name);

                EditCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        public virtual string VoiceNumber
        {
            get
            {
                return voiceNumber;
            }
            set
            {
                voiceNumber = value;
                Validate();

                this.OnPropertyChanged(() => VoiceNumber);

                EditCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();
                // A non-empty number limits the role to one assignee through the clamping
                // MaxNoOfAssignees setter.
                if (!voiceNumber.IsNullOrEmpty())
                {
                    MaxNoOfAssignees = 1;
                }
            }
        }

        public virtual bool Mandatory
        {
            get
            {
                return mandatory;
            }
            set
            {
                mandatory = value;
                Validate();

                this.OnPropertyChanged(() => Mandatory);

                EditCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        public AssignmentRoleTypeEnumModel AssignmentRoleType
        {
            get
            {
                return assignmentRoleType;
            }
            set
            {
                assignmentRoleType = value;
                this.OnPropertyChanged(() => AssignmentRoleType);
                // IsAvayaMode is raised here as well as AssignmentRoleType.
                this.OnPropertyChanged(() => IsAvayaMode);
            }
        }

        public virtual int SortNo
        {
            get
            {
                return sortNo;
            }
            set
            {
                sortNo = value;
                // Only ErrorsChanged is raised for SortNo here; there is no PropertyChanged or
                // validation.
                RaiseErrorsChanged(nameof(SortNo));
            }
        }

        public bool AllowRoleChat
        {
            get
            {
                return allowRoleChat;
            }
            set
            {
                this.SetProperty(ref allowRoleChat, value);
            }
        }

        public int MaxNoOfAssignees
        {
            get
            {
                return maxNoOfAssignees;
            }
            set
            {
                // Clamps to 1..10 before storing: 0 becomes 1 and 15 becomes 10.
                if (value < 1)
                {
                    value = 1;
                }
                else if (value > 10)
                {
                    value = 10;
                }
                this.SetProperty(ref maxNoOfAssignees, value);
            }
        }

        public bool ShowAllowRoleChat
        {
            get
            {
                // True for any role type when the parent is in web-assign mode; otherwise it
                // depends on the role type being General or OnCall.
                return (parentViewModel.IsWebAssign || this.AssignmentRoleType.OneOf(AssignmentRoleTypeEnumModel.General, AssignmentRoleTypeEnumModel.OnCall));
            }
        }

        public bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }
            set
            {
                // Acts only on a real change, so setting the same value raises nothing.
                if(value != isInEditMode)
                {
                    isInEditMode = value;
                    this.OnPropertyChanged(() => IsInEditMode);
                    // MaxNoOfAssignees is raised too so its bindings refresh when edit mode
                    // changes.
                    this.OnPropertyChanged(() => MaxNoOfAssignees);

                    EditCommand.RaiseCanExecuteChanged();
                    SaveCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsAvayaMode
        {
            get
            {
                // Reads the same backing flag as IsAvayaIntegrationEnabled.
                return this.IsAvayaIntegrationEnabled;
            }
        }

        public bool IsMaxNoOfAssigneesAvailable
        {
            get
            {
                return (this.AssignmentRoleType == AssignmentRoleTypeEnumModel.General);
            }
        }

        public bool IsAvayaIntegrationEnabled
        {
            get
            {
                return this.isInAvayaMode;
            }
            set
            {
                this.SetProperty(ref this.isInAvayaMode, value);
                this.OnPropertyChanged(() => IsAvayaMode);
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return isReadonly;
            }
            set
            {
                if (value != isReadonly)
                {
                    isReadonly = value;
                    this.OnPropertyChanged(() => IsReadOnly);

                    EditCommand.RaiseCanExecuteChanged();
                    SaveCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion public properties

        #region public methods
        public virtual bool Validate()
        {
            // The three checks are joined with ||, so a later ValidateCondition call runs only
            // when the earlier ones return false; the result is negated on return. Each condition
            // delegate returns true for a problem. For the length check, "  abc  " trims to 3 and
            // passes, while 41 characters fail; a null Name makes both lifted comparisons false.
            var validated = this.ValidateCondition(HasName(), () => Name, "The assignment role must have a name")
                || this.ValidateCondition(() => Name?.Trim().Length < 1 || Name?.Trim().Length > 40, () => Name, LocalizationResource.Settings_Role_Name_Length)
                || this.ValidateCondition(HasUniqueName(), () => Name, "The assignment role must have a unique name for the organization");

            return !validated;
        }
        #endregion public methods

        #region protected methods
        protected void VerifyVoiceNumberIfNecessary(Action okAction)
        {
            // The server check is skipped when the number is empty or, after trimming, equals the
            // number already stored on the role.
            if (voiceNumber.IsNullOrEmpty() || voiceNumber?.Trim() == role?.VoiceNumber)
            {
                okAction.Invoke();
            }
            else
            {
                
                // Only the working number is sent, for the parent's selected site.
                SystemSetupFacade.Instance.VerifyNumbers(parentViewModel.SelectedSite, new[] { voiceNumber }, false).ContinueWith(task =>
                {
                    if (!task.IsFaulted &&
                        !task.Result.HasConflictingNumbers)
                    {
                        okAction.Invoke();
                    }
                    else if (!task.IsFaulted)
                    {
                        var message = "The number is ";
                        // Only one cause is reported, in this order: device, then another role
                        // (naming its first organization), then the central phonebook.
                        if (task.Result.DeviceNumberAddresses.Any())
                        {
                            message += "in use by a device.";
                        }
                        else if (task.Result.AssignmentRoleVoiceNumbers.Any())
                        {
                            message += "in use by a role in" + Environment.NewLine + task.Result.AssignmentRoleOrganizationNames.First() + ".";
                        }
                        else if (!string.IsNullOrEmpty(task.Result.CentralPhonebookNumber))
                        {
                            message += "reserved as messaging number for central phonebook.";
                        }
                        CommonDialogHelpers.ShowInformationDialog("Conflicting number".ToString, message.ToString, ModalDialogIconType.Information);
                    }
                    else
                    {
                        // A faulted check shows a generic error, and okAction is not run.
                        CommonDialogHelpers.ShowInformationDialog("Unexpected error".ToString, "Error occured when verifying number.".ToString, ModalDialogIconType.Information);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
        #endregion protected methods

        #region private methods
        private void DoSave()
        {
            // Update content of the role
            var saveName = role.Name;
            var savedType = role.AssignmentRoleType;
            var savedMandatory = role.Mandatory;
            var savedVoiceNUmber = role.VoiceNumber;
            var savedAllowRoleChat = role.AllowRoleChat;
            var savedMaxNoOfAssignees = role.MaxNoOfAssignees;

            // The Name setter runs again with the trimmed name, so the UI shows what gets saved.
            this.role.Name = this.Name = Name.Trim();
            this.role.AssignmentRoleType = AssignmentRoleType;
            this.role.Mandatory = Mandatory;
            this.role.AllowRoleChat = AllowRoleChat;
            // Setting VoiceNumber here reruns the setter. A non-empty number forces
            // MaxNoOfAssignees to 1 before that value is copied to the role.
            this.role.VoiceNumber = VoiceNumber = voiceNumber?.Trim();
            // Read only after the VoiceNumber assignment above, so it picks up the forced 1.
            this.role.MaxNoOfAssignees = MaxNoOfAssignees;
            // Set before the request starts so the can-execute checks below already disable Save
            // and Cancel.
            saving = true;
            SaveCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();

            UserAssignmentFacade.Instance.UpdateAssignmentRole(role).ContinueWith(task =>
                                {
                                    // The flag is cleared first, so Save and Cancel become
                                    // available again whatever the outcome.
                                    saving = false;
                                    SaveCommand.RaiseCanExecuteChanged();
                                    CancelCommand.RaiseCanExecuteChanged();
                                    if (!task.IsFaulted)
                                    {
                                        // The role returned by the server replaces the local
                                        // instance, and later saves, cancels and deletes use it.
                                        this.role = task.Result;
                                        this.IsInEditMode = false;

                                        // Each event escalation gets the updated role so its
                                        // selection list shows the new values.
                                        parentViewModel.EventEscalations.ForEach(ee=> ee.UpdateRoleSelectionItem(this.role));
                                        
                                        parentViewModel.InformAboutShiftActivationNeeded();
                                    }
                                    else
                                    {
                                        // The rollback runs when the dialog's callback is invoked.
                                        // Edit mode stays on, so the user can keep editing.
                                        CommonDialogHelpers.ShowInformationDialog("Update error".ToString, "Server error occured when updating assignment role.".ToString, ModalDialogIconType.Information, () =>
                                        {
                                            this.Name = this.role.Name = saveName;
                                            this.AssignmentRoleType = this.role.AssignmentRoleType = savedType;
                                            this.Mandatory = this.role.Mandatory = savedMandatory;
                                            this.AllowRoleChat = this.role.AllowRoleChat = savedAllowRoleChat;
                                            this.MaxNoOfAssignees = this.role.MaxNoOfAssignees = savedMaxNoOfAssignees;                                            
                                            // VoiceNumber is restored last, so a non-empty saved
                                            // number sets the UI's MaxNoOfAssignees to 1 through
                                            // its setter, while the role keeps the saved count.
                                            this.VoiceNumber = this.role.VoiceNumber = savedVoiceNUmber;
                                        });
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void DoCancel()
        {
            // Edit mode is turned off first, so the Name setter ignores an empty stored name and
            // keeps the current one.
            this.IsInEditMode = false;

            this.AssignmentRoleType = role.AssignmentRoleType;
            this.AllowRoleChat = role.AllowRoleChat;
            this.Name = role.Name;
            this.Mandatory = role.Mandatory;
            // VoiceNumber comes before MaxNoOfAssignees so the stored count wins over the forced
            // 1. For example, a stored number "5001" with 3 assignees first sets 1, then 3.
            this.VoiceNumber = role.VoiceNumber;
            this.MaxNoOfAssignees = role.MaxNoOfAssignees;
        }

        private async Task TryDelete()
        {
            // Both escalation checks are made locally before any query is sent.
            var isInEscalationChain = parentViewModel.EventEscalations.Any(ee => ee.GetEventLevelsForRole(AssignmentRole.Id).Count > 0);
            var isInCatchNet = parentViewModel.EventEscalations.Any(ee => ee.GetCatchnetLevelsForRole(AssignmentRole.Id).Count > 0);

            // Looks for users currently holding this role in its assignment area; any result
            // blocks the delete.
            var queryResult = await CommandFacade.SendQuery<CurrentlyAssignedUsersWithRolesQueryResult>(new CurrentlyAssignedUsersWithRolesQuery()
            {
                AssignmentAreaId = AssignmentRole.AssignmentAreaId,
                AssignmentRoleIds = new[] { AssignmentRole.Id }
            });
            // A null query result, or one with null Items, is reported as an error and nothing is
            // deleted.
            if (queryResult?.Items == null)
            {
                CommonDialogHelpers.ShowInformationDialog("Delete error".ToString, "Server error occured when deleting assignment role.".ToString, ModalDialogIconType.Information);
            }
            else if (queryResult.Items.Any())
            {
                // The role is not deleted while users are assigned to it.
                CommonDialogHelpers.ShowInformationDialog("Delete role".ToString, ("The role " + Name + " has users assigned to it.").ToString, ModalDialogIconType.Information);
            }
            else
            {
                // Finds messaging groups that include this role.
                var teamsWithRoleQueryResult = await CommandFacade.SendQuery<MessagingGroupsMiniQueryResult>(
                    new MessagingGroupsMiniQuery(new MessagingGroupsFilter { AssignmentRoleIds = new int[] { AssignmentRole.Id } }));

                // A null or faulted team result counts as no teams, and the remaining checks still
                // run.
                if (teamsWithRoleQueryResult != null &&
                    !teamsWithRoleQueryResult.IsFaulted &&
                    teamsWithRoleQueryResult.Items.Any())
                {
                    // Lists the team names separated by commas, after a blank line.
                    var message = "The role " + Name + " is included in the following teams: " +
                        Environment.NewLine +
                        " " + Environment.NewLine +
                        string.Join(", ", teamsWithRoleQueryResult.Items.Select(item => item.Name)) +
                        ".";
                    CommonDialogHelpers.ShowInformationDialog("Delete role".ToString, message.ToString, ModalDialogIconType.Information);
                }
                else if (isInCatchNet)
                {
                    // Catch-net membership is checked before the system-status flag, and its
                    // message also mentions the flag when both apply.
                    var message = AssignmentRole.IsSystemStatusNotificationReceiver
                        ? $"The role {Name} is currently configured to both be a System Status Receiver and be a part in the catch net and therefore can not be removed."
                        : $"The role {Name} is currently configured to be a part in the catch net and therefore can not be removed.";
                    CommonDialogHelpers.ShowInformationDialog("Delete role".ToString, message.ToString, ModalDialogIconType.Information);
                }
                else if (AssignmentRole.IsSystemStatusNotificationReceiver)
                {
                    CommonDialogHelpers.ShowInformationDialog("Delete role".ToString, $"The role {Name} is currently configured to be a System Status Receiver and therefore can not be removed.".ToString, ModalDialogIconType.Information);
                }
                else if (isInEscalationChain)
                {
                    // This is the only case that can still delete, and only after confirmation;
                    // the role is then removed from all event escalations.
                    CommonDialogHelpers.ShowConfirmationDialog("Delete role",
                        $"The role {Name} is currently used in event escalations. Removing the role will remove it from all event escalations",
                        "Do you want to remove this role?", doIt =>
                        {
                            // The result is a nullable bool; only an explicit true deletes, while
                            // false or null leaves the role in place.
                            if (doIt.HasValue && doIt.Value)
                            {
                                DoDelete();
                            }
                        });
                }
                else
                {
                    DoDelete();
                }
            }
        }

        private void DoDelete()
        {
            UserAssignmentFacade.Instance.DeleteAssignmentRole(role.Id).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    // The parent list is chosen by the working role type: OnCall, General, Unit,
                    // or otherwise the by-location list.
                    var collection = this.assignmentRoleType == AssignmentRoleTypeEnumModel.OnCall ? parentViewModel.OnCallRoles :
                                     this.assignmentRoleType == AssignmentRoleTypeEnumModel.General ? parentViewModel.GeneralRoles :
                                     this.assignmentRoleType == AssignmentRoleTypeEnumModel.Unit ? parentViewModel.AssignmentRolesByUnit : parentViewModel.AssignmentRolesByLocation;
                    collection.Remove(this);
                    // The move-up and move-down commands are refreshed because removing the role
                    // changes the list they work on.
                    parentViewModel.MoveThisRoleDownCommand.RaiseCanExecuteChanged();
                    parentViewModel.MoveThisRoleUpCommand.RaiseCanExecuteChanged();
                    
                    // The deleted role's id is removed from every event escalation's selection
                    // items.
                    parentViewModel.EventEscalations.ForEach(ee => ee.RemoveRoleSelectionItem(role.Id));

                    // Asks the parent to re-filter its user-role lists now that the role is gone.
                    parentViewModel.FilterUserRoles();
                }
                else
                {
                    CommonDialogHelpers.ShowInformationDialog("Delete error".ToString, "Server error occured when deleting assignment role.".ToString, ModalDialogIconType.Information);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #region validations
        private Func<bool> HasName()
        {
            // Despite its name, the delegate returns true when the trimmed name is null or empty,
            // which is the error condition.
            return () => string.IsNullOrEmpty(Name?.Trim());
        }

        private Func<bool> HasUniqueName()
        {
            // Returns true when any two roles in the parent's list share a name after lower-casing
            // and trimming, ignoring AssignmentRoleCreatorUiModel entries. Because the whole list
            // is scanned, a duplicate between two other roles also flags this role. Null names
            // group together, so two unnamed roles also count as duplicates.
            return () => parentViewModel.AssignmentRoles.Where(r => !(r is AssignmentRoleCreatorUiModel)).GroupBy(r => r.Name?.ToLower().Trim()).Any(grp => grp.Count() > 1);
        }
        #endregion validations
        #endregion private methods
    }
}
