/*
 * Drives the application shell by swapping views into three content areas (main, navigation,
 * footer) to move between login, unit selection, assignment loading, the main screen and error
 * screens, and opens dialogs and windows owned by the main window. Initialize must run first,
 * since it stores the areas and the facade, creates the history and the close-action list and
 * subscribes to the facade's pub/sub error event. Each navigation or dialog first records its name
 * and arguments in the history. Steps that leave the current session pass through
 * ConfirmAndRunCloseActions, which asks the user and runs registered close actions before any view
 * changes. Units that are not role-based go to a separately bootstrapped older shell, which is
 * linked back through Prism event aggregator events.
 */
using System;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using ServiceLocator = Microsoft.Practices.ServiceLocation.ServiceLocator;
using Prism.Commands;
using Ascom.Unite.Assign.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Resources;
using Ascom.Unite.Assign.ApplicationParts.About;
using Ascom.Unite.Assign.ApplicationParts.ActivationStressTest;
using Ascom.Unite.Assign.ApplicationParts.AssignmentLoader;
using Ascom.Unite.Assign.ApplicationParts.DeviceBadgeSelector;
using Ascom.Unite.Assign.ApplicationParts.ExcelExport;
using Ascom.Unite.Assign.ApplicationParts.FooterBar;
using Ascom.Unite.Assign.ApplicationParts.HelpWindow;
using Ascom.Unite.Assign.ApplicationParts.InformationDialog;
using Ascom.Unite.Assign.ApplicationParts.Login;
using Ascom.Unite.Assign.ApplicationParts.Main;
using Ascom.Unite.Assign.ApplicationParts.NavigationBar;
using Ascom.Unite.Assign.ApplicationParts.OrganizationSelector;
using Ascom.Unite.Assign.ApplicationParts.Print;
using Ascom.Unite.Assign.ApplicationParts.StaffOverview;
using Ascom.Unite.Assign.ApplicationParts.StaffSelector;
using Ascom.Unite.Assign.ApplicationParts.SystemError;
using Ascom.Unite.Assign.ApplicationParts.SystemStatus;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.Assign.OldAssignInterface;
using Ascom.Unite.Assign.ApplicationParts.ConfirmationDialog;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;
using Window = System.Windows.Window;
using Application = System.Windows.Application;
using PrintDialog = Ascom.Unite.Assign.ApplicationParts.Print.PrintDialog;

namespace Ascom.Unite.Assign
{
    /// <summary>
    /// ShellViewModel
    /// </summary>
    public class ShellViewModel : ViewModelBase, IShellViewModel
    {
        private bool isInitialized;
        private ContentControl mainArea;
        private ContentControl navigationArea;
        private ContentControl footerArea;
        /// <summary>
        /// Holds the MainView from the last GoToMain, so CancelOrganizationSelection can return to
        /// it. Logout resets it to null.
        /// </summary>
        private object savedMainView;
        private History history;
        /// <summary>
        /// Asynchronous callbacks that run before the session is left. Each returns true when it
        /// finished and false to keep the user where they are. A non-empty list makes
        /// ConfirmCloseRequired true.
        /// </summary>
        private List<Func<Task<bool>>> closeActions;
        /// <summary>
        /// Created for the first unit that is not role-based and then reused, so the older shell is
        /// bootstrapped only once for this view model.
        /// </summary>
        private OldMainShellUserControl oldMainShellUserControl;

        /// <summary>
        /// Must be called before any other member, because the content areas, the history and the
        /// close-action list are null until it runs.
        /// </summary>
        public void Initialize(IUniteFacade uniteFacade, ContentControl mainAreaIn, ContentControl navigationAreaIn,
            ContentControl footerAreaIn)
        {
            // The command opens the system status window.
            OpenHistoryCommand = new DelegateCommand(() => OpenSystemStatusWindow());
            UniteFacade = uniteFacade;
            mainArea = mainAreaIn;
            navigationArea = navigationAreaIn;
            footerArea = footerAreaIn;
            history = new History();
            isInitialized = true;
            closeActions = new List<Func<Task<bool>>>();
            // Pub/sub errors from the facade clear pending close actions and replace the screen
            // with the system error view.
            UniteFacade.PubSubError += UniteFacadeOnPubSubError;
        }

