/*
 * Backs the auto-lock screen: it works out how long is left before the lock, checks a typed
 * password to unlock, and offers logout and exit. Password feeds UnlockCommand's can-execute
 * check. OnUnlock either clears IsLocked and the password, or fills Information,
 * ExtendedInformation and IsLoginError for the view. IsLoginError is always set through the facade
 * dispatcher's BeginInvoke, so it changes after OnUnlock returns.
 */
#region

using System;
using System.Windows;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Exceptions;
using Ascom.Unite.Presentation.Facades.Resources;
using Prism.Commands;
using Prism.Mvvm;

#endregion

namespace Ascom.Unite.Presentation.ViewModels
{
    public class AutoLockViewModel : BindableBase
    {
        private bool isLoginError;

        #region Constructors

        public AutoLockViewModel()
        {
            // Unlock is enabled only while the password field is non-empty. The check reads the
            // field, not the property, and the Password setter raises RaiseCanExecuteChanged so
            // the button follows typing. The command must exist before Password is first set,
            // because that setter calls into it.
            this.UnlockCommand = new DelegateCommand(this.OnUnlock, () => !string.IsNullOrEmpty(this.password));
            this.LogoutCommand = new DelegateCommand(this.OnLogout);
            this.ExitCommand = new DelegateCommand(this.OnExit);
        }

        #endregion

        /// <summary>
        /// Time left before the lock for the given idle time: the lock is due when it is zero or
        /// less. Null when auto-lock is off (0 minutes or less).
        /// </summary>
        public static TimeSpan? GetTimeUntilLock(int autoLockMinutes, TimeSpan idle)
        {
            if (autoLockMinutes <= 0)
            {
                return null;
            }

            // For example, 5 minutes with 3.5 minutes idle gives 1.5 minutes; 7 minutes idle gives
            // minus 2 minutes, so the lock is due.
            return TimeSpan.FromMinutes(autoLockMinutes) - idle;
        }

        #region UnlockCommand

        public DelegateCommand UnlockCommand { get; set; }

        private void OnUnlock()
        {
            try
            {
                // PreCheck either returns or throws; any throw skips the two lines below, so the
                // screen stays locked and the password is kept.
                ClaimsIdentitySessionManager.PreCheck(this.Password);
                this.IsLocked = false;
                // Clearing the password also disables UnlockCommand through the Password setter.
                this.Password = null;
            }
            catch (CheckCredentialsException exception)
            {
                this.Information = exception.Message;
                this.ExtendedInformation = exception.ExtendedInformation;

                // Queued, not run at once; if IsLoginError is already true, setting it again
                // raises no change notification.
                Facades.Dispatcher.BeginInvoke(
                    () =>
                    {
                        this.IsLoginError = true;
                    });
            }
            catch (Exception exception)
            {
                bool isKnownErrorMessage = false;

                Exception innerException = exception;

                this.Information = string.Format(
                    LocalizationResource.Facade_UnexpectedError_When_Performing_X_Statement,
                    "Unlock application");

                // When the exception message is itself a key in the localization resources, no
                // extended detail is shown; otherwise the deepest inner exception's message is
                // shown.
                isKnownErrorMessage = !string.IsNullOrEmpty(
                    LocalizationResource.ResourceManager.GetString(innerException.Message));
                this.ExtendedInformation = isKnownErrorMessage
                                               ? string.Empty
                                               : AutoLockViewModel.GetInnermostException(exception).Message;
                    // Hack - many exceptions caught here (e.g. SmtpException etc.) contain good information (e.g. "SMTP server not found")
                    //        in inner exceptions which definitely is worth seeing. For example,
                    //        "No error message, but IOException: Unable to write data to the transport connection: An attempt was made to access a socket in a way forbidden by its access permissions"
                    //        might more usefully be "No error message, but IOException: No connection could be made because the target machine actively refused it"

                Facades.Dispatcher.BeginInvoke(
                    () =>
                    {
                        this.IsLoginError = true;
                    });
            }
        }

        private static Exception GetInnermostException(Exception exception)
        {
            Exception innermostException = exception;

            // Walks InnerException links to the end; for an exception with no inner exception, the
            // exception itself is returned.
            while (innermostException.InnerException != null)
            {
                innermostException = innermostException.InnerException;
            }

            return innermostException;
        }

        #endregion

        #region LogoutCommand

        public DelegateCommand LogoutCommand { get; set; }

        private void OnLogout()
        {
            // Does nothing when the running application does not implement IAutoLockApp.
            if (Application.Current is IAutoLockApp app)
            {
                app.Logout();
            }
        }

        #endregion

        #region ExitCommand

        public DelegateCommand ExitCommand { get; set; }

        private void OnExit()
        {
            // Runs synchronously on the application's dispatcher thread; if there is no main
            // window, nothing is closed.
            Application.Current.Dispatcher.Invoke(() => Application.Current?.MainWindow?.Close());
        }

        #endregion

        public bool IsLoginError
        {
            get => this.isLoginError;
            set
            {
                if (this.isLoginError != value)
                {
                    this.isLoginError = value;
                    this.OnPropertyChanged(() => this.IsLoginError);
                }
            }
        }

        private string information;

        public string Information
        {
            get => this.information;
            set
            {
                // Notifies only on a real change, whereas ExtendedInformation below notifies on
                // every set, even with the same value.
                if (value == this.information)
                {
                    return;
                }

                this.information = value;
                this.OnPropertyChanged(() => this.Information);
            }
        }

        private string extendedInformation;

        public string ExtendedInformation
        {
            get => this.extendedInformation;
            set
            {
                this.extendedInformation = value;
                this.OnPropertyChanged(() => this.ExtendedInformation);
            }
        }

        /// <summary>
        /// Read-only localized text; it never raises a change notification.
        /// </summary>
        public string ReadMoreLinkText => LocalizationResource.Login_ReadMoreLinkText;

        private bool isLocked;

        public bool IsLocked
        {
            get => this.isLocked;
            set => this.SetProperty(ref this.isLocked, value);
        }

        private bool isTopWindow;

        public bool IsTopWindow
        {
            get => this.isTopWindow;
            set => this.SetProperty(ref this.isTopWindow, value);
        }

        private string unlockMessage;

        public string UnlockMessage
        {
            get => this.unlockMessage;
            set => this.SetProperty(ref this.unlockMessage, value);
        }

        private string password;

        public string Password
        {
            get => this.password;
            set
            {
                this.SetProperty(ref this.password, value);
                this.UnlockCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
