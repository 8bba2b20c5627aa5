namespace Ascom.Unite.Presentation.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Ascom.Unite.Presentation.Resources;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Presentation.Views;

    /// <summary>
    /// Content of the AutoLockWindow: watches the input of the application, shows the coming lock
    /// during the warning seconds and locks after the idle minutes of the IAutoLockApp.
    /// </summary>
    public partial class AutoLockControl : UserControl
    {
        private static AutoLockControl current;

        private readonly List<Window> hiddenWindows = new List<Window>();

        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        private DateTime lastInput = DateTime.UtcNow;

        public AutoLockControl()
        {
            this.InitializeComponent();
            this.ViewModel.UnlockMessage = LocalizationResource.ApplicationLockUnlockMessageTemplate;
            this.DataContext = this.ViewModel;
            this.ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(AutoLockViewModel.IsLocked) && !this.ViewModel.IsLocked)
                {
                    this.Release();
                }
            };
        }

        /// <summary>
        /// Whether the application is locked now; long operations check it before they write.
        /// </summary>
        public static bool IsLocked => current?.ViewModel.IsLocked == true;

        public AutoLockViewModel ViewModel { get; } = new AutoLockViewModel();

        /// <summary>
        /// Creates the lock window and starts watching the idle time; called once the
        /// IAutoLockApp has loaded its settings. Later calls do nothing.
        /// </summary>
        public static void Start()
        {
            if (current != null)
            {
                return;
            }

            current = new AutoLockWindow().AutoLockControl;
            InputManager.Current.PreNotifyInput += (sender, e) => current.lastInput = DateTime.UtcNow;
            current.timer.Tick += (sender, e) => current.OnTick();
            current.timer.Start();
        }

        public static void ShowOperationAbortedMessageBox()
        {
            MessageBox.Show(LocalizationResource.ApplicationLockOperationAborted, LocalizationResource.ApplicationLockLocked, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Hides the other visible windows of the application until the lock is released.
        /// </summary>
        public void HideWindows()
        {
            var window = Window.GetWindow(this);
            foreach (var other in Application.Current.Windows.OfType<Window>().Where(w => w != window && w.IsVisible).ToList())
            {
                this.hiddenWindows.Add(other);
                other.Hide();
            }
        }

        private void OnTick()
        {
            if (this.ViewModel.IsLocked)
            {
                return;
            }

            var window = (AutoLockWindow)Window.GetWindow(this);
            var app = Application.Current as IAutoLockApp;
            var left = app == null ? null : AutoLockViewModel.GetTimeUntilLock(app.AutoLockMinutes, DateTime.UtcNow - this.lastInput);

            if (left == null || left > TimeSpan.FromSeconds(app.AutoLockWarningSeconds))
            {
                // Input during the warning stops the coming lock.
                if (window.IsVisible)
                {
                    this.Release();
                }

                return;
            }

            if (!window.IsVisible)
            {
                window.Show();
            }

            if (left <= TimeSpan.Zero)
            {
                window.Lock();
            }
        }

        private void Release()
        {
            Window.GetWindow(this)?.Hide();
            this.hiddenWindows.ForEach(w => w.Show());
            this.hiddenWindows.Clear();
            this.lastInput = DateTime.UtcNow;
        }

        private void PasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Password = this.PasswordBox.Password;
        }
    }
}