        /// <summary>
        /// Gets unit
        /// </summary>
        public OrganizationModel CurrentUnit { get; private set; }

        /// <summary>
        /// Gets history service
        /// </summary>
        public History History => history;

        /// <summary>
        /// Gets OpenHistoryCommand
        /// </summary>
        public DelegateCommand OpenHistoryCommand { get; private set; }

        /// <summary>
        /// Gets confirm close required
        /// </summary>
        public bool ConfirmCloseRequired => closeActions.Any();

        /// <summary>
        /// Adding the same delegate twice makes it run twice during confirmation.
        /// </summary>
        public void AddCloseAction(Func<Task<bool>> action)
        {
            closeActions.Add(action);
        }

        /// <summary>
        /// Discards the actions without running them, so the next confirmation step proceeds
        /// without prompting.
        /// </summary>
        public void ClearCloseActions()
        {
            closeActions.Clear();
        }

        /// <summary>
        /// Show login page
        /// </summary>
        public void Login()
        {
            // Unlike Logout, this only swaps views: it does not call the facade or clear
            // CurrentUnit or savedMainView.
            history.AddNavigation(nameof(Login));
            navigationArea.Content = new NavigationBarView();
            mainArea.Content = new LoginView();
            footerArea.Content = null;
        }

        public async Task<Confirmation> ConfirmLogoutAndRestart()
        {
            // A confirmation that converts to false (canceled, or a close action returned false)
            // is returned as is, and nothing is logged out.
            var confirmation = await ConfirmAndRunCloseActions();
            if (!confirmation)
                return confirmation;
            history.AddNavigation(nameof(ConfirmLogoutAndRestart));
            Logout();
            (Application.Current as ILogout)?.Logout();
            return confirmation;
        }

        /// <summary>
        /// Logs out and shows login page
        /// </summary>
        private void Logout()
        {
            CurrentUnit = null;
            UniteFacade.Logout();
            navigationArea.Content = new NavigationBarView();
            mainArea.Content = new LoginView();
            footerArea.Content = null;
            // Clearing the saved view makes a later CancelOrganizationSelection log out instead of
            // returning to a main view from the ended session.
            savedMainView = null;
        }

        /// <summary>
        /// Same confirmation path as ConfirmLogoutAndRestart, but it skips the application-level
        /// ILogout call.
        /// </summary>
        public async Task<Confirmation> ConfirmClose()
        {
            var confirmation = await ConfirmAndRunCloseActions();
            if (!confirmation)
                return confirmation;
            history.AddNavigation(nameof(ConfirmClose));
            Logout();
            return confirmation;
        }

        public void ShowInformationDialog(string title, string message,
            FeedbackKind kind = FeedbackKind.Warning, double? width = null, double? height = null)
        {
            history.AddNavigation(nameof(ShowInformationDialog), title, message, kind, width, height);
            var informationDialog = new InformationDialog(title, message, kind, width, height);
            OpenDialog(informationDialog);
        }

        public void ShowInformationDialog(InformationDialog.DialogStyle style, string title, string message,
            FeedbackKind kind = FeedbackKind.Warning, double? width = null, double? height = null)
        {
            // The history entry matches the other overload and does not include the style.
            history.AddNavigation(nameof(ShowInformationDialog), title, message, kind, width, height);
            var informationDialog = new InformationDialog(style, title, message, kind, width, height);
            OpenDialog(informationDialog);
        }

