/*
 * Holds the shared state of a login screen: credentials, progress and error flags, the local or
 * OpenID Connect login mode, database status and message text. Derived classes supply the commands
 * and run the login, then report the outcome through the two events. Setters of the values that
 * affect logging in raise a change notification and then ask LogInCommand to re-query whether it
 * can run. For that reason LogInCommand must be assigned before any of those setters is called.
 */
using Ascom.Unite.Presentation.Facades.Resources;
using Prism.Commands;
using Prism.Mvvm;
using Presentation.WPF.ConfigTool.Views;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.Linq.Expressions;

namespace Presentation.WPF.ConfigTool.ViewModels
{
    public abstract class LoginViewModelBase : BindableBase
    {
        private bool isLoginInProgress;
        private bool isLoginError;
        private string username;
        private string password;
        private string information;
        private string extendedInformation;
        private bool invalidDatabase;
        private string databaseAction;
        private bool loginUsingLocal;
        private bool loginUsingOIDC;
        private bool forceLoginLocal;

        public DelegateCommand LogInCommand { get; set; }
        public DelegateCommand LogInOpenIDCommand { get; set; }

        public DelegateCommand SwitchLoginCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand ReadMoreCommand { get; set; }

        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged only when the new value differs
        /// from the stored one.
        /// </summary>
        public bool ForceLoginLocal
        {
            get => forceLoginLocal;
            set
            {
                SetProperty(ref forceLoginLocal, value, nameof(ForceLoginLocal));
            }
        }

        public bool LoginUsingLocal
        {
            get { return loginUsingLocal; }
            set
            {
                SetProperty(ref loginUsingLocal, value, nameof(LoginUsingLocal));
            }
        }

        public bool LoginUsingOIDC
        {
            get { return loginUsingOIDC; }
            set
            {
                SetProperty(ref loginUsingOIDC, value, nameof(LoginUsingOIDC));
            }
        }

        public string DatabaseAction
        {
            get
            {
                return databaseAction;
            }
            set
            {
                databaseAction = value;
                // Raises the notification on every assignment, even when the value is unchanged.
                OnPropertyChanged(() => DatabaseAction);
            }
        }

        public bool InValidDatabase
        {
            get
            {
                return invalidDatabase;
            }
            set
            {
                invalidDatabase = value;
                OnPropertyChanged(() => InValidDatabase);
                // The command re-evaluates its predicate after this flag changes.
                LogInCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsLoginInProgress
        {
            get => isLoginInProgress;
            set
            {
                // The guard skips the notification and command re-query when the value is already
                // set.
                if (isLoginInProgress != value)
                {
                    isLoginInProgress = value;
                    OnPropertyChanged(() => IsLoginInProgress);
                    LogInCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsLoginError
        {
            get => isLoginError;
            set
            {
                if (isLoginError != value)
                {
                    isLoginError = value;
                    OnPropertyChanged(() => IsLoginError);
                }
            }
        }

        public string Username
        {
            get => username;
            set
            {
                username = value;
                // Editing the username clears any shown error through the property, so bound views
                // see IsLoginError become false.
                IsLoginError = false;
                OnPropertyChanged(() => Username);
                LogInCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get => password;
            set
            {
                // Repeating the same password does nothing, so the command is not re-queried.
                if (password != value)
                {
                    password = value;
                    isLoginError = false;
                    OnPropertyChanged(() => Password);
                    LogInCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string Information
        {
            get
            {
                return information;
            }
            set
            {
                // Assigning the same text returns early, and no PropertyChanged is raised.
                if (value == information)
                {
                    return;
                }

                information = value;
                OnPropertyChanged(() => Information);
            }
        }

        public string ExtendedInformation
        {
            get
            {
                return extendedInformation;
            }
            set
            {
                extendedInformation = value;
                OnPropertyChanged(() => ExtendedInformation);
            }
        }

        public string ReadMoreLinkText
        {
            get
            {
                // The text comes from the resource class and never changes at run time, so this
                // property raises no notification.
                return LocalizationResource.Login_ReadMoreLinkText;
            }
        }

        protected LoginView Window { get; set; }


        public bool CanLogin()
        {
            // Requires a non-empty username and password and no login already running. For
            // example, username "admin" with a null password gives false, and adding a password
            // while isLoginInProgress is true still gives false.
            return !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password) && !isLoginInProgress;
        }

        public event LoginError LogdInErrorEvent;

        public event LogdIn LoggedInEvent;

        /// <summary>
        /// The null-conditional call makes raising this event with no subscribers a no-op.
        /// </summary>
        protected void InvokeLoginErrorEvent()
        {
            LogdInErrorEvent?.Invoke();
        }

        protected void InvokeLoginEvent()
        {
            LoggedInEvent?.Invoke();
        }

        /// <summary>
        /// Looks up localized strings by key from the named resource set embedded in the executing
        /// assembly, using the current UI culture.
        /// </summary>
        protected ResourceManager Manager { get; } = new ResourceManager("Presentation.WPF.ConfigTool.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
    }
}
