/*
 * Drives the login screen: it holds the entered credentials, runs the facade login when both are
 * non-empty, and turns the outcome into navigation or an error message. On success it loads
 * auto-lock settings and fetches licensed products. Then, on the UI dispatcher, it stores them on
 * the application and moves to organization selection or the activation stress test. On failure it
 * logs out, builds a message from the result flags and block time, keeps extended details for the
 * read-more dialog and refocuses the user name field through the view passed to Initialize.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Resources;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.ApplicationParts.Login
{
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Set in Initialize; used to refocus the user name field after any failed attempt.
        /// </summary>
        private ILoginView loginView;
        private string username;
        private string password;
        private string loginMessage;
        private string extendedInformation;
        
        public BusyWaiter BusyWaiter { get; } = new BusyWaiter();

        public LoginViewModel()
        {
            if (InDesignMode)
            {
                Username = "testuser";
                Password = "Password";
                LoginMessage = "Problem when logging in.";
                ExtendedInformation = "Contact your system administrator.";
            }

            // The can-execute check is re-evaluated whenever Username or Password changes; the
            // body repeats the check because Execute can be called directly.
            LoginCommand = new Prism.Commands.DelegateCommand(
                async () =>
                    {
                        if (!Username.IsNullOrEmpty() && !Password.IsNullOrEmpty())
                        {
                            await DoLoginAsync();
                        }
                    },
                () => !Username.IsNullOrEmpty() && !Password.IsNullOrEmpty())
                            .ObservesProperty(() => Username)
                            .ObservesProperty(() => Password);

            ReadMoreCommand = new Prism.Commands.DelegateCommand(
                () => ShellViewModel.ShowInformationDialog(
                    Strings.Login_Extended_Information_Title,
                    ExtendedInformation,
                    FeedbackKind.Error));
        }

        public void Initialize(IShellViewModel shellViewModel, IUniteFacade uniteFacade, ILoginView view)
        {
            base.Initialize(shellViewModel, uniteFacade);

            this.loginView = view;

            // Clearing Username and Password also clears LoginMessage through their setters;
            // ExtendedInformation keeps its last value.
            Username = "";
            Password = "";
            LoginMessage = "";
        }

        public string Username
        {
            get => username;
            set
            {
                // Any edit to the credentials clears the previous error message, so a failure text
                // disappears as soon as the user types.
                SetProperty(ref username, value, () => Username);
                LoginMessage = "";
            }
        }

        public string Password
        {
            get => password;
            set
            {
                SetProperty(ref password, value, () => Password);
                LoginMessage = "";
            }
        }

        public string LoginMessage
        {
            get => loginMessage;
            set => SetProperty(ref loginMessage, value, () => LoginMessage);
        }

        public string ExtendedInformation
        {
            get => extendedInformation;
            set => SetProperty(ref extendedInformation, value, () => ExtendedInformation);
        }

        public string ReadMoreLinkText => LocalizationResource.Login_ReadMoreLinkText;

        public Prism.Commands.DelegateCommand LoginCommand { get; }

        public Prism.Commands.DelegateCommand ReadMoreCommand { get; }

        private async Task DoLoginAsync()
        {
            // Logged before the attempt with the user name only; the password is not passed to
            // history.
            ShellViewModel.History.AddAction("LoginView", "LoginAsync", Username);

            using (var waiter = new WaitCursor(BusyWaiter, "DoLoginAsync"))
            {
                LoginMessage = "";

                // The result converts to a boolean that selects the success branch, and its flags
                // describe why a failed attempt was rejected.
                var result = await UniteFacade.LoginAsync(Username, Password);

                if (result)
                {
                    // Auto-lock starts only when the running application implements IAutoLockApp,
                    // and only after its settings have loaded.
                    var autoLockApp = System.Windows.Application.Current as IAutoLockApp;
                    if (autoLockApp != null)
                    {
                        await autoLockApp.LoadAutoLockSettingsAsync();
                        AutoLockControl.Start();
                    }

                    // Awaiting ContinueWith waits only until the UI work below has been queued
                    // with BeginInvoke, not until it has run, so navigation can happen after the
                    // wait cursor is released.
                    await LicensingFacade.Instance.GetLicensedProducts().ContinueWith(
                        task =>
                        {
                            Dispatcher.BeginInvoke(
                                () =>
                                {
                                    if (!task.IsFaulted)
                                    {
                                        var licensedApp = System.Windows.Application.Current as ILicensedApplication;
                                        // Products are keyed by type, so a later product with the
                                        // same type overwrites an earlier one. Without
                                        // ILicensedApplication they are dropped, but navigation
                                        // still proceeds.
                                        foreach (var product in task.Result)
                                        {
                                            if (licensedApp != null)
                                                licensedApp.LicensedProducts[product.Type] = product;
                                        }

                                        var parameterApp = System.Windows.Application.Current as ICommandLineParameterApp;
                                        // The switch is matched case-insensitively, e.g.
                                        // /activationstresstest also selects the stress test.
                                        if (parameterApp != null && parameterApp.CommandLineParameters.Contains(
                                                "/ActivationStressTest",
                                                StringComparer.InvariantCultureIgnoreCase))
                                        {
                                            ShellViewModel.GoToActivationStressTest();
                                        }
                                        else
                                        {
                                            ShellViewModel.GoToOrganizationSelection();
                                        }
                                    }
                                    else
                                    {
                                        // Failing to read licenses undoes the login: the facade is
                                        // logged out and the user returns to the user name field.
                                        System.Windows.MessageBox.Show(
                                            "Cannot get licensed products",
                                            "Error",
                                            System.Windows.MessageBoxButton.OK,
                                            System.Windows.MessageBoxImage.Error);

                                        UniteFacade.Logout();
                                        loginView.RefocusUserName();
                                    }
                                });
                        });
                }
                else
                {
                    // Precedence: invalid credentials come first. Then, when there is no block
                    // time, the checks are missing access rights, failed unit membership, and
                    // finally the server's text or a generic server-access message. A block time
                    // produces the countdown message.
                    string loginMessageText;

                    // If the validation failed the credentials (username/password)
                    // are not valid.
                    if (result.ValidationFailed)
                    {
                        loginMessageText = Strings.Login_Failed_Message;
                    }
                    // If not blocked, it is access rights or server communication failure.
                    else if (!result.BlockTime.HasValue)
                    {
                        // If the access rights check failed the user doesn't have access rights
                        // to run the application
                        if (result.AccessRightsFailed)
                        {
                            loginMessageText = Strings.Login_AccessRights_Failed_Message;
                        }
                        else if (result.UnitMembershipFail)
                        {
                            loginMessageText = Strings.Login_UnitMemberFailed_Message;
                        }
                        // Otherwise display the message that came back from the server, if any.
                        else
                        {
                            loginMessageText = result.Information ?? Strings.Login_ServerAccess_Failed_Message;
                        }
                    }
                    else
                    {
                        loginMessageText = BlockUserMessage(result.BlockTime.Value);
                    }

                    LoginMessage = loginMessageText;
                    // Stored for ReadMoreCommand, which shows it in an error dialog.
                    ExtendedInformation = result.ExtendedInformation;

                    // The facade is logged out after every rejected attempt, so the next attempt
                    // starts from a logged-out facade.
                    UniteFacade.Logout();
                    loginView.RefocusUserName();

                    ShellViewModel.History.AddInput("LoginView", "LoginMessage", "", this.LoginMessage);
                }
            }
        }

        /// <summary>
        /// Takes the block end minus now. Anything up to 1 whole second, including a time already
        /// past, reads as 1 second. Under 60 seconds it uses the seconds component, e.g. 45.7 s
        /// gives 45. Otherwise it shows the end time as hour and two-digit minute, e.g. 9:05.
        /// </summary>
        private static string BlockUserMessage(DateTime time)
        {
            var timeLeft = time.Subtract(DateTime.Now);

            if ((int)timeLeft.TotalSeconds <= 1)
            {
                return Strings.Login_BlockedUserLeft + 1 + Strings.Login_BlockSecond;
            }

            if (timeLeft.TotalSeconds < 60)
            {
                return Strings.Login_BlockedUserLeft + timeLeft.Seconds + Strings.Login_BlockSeconds;
            }

            return Strings.Login_BlockedUser + time.Hour + ":" + time.Minute.ToString("00") + ".";
        }
    }
}