        /// <summary>
        /// Shows the confirmation dialog.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="question">The question.</param>
        /// <param name="kind">Information type icon.</param>
        /// <returns>accepted, declined or canceled confirmation</returns>
        public Confirmation ShowConfirmationDialog(string title, string message, string question,
            FeedbackKind kind = FeedbackKind.Warning, string acceptLabel = null, string cancelLabel = null, string declineLabel = null, double? width = null, double? height = null)
        {
            history.AddNavigation(nameof(ShowConfirmationDialog), title, message, question, kind, width, height);
            var confirmationDialog = new ConfirmationDialog(title, message, question, kind, acceptLabel, cancelLabel, declineLabel, width, height);
            var result = OpenDialog(confirmationDialog);
            // The decline case is found by comparing the clicked button's label with declineLabel.
            // With the labels Yes, Cancel and No, clicking No gives Declined and Yes gives
            // Accepted. Any dialog result other than true, including closing the window, gives
            // Canceled.
            return result == true
                ? (confirmationDialog.SelectedButton == declineLabel
                    ? Confirmation.AsDeclined()
                    : Confirmation.AsAccepted())
                : Confirmation.AsCanceled();
        }

        /// <summary>
        /// Role-based units load in this shell's own loading view. Other units are shown in the
        /// older shell, which receives the unit through OrganizationSelectedEvent.
        /// </summary>
        public async void GoToAssignmentsLoading(OrganizationWithParentLightModel unit)
        {
            history.AddNavigation(nameof(GoToAssignmentsLoading), unit.Id, unit.Name, unit.ParentId, unit.ParentName);
            if (unit.Strategy == WorkShiftStrategy.RoleBased)
            {
                // CurrentUnit is set only on this path, from a full lookup by id, before the
                // loading view is shown.
                CurrentUnit = await UniteFacade.Organizations.GetOrganization(unit.Id);
                mainArea.Content = new AssignmentsLoadingView();
                // An existing footer is kept, so moving between units does not recreate the footer
                // bar.
                if (footerArea.Content == null)
                    footerArea.Content = new FooterBarView();
            }
            else
            {
                mainArea.Content = new BlankView();
                // The older shell is bootstrapped only the first time. Later calls reuse the
                // stored control, so the subscription and site publication below happen once.
                if (oldMainShellUserControl == null)
                {
                    var boot = new OldAssignBootStrapper();
                    boot.Run();
                    oldMainShellUserControl = (OldMainShellUserControl)boot.TheShell;
                    // When a role-based unit is selected inside the older shell, this subscription
                    // brings control back to this shell's loading path.
                    ServiceLocator.Current.GetInstance<IEventAggregator>()
                        .GetEvent<OrganizationSelectedEvent>()
                        .Subscribe(CheckForRoleBasedUnit);
                    // The older screens (staff scheduling, patient assignment, unit and shift
                    // selectors) read the site the user signed in to from SiteSelectedEvent.
                    ServiceLocator.Current.GetInstance<IEventAggregator>()
                        .GetEvent<Ascom.Unite.Presentation.Events.SiteSelectedEvent>()
                        .Publish(UniteFacade.CurrentSite);
                }

                mainArea.Content = oldMainShellUserControl;
                navigationArea.Content = new BlankView();
                footerArea.Content = null;
                // CheckForRoleBasedUnit also receives this publication, but ignores it because
                // this unit is not role-based, so no navigation loop occurs.
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OrganizationSelectedEvent>()
                    .Publish(unit);
            }
        }

        private void CheckForRoleBasedUnit(OrganizationWithParentLightModel unit)
        {
            // Null units and units that are not role-based are left to the older shell.
            if (unit != null && unit.Strategy == WorkShiftStrategy.RoleBased)
                GoToAssignmentsLoading(unit);
        }

        /// <summary>
        /// Show main page
        /// </summary>
        public void GoToMain()
        {
            history.AddNavigation(nameof(GoToMain));
            navigationArea.Content = new NavigationBarView();
            mainArea.Content = new MainView();
            // The footer is created only if absent, so an existing footer survives a return to the
            // main screen.
            if (footerArea.Content == null)
                footerArea.Content = new FooterBarView();
            // Saved so that cancelling a later unit selection can return here without creating a
            // new MainView.
            savedMainView = mainArea.Content;
        }

        /// <summary>
        /// Only the main area changes. Navigation, footer and the saved main view stay as they
        /// were.
        /// </summary>
        public void GoToBlankMainView()
        {
            history.AddNavigation(nameof(GoToBlankMainView));
            mainArea.Content = new BlankView();
        }

