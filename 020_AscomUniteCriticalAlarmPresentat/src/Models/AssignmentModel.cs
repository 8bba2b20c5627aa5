/*
 * Presents one level of an alarm chain for binding: who is assigned, how it is drawn and which
 * commands act on it. InitializeFromAssignmentView resets all state from an AssignmentView and
 * sorts it into a single staff member, a team, a group or several assignees. AlarmChainModel.Reset
 * calls it again to reuse the model for a new view. Commands forward to the IAssignmentTarget with
 * this model's level. Hovering starts a one-second timer that opens the add popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class AssignmentModel : BindableBase
    {
        private readonly int level;
        private int numberAssigned;
        private bool isFullyAssigned;
        private bool closeOnMouseLeave = true;
        private double opacity;
        private Visibility showDeleteButton;
        private bool showAddPopup;
        private bool isMouseOver;
        private bool isGroupAssignment;
        private bool isAllAssignmentInOverrideMode;
        /// <summary>
        /// One-shot timer for the hover delay. Null means none is pending, which lets IsMouseOver
        /// start a new one.
        /// </summary>
        private Timer timer;
        private Visibility showAddDropzone = Visibility.Collapsed;
        private Uri uri;
        private string initials;
        private string firstName;
        private string callId;
        private AlarmChainModel alarmChain;
        private bool isSelectedForMultiAssign;

        public AssignmentModel(AssignmentView view, int level, IAssignmentTarget assignmentTarget, AlarmChainModel parentChain)
        {
            alarmChain = parentChain;
            AssignmentTarget = assignmentTarget;
            OriginalView = view;
            this.level = level;
            // Holding Ctrl assigns the staff to the level directly; otherwise it is added to the
            // level's group. CanAssignToGroup enables both paths.
            DoAssignStaff = new DelegateCommand<object>(
                staff =>
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        assignmentTarget.Assign(staff, level);
                    }
                    else
                    {
                        assignmentTarget.AssignToGroup(staff, level);
                    }
                },
                staff => assignmentTarget.CanAssignToGroup(staff, level));
            DoAssignStaffToGroup = new DelegateCommand<object>(staff => assignmentTarget.AssignToGroup(staff, level), staff => assignmentTarget.CanAssignToGroup(staff, level));
            DoRemoveStaff = new DelegateCommand<object>(ignored => assignmentTarget.Remove(level));
            DoRemoveStaffFromGroup = new DelegateCommand<object>(
                staff => assignmentTarget.RemoveFromGroup(staff, level));
            
            // Level 0 is drawn larger, 42 against 32.
            if (level == 0)
            {
                Width = 42;
                Height = 42;
            }
            else
            {
                Width = 32;
                Height = 32;
            }

            InitializeFromAssignmentView(view);
        }

        /// <summary>
        /// Both statics are shared by every instance and are only read during
        /// InitializeFromAssignmentView and ProjectDetails. A change therefore shows in a model
        /// only after it is initialized again.
        /// </summary>
        public static bool UserCanOnlyHandleItself { get; set; }

        public static int LoggedInUserId { get; set; }

        public int Level => level;

        public IAssignmentTarget AssignmentTarget { get; private set; }

        public Uri ImageUri
        {
            get => uri;

            set
            {
                uri = value;
                OnPropertyChanged(() => ImageUri);
            }
        }

        public string Initials
        {
            get => initials;

            set
            {
                initials = value;
                OnPropertyChanged(() => Initials);
            }
        }

        public string Name
        {
            get => firstName;

            set
            {
                firstName = value;
                OnPropertyChanged(() => Name);
            }
        }

        public string CallId
        {
            get => callId;

            set
            {
                callId = value;
                OnPropertyChanged(() => CallId);
            }
        }

        /// <summary>
        /// Italic when the assignee is a WorkShiftAssignmentGuiModel with a CurrentUser; normal for
        /// any other assignee or none.
        /// </summary>
        public FontStyle UserDetailsFontStyle => (Assignee as WorkShiftAssignmentGuiModel)?.CurrentUser != null
            ? FontStyles.Italic
            : FontStyles.Normal;

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int FontSize { get; private set; }

        public DelegateCommand<object> DoAssignStaff { get; private set; }

        public DelegateCommand<object> DoRemoveStaff { get; private set; }

        public DelegateCommand<object> DoAssignStaffToGroup { get; private set; }

        public DelegateCommand<object> DoRemoveStaffFromGroup { get; private set; }

        public EventKindModel EventKind { get; private set; }

        public string EventKindName => EventKind.Name;

        public Uri EventKindImage => EventKindImageUri.Get(EventKind.Id, EventKind.IconRef);

        public bool IsEmpty => numberAssigned == 0;

        public bool HideBadge =>
            string.IsNullOrEmpty(Initials) || IsEmpty || IsTeam || IsGroupAssignment || IsDeviceOnly;

        /// <summary>
        /// With isFullyAssigned true and numberAssigned 1, both Many flags are false, so this
        /// property is true only when all three negated terms hold.
        /// </summary>
        public bool IsStaffOrTeam => !IsEmpty && !IsManyAndFullyAssigned && !IsManyButNotFullyAssigned;

        /// <summary>
        /// True for any non-empty level that is not fully assigned, including a count of 1. Such a
        /// level takes neither branch in InitializeFromAssignmentView, so it gets no assignee
        /// details and GroupAssignments stays null.
        /// </summary>
        public bool IsManyButNotFullyAssigned => !IsEmpty && !isFullyAssigned;

        public bool IsManyAndFullyAssigned => numberAssigned > 1 && isFullyAssigned;

        public bool HasExternalOwner { get; set; }

        public ObservableCollection<AssignmentModel> GroupAssignments { get; private set; }

        public bool IsGroupAssignment => isGroupAssignment;

        public bool ShowAddPopup
        {
            // The stored flag only shows when the level has assignees and is not in the greyed
            // all-assignment override mode.
            get => showAddPopup && numberAssigned > 0 && !isAllAssignmentInOverrideMode;
            set
            {
                showAddPopup = value;
                OnPropertyChanged(() => ShowAddPopup);
                // Writes the field rather than IsMouseOver, so no new hover timer starts from
                // here.
                isMouseOver = value;
                if (value)
                {
                    // Dropping the reference lets the next hover start a fresh timer. The dropzone
                    // shows only while a drag is under way.
                    timer = null;
                    ShowAddDropzone = IsDragging ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    ShowAddDropzone = Visibility.Collapsed;
                }
            }
        }

        public bool CloseOnMouseLeave
        {
            get => closeOnMouseLeave;
            set
            {
                closeOnMouseLeave = value;
                OnPropertyChanged(() => CloseOnMouseLeave);
            }
        }

        public bool IsMouseOver
        {
            get => isMouseOver;

            set
            {
                isMouseOver = value;
                if (isMouseOver)
                {
                    if (timer == null)
                    {
                        // Fires once after 1000 ms because the period is Timeout.Infinite. The
                        // callback runs on a thread-pool thread, so it hands its work to
                        // Dispatcher.BeginInvoke.
                        timer = new Timer(
                                            _ =>
                                                {
                                                    Dispatcher.BeginInvoke(
                                                        () =>
                                                            {
                                                                // Rechecked because the pointer may have left during
                                                                // the second, and leaving has already closed the
                                                                // popup.
                                                                if (isMouseOver)
                                                                {
                                                                    ShowAddPopup = true;
                                                                }

                                                                timer = null;
                                                            });
                                                },
                                            null,
                                            1000,
                                            Timeout.Infinite);
                    }
                }
                else
                {
                    // Closing the popup also collapses the dropzone through the ShowAddPopup
                    // setter.
                    ShowAddPopup = false;
                }
            }
        }

        public bool IsDragging { get; set; }

        public Visibility ShowAddDropzone
        {
            get => showAddDropzone;

            set
            {
                showAddDropzone = value;
                OnPropertyChanged(() => ShowAddDropzone);
            }
        }

        public double Opacity
        {
            get => opacity;

            set
            {
                opacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        public Visibility ShowDeleteButton
        {
            get => showDeleteButton;

            set
            {
                // Raises a change only when the value differs.
                if (showDeleteButton != value)
                {
                    showDeleteButton = value;
                    OnPropertyChanged(() => ShowDeleteButton);
                }
            }
        }

        public bool IsTeam => Team != null;

        public TeamModel Team { get; private set; }

        public AssignmentView OriginalView { get; private set; }

        public object Assignee { get; private set; }

        public bool IsSelectedForMultiAssign
        {
            get => isSelectedForMultiAssign;

            set
            {
                isSelectedForMultiAssign = value;
                OnPropertyChanged(() => IsSelectedForMultiAssign);
            }
        }

        public bool IsDeviceOnly { get; private set; }

        public List<WorkShiftAssignmentGuiModel> StaffAssigned { get; private set; }

        /// <summary>
        /// AlarmChainModel.Reset reuses models, so every field is reset first to keep nothing from
        /// the previous view. Several fields are written directly without notifications. The final
        /// OnPropertyChanged with an empty name tells bindings that every property changed.
        /// </summary>
        public void InitializeFromAssignmentView(AssignmentView view)
        {
            uri = null;
            Initials = null;
            Team = null;
            numberAssigned = view.NumberAssigned;
            isFullyAssigned = view.IsFullyAssigned;
            // A view with no event kind in override mode greys the level to opacity 0.2 and hides
            // its delete button.
            isAllAssignmentInOverrideMode = view.EventKind == null && view.IsOverrideView;
            opacity = isAllAssignmentInOverrideMode ? 0.2 : 1;
            showDeleteButton = isAllAssignmentInOverrideMode ? Visibility.Collapsed : Visibility.Visible;
            EventKind = view.EventKind;
            isGroupAssignment = false;
            GroupAssignments = null;
            Assignee = null;
            showAddDropzone = Visibility.Collapsed;
            IsDragging = false;
            HasExternalOwner = view.HasExternalOwner;
            IsDeviceOnly = false;
            Name = null;
            CallId = null;
            StaffAssigned = new List<WorkShiftAssignmentGuiModel>();

            // Reached only for a single, fully assigned assignee.
            if (numberAssigned == 1 && !IsManyAndFullyAssigned && !IsManyButNotFullyAssigned)
            {
                var assignment = view.AssignedStaff.First();

                // A group becomes child models at the same level and chain, and its staff list is
                // flattened from theirs.
                if (assignment is GroupAssignmentModel group)
                {
                    isGroupAssignment = true;
                    showDeleteButton = Visibility.Collapsed;
                    GroupAssignments = new ObservableCollection<AssignmentModel>(
                        group.Assignments.Select(staff => new AssignmentModel(AssignmentView.FromStaff(staff, view.EventKind), level, AssignmentTarget, alarmChain)));
                    StaffAssigned.AddRange(GroupAssignments.SelectMany(model => model.StaffAssigned));
                }
                else
                {
                    Assignee = assignment;
                    if (assignment is WorkShiftAssignmentGuiModel staff)
                    {
                        ProjectDetails(staff);
                        StaffAssigned.Add(staff);
                    }
                    else
                    {
                        // Any assignee that is neither staff nor a group gets a Team, a fresh
                        // TeamModel when it is not a TeamGuiModel, so IsTeam is true for it. Only
                        // a TeamGuiModel adds staff.
                        showDeleteButton = UserCanOnlyHandleItself ? Visibility.Collapsed : showDeleteButton;
                        Team = assignment is TeamGuiModel teamModel ? teamModel.Team : new TeamModel();

                        if (assignment is TeamGuiModel team)
                        {
                            StaffAssigned.AddRange(team.WorkShiftAssignments);
                        }
                    }
                }
            }
            else if (numberAssigned > 1)
            {
                GroupAssignments = new ObservableCollection<AssignmentModel>();
                // Duplicates are dropped before matching.
                var expandedAssignments = view.ExpandedAssignments.Distinct();
                var groupAssignments = view.AssignedStaff.OfType<GroupAssignmentModel>().ToList();

                if (groupAssignments.Any())
                {
                    foreach (var assignment in expandedAssignments)
                    {
                        // Keeps only assignees found in every group: groups {A, B} and {B, C}
                        // yield only B. Without groups, GroupAssignments stays empty, not null.
                        if (groupAssignments.All(g => g.Assignments.Contains(assignment)))
                        {
                            GroupAssignments.Add(
                                new AssignmentModel(AssignmentView.FromStaff(assignment, view.EventKind), level, AssignmentTarget, alarmChain));
                        }
                    }
                }
            }

            // A device-only staff member whose call id has 5 characters gets 8, otherwise 12. For
            // all others, 5-character initials give 8 above level 0 and 10 at level 0.
            if (IsDeviceOnly)
            {
                FontSize = Assignee is WorkShiftAssignmentGuiModel model && model.DeviceAddress.User.CallId.Length > 4
                               ? 8
                               : 12;
            }
            else
            {
                FontSize = level > 0 && initials != null && initials.Length > 4 ? 8 : 10;
            }

            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Expects the assignee to be a WorkShiftAssignmentGuiModel. It replaces that assignee's
        /// user, refreshes it, projects the details again and notifies all properties.
        /// </summary>
        internal void ProjectConnectedOrDisconnectedUser(UserModel user)
        {
            var staffAssigned = Assignee as WorkShiftAssignmentGuiModel;
            staffAssigned.User = user;
            staffAssigned.RefreshProperty("");
            ProjectDetails(staffAssigned);
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Same steps as for a user, but the device address is replaced instead.
        /// </summary>
        internal void ProjectConnectedOrDisconnectedDeviceAddress(DeviceAddressModel deviceAddress)
        {
            var staffAssigned = Assignee as WorkShiftAssignmentGuiModel;
            staffAssigned.DeviceAddress = deviceAddress;
            staffAssigned.RefreshProperty("");
            ProjectDetails(staffAssigned);
            OnPropertyChanged(string.Empty);
        }

        private void ProjectDetails(WorkShiftAssignmentGuiModel staff)
        {
            // Device-only means a device-only assignment with no current user. This drives which
            // details are shown and, during initialization, the font size.
            IsDeviceOnly = staff.IsDeviceOnlyAssignment && staff.CurrentUser == null;
            if (!IsDeviceOnly)
            {
                // With self-only handling, the delete button hides for anyone but the logged-in
                // user. Otherwise the earlier value is kept, which may already be collapsed.
                showDeleteButton = UserCanOnlyHandleItself && staff.User.Id != LoggedInUserId
                                       ? Visibility.Collapsed
                                       : showDeleteButton;
                // Current user details take precedence over the assignment's user.
                ImageUri = staff.CurrentUser?.ImageUri ?? staff.User.ImageUri;
                Initials = staff.CurrentUser?.Initials ?? staff.User.Initials;
                Name = staff.FullName;
                CallId = staff.DeviceNumber;
            }
            else
            {
                // Under self-only handling a device-only level is never deletable. It shows only
                // the call id of the device address user.
                showDeleteButton = UserCanOnlyHandleItself ? Visibility.Collapsed : showDeleteButton;
                ImageUri = null;
                Initials = null;
                Name = null;
                CallId = staff.DeviceAddress?.User.CallId;
            }
        }
    }
}
