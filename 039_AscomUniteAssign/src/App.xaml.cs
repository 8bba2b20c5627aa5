/*
 * Starts and stops the Assign WPF application and serves as the object other code queries for
 * licenses, logout, command-line arguments and auto-lock timing. OnStartup first checks
 * configuration and may hand over to the auto-updater. It then fills the shared application
 * properties and wires exception and data-access handlers into the shell's history. Logout closes
 * the main window and sets a flag that OnExit reads to start a new instance after stopping
 * publish/subscribe. LoadAutoLockSettingsAsync reads the auto-lock values from platform settings,
 * and settings notifications keep them current.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.AutoUpdater;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.DotNet;
using Ascom.Unite.UtilityLibrary.DotNet.Extensions;

namespace Ascom.Unite.Assign
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : ILicensedApplication, ILogout, ICommandLineParameterApp, IAutoLockApp
    {
        /// <summary>
        /// Set only by Logout; tells OnExit to relaunch the executable.
        /// </summary>
        private bool loggingOut;
        protected override async void OnStartup(StartupEventArgs e)
        {
            // Set before the first await: the start window is created there and its login reads them.
            this.CommandLineParameters = e.Args;

            // A true UseInProcessService setting stops startup at once, before any update check or
            // handler wiring.
            if (AppSettings.Get<bool>("UseInProcessService"))
            {
                MessageBox.Show("The value of the UseInProcessService variable is incorrect. The application cannot run.");
                Current.Shutdown();
                return;
            }

            if (AppSettings.Get<bool>("EnableAutoUpdate"))
            {
                var updateManifestUrl = new Uri(AppSettings.Get<string>("AutoUpdateManifestUrl"));
                // When the updater reports exit, startup ends here, and none of the properties or
                // handlers below are set up.
                var exit = await AutoUpdate.UpdateIfNecessary(updateManifestUrl, "Resources/Assign.ico_64x64.png", "UniteAssign.ico");
                if (exit)
                {
                    return;
                }
            }

            ApplicationPropertiesSingleton.Instance.ApplicationHeader = Strings.ApplicationHeader;
            ApplicationPropertiesSingleton.Instance.ApplicationNameShort = Strings.ApplicationName;
            ApplicationPropertiesSingleton.Instance.ApplicationName = Strings.ApplicationNameLong;
            ApplicationPropertiesSingleton.Instance.HideApplicationListInAboutDialog = true;
            ApplicationPropertiesSingleton.Instance.AboutBoxSoftwareNumber = "SW000701";

            // Exceptions raised before this point are not routed into the shell history.
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            DispatcherUnhandledException += HandleDispatcherUnhandledException;

            // Every data-access event is logged to history; the second handler also alerts the
            // user when the event is an exception.
            ServiceLocator.UniteFacade.DataAccessUpdated += AddDataAccessToHistory;
            ServiceLocator.UniteFacade.DataAccessUpdated += UniteFacade_DataAccessUpdated;
            base.OnStartup(e);
        }

        private void AddDataAccessToHistory(object sender, DataAccessEventArgs e)
        {
            ServiceLocator.ShellViewModel.History.AddDataAccess(e.AccessEventKind, e.Message);

            if (e.InnerException != null)
            {
                ServiceLocator.ShellViewModel.History.AddException(e.InnerException);
            }
        }

        private void UniteFacade_DataAccessUpdated(object sender, DataAccessEventArgs e)
        {
            if (e.AccessEventKind != DataAccessEventKind.ExceptionRaised)
            {
                return;
            }

            var msg = $"{e.Message}{Environment.NewLine}{Environment.NewLine}After closing this dialog you can press CTRL+ALT+H for exception details...";

            // When an Application exists, the box is shown through the dispatcher, so it runs on
            // the UI thread and is owned by the main window; otherwise it is shown directly.
            if (Current != null)
            {
                Current.Dispatcher.InvokeAsync(() => MessageBox.Show(Current.MainWindow, msg, "Data access error", MessageBoxButton.OK, MessageBoxImage.Error));
            }
            else
            {
                MessageBox.Show(msg, "Data access error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ServiceLocator.ShellViewModel.History.AddException(e.ExceptionObject as Exception);
        }

        private void HandleDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ServiceLocator.ShellViewModel.History.AddException(e.Exception);
            // Marking the exception handled keeps the application running after a UI-thread
            // exception, which is only logged.
            e.Handled = true;
        }

        public void Logout()
        {
            // The flag is set before closing, so OnExit, which closing the main window may
            // trigger, sees the relaunch request.
            this.loggingOut = true;
            Current?.MainWindow?.Close();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            PublishSubscribeFacade.Instance.Stop();

            if (this.loggingOut)
            {
                // Starts a fresh copy of the entry executable, so a logout ends in a new instance
                // rather than a plain exit.
                Process.Start(Assembly.GetEntryAssembly().Location);
            }
        }

        /// <summary>
        /// Starts empty, and nothing in this class fills it; ReloadLicensedProducts likewise
        /// completes without loading anything.
        /// </summary>
        public IDictionary<string, LicensedProduct> LicensedProducts { get; } = new Dictionary<string, LicensedProduct>();

        public Task ReloadLicensedProducts()
        {
            return Task.FromResult(false);
        }

        public int AutoLockMinutes { get; set; }

        public async Task LoadAutoLockSettingsAsync()
        {
            // Current values are loaded before subscribing, and both subscriptions feed
            // CheckForAutoLockMinutes.
            await this.GetAutoLockSetting();

            await PublishSubscribeFacade.Instance.Subscribe("SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C", this.CheckForAutoLockMinutes, false);
            await PublishSubscribeFacade.Instance.Subscribe("SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7", this.CheckForAutoLockMinutes, false);
        }

        private async Task GetAutoLockSetting()
        {
            var query = new ApplicationSettingLiteQuery(Constants.PlatformApplicationIdentifierGuid, "uniteassign", "AutoLockMinutes") { SettingKeyStartsWith = false };
            var setting = await CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(query);

            // A missing result list, no item, or an item of another type leaves the setting at 0.
            var addOrUpdateCommand = setting.Items?.FirstOrDefault() as ApplicationSettingAddOrUpdateLiteCommand;
            this.AutoLockMinutes = addOrUpdateCommand?.IntValue ?? 0;

            var settingWarnSeconds = await CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(new ApplicationSettingLiteQuery(Constants.PlatformApplicationIdentifierGuid, "uniteassign", "AutoLockWarningSeconds"));

            var addOrUpdateCommandWarnSeconds = settingWarnSeconds.Items?.FirstOrDefault() as ApplicationSettingAddOrUpdateLiteCommand;
            this.AutoLockWarningSeconds = addOrUpdateCommandWarnSeconds?.IntValue ?? 0;

            // Make sure there are at least 2 seconds warning if there is an auto lock so the user can stop the process.
            if (this.AutoLockMinutes > 0 && this.AutoLockWarningSeconds < 2)
            {
                this.AutoLockWarningSeconds = 2;
            }
        }

        private void CheckForAutoLockMinutes(NotificationData data)
        {
            var setting = SettingsNotification.Parse(data);

            // Notifications for other applications or categories are ignored.
            if (setting.ApplicationIdentifier != Constants.PlatformApplicationIdentifierGuid || setting.CategoryKey != "uniteassign")
            {
                return;
            }

            // Single-key updates apply the notified integer directly; other keys under the
            // single-update topic change nothing.
            if (setting.Topic == "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C" && setting.Key == "AutoLockMinutes")
            {
                this.AutoLockMinutes = setting.IntValue.Value;
            }
            else if (setting.Topic == "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C" && setting.Key == "AutoLockWarningSeconds")
            {
                this.AutoLockWarningSeconds = setting.IntValue.Value;
            }
            else if (setting.Topic == "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7")
            {
                // For a bulk change, both settings are re-read in the background, and the handler
                // returns without awaiting the reload.
                Task.Run(() => this.GetAutoLockSetting());
            }
        }

        public string[] CommandLineParameters { get; private set; }

        public int AutoLockWarningSeconds { get; set; }

    }
}