        private void UniteFacadeOnPubSubError(object sender, Exception exception)
        {
            // Close actions are dropped first so that logging out from the error screen is not
            // held up by a confirmation prompt.
            ClearCloseActions();
            ShowSystemError(exception);
        }

        public void ShowSystemError(Exception error)
        {
            history.AddNavigation(nameof(ShowSystemError));
            // InvokeAsync queues the view changes on the UI thread, so this can be called from any
            // thread. If no Application exists, the history is still updated but nothing is shown.
            Application.Current?.Dispatcher.InvokeAsync(() =>
            {
                navigationArea.Content = new BlankView();
                var errorView = new SystemErrorView();
                var viewModel = errorView.ViewModel;
                viewModel.ErrorMessage = Strings.SystemError_PubSubError;
                // Only one level of inner exception is used: a message "Timeout" with inner
                // "Connection lost" gives the tooltip "Timeout Connection lost".
                viewModel.ToolTipError = error.InnerException != null
                    ? $"{error.Message} {error.InnerException.Message}"
                    : error.Message;
                mainArea.Content = errorView;
                footerArea.Content = null;
            });
        }

        public async void GoToOrganizationSelection()
        {
            // The user may refuse, or a close action may fail. In either case the current screen
            // stays.
            var confirmation = await ConfirmAndRunCloseActions();
            if (!confirmation)
                return;
            history.AddNavigation(nameof(GoToOrganizationSelection));
            var view = new OrganizationSelectorView();
            // Units are loaded asynchronously by the view model, so they are counted once loaded.
            await view.Model.LoadingTask;
            // With zero units the user sees an error and is logged out. With exactly one unit the
            // selector is skipped and that unit loads directly. With two or more units the
            // selector view is shown.
            switch (view.Model.Units.Count)
            {
                case 0:
                    ShowInformationDialog(Strings.OrganizationSelector_Unit_Member_Error_Title,
                        Strings.OrganizationSelector_Unit_Member_Error_Message, FeedbackKind.Error, 600);
                    await ConfirmLogoutAndRestart();
                    break;
                case 1:
                    GoToAssignmentsLoading(view.Model.Units.First());
                    break;
                default:
                    navigationArea.Content = new NavigationBarView();
                    mainArea.Content = view;
                    footerArea.Content = new FooterBarView();
                    break;
            }
        }

        public void GoToActivationStressTest()
        {
            // The stress test view gets a navigation bar but no footer.
            history.AddNavigation(nameof(GoToActivationStressTest));
            var view = new ActivationStressTestView();
            navigationArea.Content = new NavigationBarView();
            mainArea.Content = view;
            footerArea.Content = null;
        }

        public async void CancelOrganizationSelection()
        {
            history.AddNavigation(nameof(CancelOrganizationSelection));
            // savedMainView is set only by GoToMain and cleared on Logout, so the cast to MainView
            // holds whenever it is not null.
            if (savedMainView != null)
            {
                var mainView = (MainView)savedMainView;
                // Event handlers are re-initialized on the reused main view before it is put back
                // into the main area.
                mainView.Model.InitializeEventHandlers();
                navigationArea.Content = new NavigationBarView();
                mainArea.Content = savedMainView;
            }
            else
            {
                // Without a saved main view there is nothing to return to, so cancelling ends the
                // session.
                await ConfirmLogoutAndRestart();
            }
        }

        /// <summary>
        /// The dialog is modal. The model is returned after it closes, so the caller reads the
        /// selection from it whatever the dialog result was.
        /// </summary>
        public SelectDeviceBadgeViewModel ShowDeviceAndBadgeSelectorDialog(DeviceWithUserModel selectedUser,
            IReadOnlyList<DeviceWithUserModel> devicesWithUsers, bool requirePhoneSelected)
        {
            history.AddNavigation(nameof(ShowDeviceAndBadgeSelectorDialog));
            var selectDeviceAndBadgeDialog =
                new SelectDeviceBadgeDialog(selectedUser, devicesWithUsers, requirePhoneSelected);
            OpenDialog(selectDeviceAndBadgeDialog);
            return selectDeviceAndBadgeDialog.Model;
        }

        public StaffOverviewViewModel ShowStaffOverviewDialog(IReadOnlyList<DeviceWithUserModel> staff)
        {
            history.AddNavigation(nameof(ShowStaffOverviewDialog));
            var dialog = new StaffOverviewDialog(staff);
            OpenDialog(dialog);
            return dialog.Model;
        }

        public SelectStaffViewModel ShowSelectStaffDialog(IReadOnlyList<DeviceWithUserModel> staff,
            string header = null, int? selectedUserId = null)
        {
            history.AddNavigation(nameof(ShowSelectStaffDialog));
            var dialog = new SelectStaffDialog(staff, header, selectedUserId);
            OpenDialog(dialog);
            return dialog.Model;
        }

        /// <summary>
        /// Centers the export dialog on the working area of the monitor that holds the main window,
        /// instead of centering it on the owner.
        /// </summary>
        public void ShowExcelExportDialog(ExportInformationModel informationModel)
        {
            history.AddNavigation(nameof(ShowExcelExportDialog));
            var dialog = new ExcelExportDialog(informationModel);
            dialog.WindowState = WindowState.Normal;
            var mainWindow = Application.Current.MainWindow;
            var workingArea = Screen
                .FromHandle(new WindowInteropHelper(mainWindow).EnsureHandle())
                .WorkingArea;
            // The screen working area is given in device pixels. The main window's device
            // transform gives the scale that converts it to WPF units, and 1.0 is used when no
            // transform is available.
            var transformToDevice = PresentationSource.FromVisual(mainWindow) is HwndSource hwndSource
                ? hwndSource.CompositionTarget?.TransformToDevice
                : (Matrix?)null;
            var compositionScale = transformToDevice?.M11 ?? 1.0;
            dialog.WindowState = WindowState.Normal;
            // At scale 1.5, a working area at Top 0 with Height 1440 becomes 960 units. A dialog
            // 400 high then gets Top 0 + 480 - 200 = 280.
            dialog.Top = (workingArea.Top / compositionScale) +
                         (workingArea.Height / compositionScale) / 2 -
                         dialog.Height / 2;
            dialog.Left = (workingArea.Left / compositionScale) +
                          (workingArea.Width / compositionScale) / 2 -
                          dialog.Width / 2;
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Sizes the print dialog to the full working-area height, with a width of at most 0.8
        /// times that height, centered horizontally.
        /// </summary>
        public void ShowPrintDialog(ExportInformationModel informationModel)
        {
            history.AddNavigation(nameof(ShowPrintDialog));
            var dialog = new PrintDialog(informationModel);
            var mainWindow = Application.Current.MainWindow;
            var workingArea = Screen
                .FromHandle(new WindowInteropHelper(mainWindow).EnsureHandle())
                .WorkingArea;
            var transformToDevice = PresentationSource.FromVisual(mainWindow) is HwndSource hwndSource
                ? hwndSource.CompositionTarget?.TransformToDevice
                : (Matrix?)null;
            var compositionScale = transformToDevice?.M11 ?? 1.0;
            dialog.WindowState = WindowState.Normal;
            dialog.Top = workingArea.Top / compositionScale;
            dialog.Height = workingArea.Height / compositionScale;
            // At scale 1, a 1920 by 1040 working area gives Height 1040, Width min(1920, 832) =
            // 832 and Left 960 - 416 = 544.
            dialog.Width = Math.Min(workingArea.Width / compositionScale, dialog.Height * 0.8);
            dialog.Left = (workingArea.Left / compositionScale) +
                          (workingArea.Width / compositionScale) / 2 -
                          dialog.Width / 2;
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
        }

        public void OpenSystemStatusWindow()
        {
            history.AddNavigation(nameof(OpenSystemStatusWindow));
            // Opened modeless, so the user can keep working in the main window while it is open.
            OpenWindow(new SystemStatusWindow());
        }

        public void OpenAboutDialog()
        {
            history.AddNavigation(nameof(OpenAboutDialog));
            OpenDialog(new AboutDialog());
        }

        /// <summary>
        /// Allows only one help window at a time. It is null while no help window is open.
        /// </summary>
        private HelpWindow helpWindow;

        public void OpenHelpWindow()
        {
            history.AddNavigation(nameof(OpenHelpWindow));
            if (helpWindow == null)
            {
                // The second argument is the path of the help resource inside the executing
                // assembly.
                helpWindow = new HelpWindow(System.Reflection.Assembly.GetExecutingAssembly().FullName,
                    "/LocalizedResources/Help/Help_Unite Assign");
                helpWindow.Closed += HelpWindowOnClosed;
                helpWindow.ShowActivated = true;
                helpWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                helpWindow.Show();
            }
            else
            {
                // A second request only focuses the open help window instead of creating another
                // one.
                helpWindow.Focus();
            }
        }

        public void CloseHelpWindow()
        {
            // Closing raises Closed, and HelpWindowOnClosed then clears the field.
            helpWindow?.Close();
        }

        public void OnMainWindowStateChanged(WindowState windowState)
        {
            // Only states other than minimized are stored, so the last visible state is kept while
            // the window is minimized.
            if (windowState != WindowState.Minimized)
                windowStatePriorToMinimized = windowState;
        }

        private WindowState windowStatePriorToMinimized = WindowState.Normal;

        /// <summary>
        /// Unhooks the handler and clears the field so the next OpenHelpWindow creates a new
        /// window. It also restores the main window if it was minimized.
        /// </summary>
        private void HelpWindowOnClosed(object sender, EventArgs eventArgs)
        {
            helpWindow.Closed -= HelpWindowOnClosed;
            helpWindow = null;
            if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                Application.Current.MainWindow.WindowState = this.windowStatePriorToMinimized;
            Application.Current.MainWindow.Focus();
        }

        public event EventHandler ShellClicked;

        public void InvokeShellClicked()
        {
            // A new empty EventArgs is passed, and nothing happens when there are no subscribers.
            ShellClicked?.Invoke(this, new EventArgs());
        }

        [Conditional("DEBUG")]
        private void ValidateState()
        {
        }

        /// <summary>
        /// Starts as Accepted, so with no registered close actions the caller proceeds without a
        /// prompt.
        /// </summary>
        private async Task<Confirmation> ConfirmAndRunCloseActions()
        {
            var result = Confirmation.AsAccepted();
            if (ConfirmCloseRequired)
            {
                result = ShowConfirmationDialog(Strings.ApplicationName, Strings.Shell_Logout_Confirmation_Message, "",
                    FeedbackKind.Warning, Strings.Common_Dialog_Label_Yes, Strings.Common_Dialog_Label_Cancel, Strings.Common_Dialog_Label_No);
                // A result that converts to true but is not Accepted does not run the actions, but
                // it still clears them below.
                if (result)
                {
                    var closed = true;
                    if (result.Accepted)
                    {
                        // The actions are run from a copy, so an action that changes the list does
                        // not break the loop.
                        var actions = closeActions.ToList();
                        foreach (var action in actions)
                        {
                            // The right side is always evaluated, so every action runs even after
                            // one fails. If the actions return true, false, true, closed ends as
                            // false.
                            closed &= await action.Invoke();
                        }
                    }

                    // Only a full success clears the list. Otherwise the result becomes Canceled
                    // and the actions stay registered for the next attempt.
                    if (closed)
                        closeActions.Clear();
                    else
                        result = Confirmation.AsCanceled();
                }
            }

            return result;
        }

        /// <summary>
        /// Opens the dialog modally, centered on the main window, and returns ShowDialog's result.
        /// Only ShowConfirmationDialog uses that result.
        /// </summary>
        private bool? OpenDialog(Window dialog)
        {
            dialog.Owner = Application.Current.MainWindow;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return dialog.ShowDialog();
        }

        /// <summary>
        /// Like OpenDialog, but modeless: Show returns at once and there is no result.
        /// </summary>
        private void OpenWindow(Window win)
        {
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.Show();
        }
    }
}
