/*
 * Drives a multi-page setup wizard on top of the WiX Burn bootstrapper engine. It subscribes to
 * the engine's detect, plan and apply events, turns them into one InstallationState, and exposes
 * commands and visibility flags that the page views bind to. Detection fills model.Packages per
 * package id. DetectComplete then derives the overall state, checks machine requirements, and
 * either waits for the user or plans on its own (for uninstall, layout or a non-full display).
 * Plan copies page values into engine variables before asking the engine to plan; PlanComplete
 * calls Apply, and ApplyComplete moves the wizard to its last page. Settings are read from a
 * previous run's XML file at construction and written back when apply begins.
 */
using Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts;
using Ascom.Unite.Installer.Unite.Common;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Xml;
using System.Windows.Threading;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
    /// <summary>
    /// Engine event handlers in this class reach the UI only through the dispatcher passed to the
    /// constructor, either with blocking Invoke calls or inside the State setter.
    /// </summary>
    public class WizardViewModel : BaseViewModel
    {
        #region models

        /// <summary>
        /// Shared with every page view model created in the constructor, so settings, package
        /// states and product flags written here are what the pages read.
        /// </summary>
        private readonly Model model;
        /// <summary>
        /// Used to run UI work (command refreshes, navigation, message boxes, dialogs) from engine
        /// callbacks, and to shut the UI down in silent runs.
        /// </summary>
        private readonly Dispatcher dispatcher;

        #endregion models

        #region page view models

        private readonly InformationViewModel informationViewModel;
        private readonly SummaryViewModel summaryViewModel;
        private readonly ProgressViewModel progressViewModel;
        private readonly FinishViewModel finishViewModel;
        private readonly SelectApplicationsViewModel selectApplicationsViewModel;
        private readonly ServerSettingsViewModel serverSettingsViewModel;
        private readonly ApplicationsSettingsViewModel applicationsSettingsViewModel;

        #endregion

        #region controls sources

        /// <summary>
        /// Wraps wizardPages with a filter, so Items and its CurrentPosition count only pages whose
        /// view model is visible.
        /// </summary>
        private readonly CollectionViewSource viewSource = new CollectionViewSource();
        /// <summary>
        /// Holds all seven pages in fixed wizard order; hiding a page filters it out of the view
        /// rather than removing it from this collection.
        /// </summary>
        private readonly ObservableCollection<UserControl> wizardPages = new ObservableCollection<UserControl>();

        #endregion

        #region members

        private InstallationState state;
        private bool planAttempted;
        private LaunchAction plannedAction;
        private bool downgrade;
        /// <summary>
        /// DateTime.MinValue means that no package execution is in progress; ExecutePackageBegin
        /// sets it and ExecutePackageComplete checks and resets it.
        /// </summary>
        private DateTime executePackageStart;
        private string message;
        private bool canceled;
        /// <summary>
        /// Window handle captured in Plan and handed to Engine.Apply in PlanComplete; it is zero
        /// when no window is attached.
        /// </summary>
        private IntPtr hwnd;
        /// <summary>
        /// Version of the last related bundle reported during detection. It stays null if none was
        /// reported, and then the greater-than test in DetectComplete yields false.
        /// </summary>
        private Version relatedBundleVersion;
        private XmlDocument bootstrapperApplicationXmlDocument;
        private IisHelper iisHelper;
        /// <summary>
        /// Index of the progress page among the visible pages, or -1 when that page is filtered
        /// out.
        /// </summary>
        private int positionOfProgress;
        /// <summary>
        /// Once any executed package reports that a restart is required, this stays true for the
        /// rest of the run.
        /// </summary>
        private bool rebootRequired;
        /// <summary>
        /// Messages appended by MissingInstallRequirements after each successful detection and
        /// exposed through RequirementErrors.
        /// </summary>
        private List<string> requirementErrors;

        #endregion

        #region constructors

        /// <summary>
        /// The order of steps matters here. Handlers are hooked before anything can raise engine
        /// events, and model.Settings is filled before the page view models are built from the
        /// model. The collection view exists before positions are computed, and the commands exist
        /// before the pages can be navigated.
        /// </summary>
        public WizardViewModel(Model model, Dispatcher dispatcher)
        {
            this.model = model;
            this.dispatcher = dispatcher;
            requirementErrors = new List<string>();
            // Called before the settings file is read below.
            FileHelper.MoveOldSettingFiles();

            // Hook up handlers to listen to events from the Bootstrapper.
            model.Bootstrapper.DetectBegin += DetectBegin;
            model.Bootstrapper.DetectRelatedBundle += DetectedRelatedBundle;
            model.Bootstrapper.DetectRelatedMsiPackage += DetectRelatedMsiPackage;
            model.Bootstrapper.DetectPackageComplete += DetectedPackage;
            model.Bootstrapper.DetectComplete += DetectComplete;
            model.Bootstrapper.DetectMsiFeature += DetectMsiFeature;

            model.Bootstrapper.PlanPackageBegin += PlanPackageBegin;
            model.Bootstrapper.PlanComplete += PlanComplete;

            model.Bootstrapper.ApplyBegin += ApplyBegin;
            model.Bootstrapper.CacheAcquireBegin += CacheAcquireBegin;
            model.Bootstrapper.CacheAcquireComplete += CacheAcquireComplete;
            model.Bootstrapper.ExecutePackageBegin += ExecutePackageBegin;
            model.Bootstrapper.ExecutePackageComplete += ExecutePackageComplete;
            model.Bootstrapper.Error += ExecuteError;
            model.Bootstrapper.ResolveSource += ResolveSource;
            model.Bootstrapper.ApplyComplete += ApplyComplete;
            model.Bootstrapper.PlanRelatedBundle += PlanRelatedBundle;

            // An interactive run reuses the previous run's settings file; other runs start from
            // fresh settings. Any exception that escapes the reader is logged, and empty settings
            // are used instead.
            try
            {
                if (model.IsInteractive)
                {
                    model.Settings = GetSettingsFromPreviousInstallation();
                }
                else
                {
                    model.Settings = GetSettingsFromBurnVariables();
                }
            }
            catch (Exception ex)
            {
                Log($"Unable to read settings from previous installation: {ex.Message}");
                // dummy to avoid exceptions later on:
                model.Settings = new SettingsDataContract();
            }

            // create page view models
            informationViewModel = new InformationViewModel();
            summaryViewModel = new SummaryViewModel(model, this);
            progressViewModel = new ProgressViewModel(model, this);
            finishViewModel = new FinishViewModel(model, this);
            selectApplicationsViewModel = new SelectApplicationsViewModel(model, this);
            serverSettingsViewModel = new ServerSettingsViewModel(model, this);
            applicationsSettingsViewModel = new ApplicationsSettingsViewModel(model, this);

            // When a page view models can proceed changed we need to inform commands that they might have to update their state
            // (=re-evaluate their predicates to decide whether they can execute or can't execute)
            new PageViewModel[] { informationViewModel, serverSettingsViewModel, summaryViewModel, progressViewModel, finishViewModel, selectApplicationsViewModel, applicationsSettingsViewModel }
            .ToList().ForEach(pageViewModel =>
            {
                // A change on any page can affect any button, so every command predicate is
                // re-evaluated, and every bound flag is re-raised.
                pageViewModel.CanProceedChanged += (sender, args) =>
                {
                    NextCommand.RaiseCanExecuteChanged();
                    PreviousCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                    FinishCommand.RaiseCanExecuteChanged();
                    ExitCommand.RaiseCanExecuteChanged();
                    InstallCommand.RaiseCanExecuteChanged();
                    RepairCommand.RaiseCanExecuteChanged();
                    UninstallCommand.RaiseCanExecuteChanged();

                    RaisePropertyChanged(() => NextVisible);
                    RaisePropertyChanged(() => PreviousVisible);
                    RaisePropertyChanged(() => CancelEnabled);
                    RaisePropertyChanged(() => FinishEnabled);
                    RaisePropertyChanged(() => ExitEnabled);
                    RaisePropertyChanged(() => InstallVisible);
                    RaisePropertyChanged(() => RepairEnabled);
                    RaisePropertyChanged(() => UninstallEnabled);
                };
            });

            // Create the UI controls for each page and bind them to their page view models
            wizardPages.AddRange(new UserControl[]
            {
               new Views.InformationView                   {ViewModel = informationViewModel,           IsEnabled = true,  IsHitTestVisible = true },
               new Views.ServerSettingsView                {ViewModel = serverSettingsViewModel,        IsEnabled = false, IsHitTestVisible = false},
               new Views.SelectApplicationsView            {ViewModel = selectApplicationsViewModel,    IsEnabled = false, IsHitTestVisible = false},
               new Views.ApplicationsSettingsView          {ViewModel = applicationsSettingsViewModel,  IsEnabled = false, IsHitTestVisible = false},
               new Views.SummaryView                       {ViewModel = summaryViewModel,               IsEnabled = false, IsHitTestVisible = false},
               new Views.ProgressView                      {ViewModel = progressViewModel,              IsEnabled = false, IsHitTestVisible = false},
               new Views.FinishView                        {ViewModel = finishViewModel,                IsEnabled = false, IsHitTestVisible = false},
            });

            // Hook up the notification mechanism, so the Wizard View Model will receive notifications when the wizard tab pages are updated
            viewSource.Source = wizardPages;

            // only show pages whose view model is visible
            viewSource.Filter +=
                (o, args) =>
                {
                    // Pages whose view model has IsVisible false are rejected. Items without a
                    // UserControl keep the default acceptance.
                    var page = args.Item as UserControl;
                    if (page != null)
                        args.Accepted = ((PageViewModel)page.DataContext).IsVisible;
                };
            // Notifies the newly current page's view model each time the selection moves. This
            // expects the current item to be a FrameworkElement whose DataContext is a
            // PageViewModel.
            viewSource.View.CurrentChanged += (sender, args) => ((PageViewModel)((FrameworkElement)viewSource.View.CurrentItem).DataContext).BecameCurrent();

            // Computed once now and again whenever the filtered view changes, for example after
            // ShowHideWizardPage refreshes it. NextCommand is still null at this point, which
            // GetPositionOfProgress tolerates with its null-conditional call.
            GetPositionOfProgress();
            // Observe changes to the collection view
            viewSource.View.CollectionChanged += (sender, e) =>
            {
                GetPositionOfProgress();
            };

            // Create the commands
            NextCommand = new RelayCommand(obj =>
            {
                // All pages except the first start disabled and unclickable, so a page becomes
                // interactive only once Next reaches it. Moving back never disables it again.
                Items.MoveCurrentToNext();
                EnableCurrentWizardPage();

                NextCommand.RaiseCanExecuteChanged();
                PreviousCommand.RaiseCanExecuteChanged();
                InstallCommand.RaiseCanExecuteChanged();

                RaisePropertyChanged(() => NextVisible);
                RaisePropertyChanged(() => PreviousVisible);
                RaisePropertyChanged(() => InstallVisible);
            },
            obj =>
            {
                // Next is allowed only while the current page can proceed, the position is before
                // the page preceding progress, and detection has finished with Absent or Present.
                // With all seven pages visible, progress is at 5, so Next works at positions 0 to
                // 3, and at 4 Install takes over.
                if (!(Items.CurrentItem is FrameworkElement element)) return false;
                if (!(element.DataContext is PageViewModel pageViewModel)) return false;
                return pageViewModel.CanProceed && (Items.CurrentPosition < PositionBeforeProgress) && (State == InstallationState.DetectedAbsent || State == InstallationState.DetectedPresent);
            });

            PreviousCommand = new RelayCommand(obj =>
            {
                // Nothing is enabled here, because every earlier page was enabled when Next first
                // reached it.
                Items.MoveCurrentToPrevious();

                NextCommand.RaiseCanExecuteChanged();
                PreviousCommand.RaiseCanExecuteChanged();
                InstallCommand.RaiseCanExecuteChanged();

                RaisePropertyChanged(() => NextVisible);
                RaisePropertyChanged(() => PreviousVisible);
                RaisePropertyChanged(() => InstallVisible);
            },
             obj =>
             {
                 // Blocked on the first page, and in every state other than the two detected ones,
                 // so it is disabled during initializing and applying.
                 return Items.CurrentPosition > 0 && (State == InstallationState.DetectedAbsent || State == InstallationState.DetectedPresent);
             }
             );

            InstallCommand = new RelayCommand(obj =>
            {
                // Moves onto the progress page and then plans. The action is Install when either
                // of the two selection flags on the model is set, and Uninstall otherwise.
                Items.MoveCurrentToNext();
                Plan(model.IsUniteAssignInstall || model.IsUniteAmInstall ? LaunchAction.Install : LaunchAction.Uninstall);
            },
             obj =>
             {
                 if (!(Items.CurrentItem is FrameworkElement element)) return false;
                 if (!(element.DataContext is PageViewModel pageViewModel)) return false;
                 return pageViewModel.CanProceed && Items.CurrentPosition == PositionBeforeProgress && (State == InstallationState.DetectedAbsent || State == InstallationState.DetectedPresent);
             }
             );
            // Both predicates return false, so UninstallEnabled and RepairEnabled are always
            // false. An uninstall is planned from DetectComplete when the command line asks for
            // it.
            UninstallCommand = new RelayCommand(obj => Plan(LaunchAction.Uninstall), obj => { return false; });
            RepairCommand = new RelayCommand(obj => Plan(LaunchAction.Repair), obj => { return false; });
            // Finish, Exit and Cancel all just close the window; they differ only in the states
            // that enable them. Cancel does not set Canceled.
            FinishCommand = new RelayCommand(obj => View.Close(), obj => { return State == InstallationState.Applied || State == InstallationState.Failed; });
            ExitCommand = new RelayCommand(obj => View.Close(), obj => { return State == InstallationState.DetectedNewer; });
            CancelCommand = new RelayCommand(obj => View.Close(),
                obj => { return !Canceled && (State == InstallationState.Applying || State == InstallationState.DetectedAbsent || State == InstallationState.DetectedPresent); });

            // The bundle's package data is loaded once; RetrieveSizeOfPackages queries it after
            // every detection.
            bootstrapperApplicationXmlDocument = ReadBootstrapperApplicationData();

            // The splash screen is closed only after the view model is fully built.
            model.Engine.CloseSplashScreen();
        }
        #endregion constructors

        #region commands

        public RelayCommand NextCommand { get; private set; }

        public RelayCommand PreviousCommand { get; private set; }

        public RelayCommand InstallCommand { get; private set; }

        public RelayCommand UninstallCommand { get; private set; }

        public RelayCommand RepairCommand { get; private set; }

        public RelayCommand FinishCommand { get; private set; }

        public RelayCommand ExitCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        #endregion

        /// <summary>
        /// Returns the live list, so callers see messages added by later detections.
        /// </summary>
        public List<string> RequirementErrors => requirementErrors;

        #region bindingProperties
        // Bindind properties
        public bool PreviousVisible => State == InstallationState.DetectedAbsent;

        /// <summary>
        /// Set from ExecutePackageComplete; raises its own change notification for the bound view.
        /// </summary>
        public bool RebootRequired
        {
            get { return rebootRequired; }
            set
            {
                rebootRequired = value;
                RaisePropertyChanged(() => RebootRequired);
            }
        }

        /// <summary>
        /// Unlike NextCommand, this ignores CanProceed and the detected-state test, so the button
        /// can be visible but disabled. It is hidden from the page before progress onward, and
        /// whenever a newer version blocks the run.
        /// </summary>
        public bool NextVisible => (Items.CurrentPosition < PositionBeforeProgress) && (State != InstallationState.DetectedNewer);

        /// <summary>
        /// Uses the same position and state test as InstallCommand but not CanProceed, so the
        /// Install button can show while disabled.
        /// </summary>
        public bool InstallVisible => (Items.CurrentPosition == PositionBeforeProgress) && (State == InstallationState.DetectedAbsent || State == InstallationState.DetectedPresent);

        /// <summary>
        /// These flags re-query the command predicates. Bindings update them only when a
        /// property-change notification is raised for them, from the State setter or from a page's
        /// CanProceedChanged.
        /// </summary>
        public bool UninstallEnabled => UninstallCommand.CanExecute(this);

        public bool RepairEnabled => RepairCommand.CanExecute(this);

        public bool FinishEnabled => FinishCommand.CanExecute(this);

        public bool ExitEnabled => ExitCommand.CanExecute(this);

        public bool CancelEnabled => CancelCommand.CanExecute(this);

        /// <summary>
        /// Positions in this view count visible pages only, so the same index can refer to
        /// different pages after ShowHideWizardPage.
        /// </summary>
        public ICollectionView Items => viewSource.View;

        /// <summary>
        /// The field and the log are written on the caller's thread, which for engine events is not
        /// the UI thread. Notifications then run synchronously through dispatcher.Invoke, so the
        /// caller waits until every command and bound flag has been refreshed. Title is re-raised
        /// because it is derived from State.
        /// </summary>
        public InstallationState State
        {
            get => state;
            set
            {
                state = value;
                Log($"State set to {State.ToString()}");

                dispatcher.Invoke(() =>
                {
                    NextCommand.RaiseCanExecuteChanged();
                    PreviousCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                    FinishCommand.RaiseCanExecuteChanged();
                    ExitCommand.RaiseCanExecuteChanged();
                    InstallCommand.RaiseCanExecuteChanged();
                    RepairCommand.RaiseCanExecuteChanged();
                    UninstallCommand.RaiseCanExecuteChanged();

                    RaisePropertyChanged(() => State);
                    RaisePropertyChanged(() => Title);
                    RaisePropertyChanged(() => NextVisible);
                    RaisePropertyChanged(() => PreviousVisible);
                    RaisePropertyChanged(() => CancelEnabled);
                    RaisePropertyChanged(() => FinishEnabled);
                    RaisePropertyChanged(() => ExitEnabled);
                    RaisePropertyChanged(() => InstallVisible);
                    RaisePropertyChanged(() => RepairEnabled);
                    RaisePropertyChanged(() => UninstallEnabled);
                });
            }
        }

        /// <summary>
        /// Plan writes the backing field directly, so no change notification is raised there.
        /// </summary>
        public bool PlanAttempted
        {
            get => planAttempted;
            set
            {
                planAttempted = value;
                RaisePropertyChanged(() => PlanAttempted);
            }
        }

        /// <summary>
        /// Plan also writes this field directly; Title picks up the new action on the next State
        /// change.
        /// </summary>
        public LaunchAction PlannedAction
        {
            get => plannedAction;
            set
            {
                plannedAction = value;
                RaisePropertyChanged(() => PlannedAction);
            }
        }

        /// <summary>
        /// Set only by DetectedRelatedBundle, and only to true. DetectComplete then treats the run
        /// like a newer installed version.
        /// </summary>
        public bool Downgrade
        {
            get => downgrade;
            set
            {
                downgrade = value;
                RaisePropertyChanged(() => Downgrade);
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Cleared by Refresh and Plan. While it is true, ExecuteError answers every engine error
        /// with Cancel.
        /// </summary>
        public bool Canceled
        {
            get => canceled;
            set
            {
                canceled = value;
                RaisePropertyChanged(() => Canceled);
            }
        }

        /// <summary>
        /// Derived entirely from State, plannedAction, Canceled and planAttempted. Within Failed,
        /// Canceled takes priority over the planned action. For example, Failed with Canceled
        /// false, a plan attempted and a Repair action gives "Failed to repair". Failed before any
        /// plan gives "Unexpected failure".
        /// </summary>
        public string Title
        {
            get
            {
                switch (State)
                {
                    case InstallationState.Initializing:
                        return "Initializing...";

                    case InstallationState.DetectedPresent:
                        return "Installed";

                    case InstallationState.DetectedNewer:
                        return "Installed version not upgradable";

                    case InstallationState.DetectedAbsent:
                        return "Not installed";

                    case InstallationState.Applying:
                        switch (plannedAction)
                        {
                            case LaunchAction.Install: return "Installing...";

                            case LaunchAction.Repair: return "Repairing...";

                            case LaunchAction.Uninstall: return "Uninstalling...";

                            default: return "Unexpected action state";
                        }

                    case InstallationState.Applied:
                        switch (plannedAction)
                        {
                            case LaunchAction.Install: return "Successfully installed";

                            case LaunchAction.Repair: return "Successfully repaired";

                            case LaunchAction.Uninstall: return "Successfully uninstalled";

                            default: return "Unexpected action state";
                        }

                    case InstallationState.Failed:
                        if (Canceled)
                        {
                            return "Canceled";
                        }
                        else if (planAttempted)
                        {
                            switch (plannedAction)
                            {
                                case LaunchAction.Install: return "Failed to install";

                                case LaunchAction.Repair: return "Failed to repair";

                                case LaunchAction.Uninstall: return "Failed to uninstall";

                                default: return "Unexpected action state";
                            }
                        }
                        else
                        {
                            return "Unexpected failure";
                        }

                    default:
                        return $"Unknown view model state ({State})";
                }
            }
        }

        /// <summary>
        /// Captured in PlanComplete just before Applying. ExecuteError restores it when the user
        /// cancels, and ApplyComplete skips setting Applied or Failed when State equals it.
        /// </summary>
        public InstallationState PreApplyState { get; set; }
        public Window View { get; set; }

        /// <summary>
        /// The page on which Install replaces Next. When progress is hidden, positionOfProgress is
        /// -1, this becomes -2, and neither Next nor Install can execute.
        /// </summary>
        private int PositionBeforeProgress => positionOfProgress - 1;
        #endregion

        #region methods

        /// <summary>
        /// Restarts detection; DetectBegin then resets State to Initializing, and DetectComplete
        /// recomputes everything.
        /// </summary>
        public void Refresh()
        {
            Canceled = false;
            model.Engine.Detect();
        }

        /// <summary>
        /// Matches the exact runtime type of each page, not derived types. The view is refreshed
        /// after each match so the filter runs again, and the progress position is then recomputed
        /// even when no page matched.
        /// </summary>
        public void ShowHideWizardPage(Type type, bool visible)
        {
            foreach (var wizardPage in wizardPages.Where(wizardPage => wizardPage.GetType() == type))
            {
                ((PageViewModel)wizardPage.DataContext).IsVisible = visible;
                viewSource.View.Refresh();
            }
            GetPositionOfProgress();
        }

        /// <summary>
        /// Returns the same object on later calls, so pages edit model.Settings in place, and
        /// ApplyBegin saves those edits. The list is created on demand because settings read from
        /// file may lack it. Names are compared with ordinal, case-sensitive equality, and the
        /// first match wins.
        /// </summary>
        public InstallerSettingsDataContract GetApplicationSettings(string appName)
        {
            if (model.Settings.ApplicationSettingsArray == null) model.Settings.ApplicationSettingsArray = new Collection<InstallerSettingsDataContract>();

            var applicationSetting = model.Settings
                .ApplicationSettingsArray
                .FirstOrDefault(setting => { return setting.Name == appName; });

            if (applicationSetting == null)
            {
                applicationSetting = new InstallerSettingsDataContract()
                {
                    Name = appName,
                };
                model.Settings.ApplicationSettingsArray.Add(applicationSetting);
            }

            return applicationSetting;
        }

        /// <summary>
        /// The command line wins only for variables listed in ParametersSetOnCommandLine. Only the
        /// exact text "1" counts as true, so "true" or "yes" on the command line give false.
        /// </summary>
        public bool CommandLineFirst(string variable, bool savedValue)
        {
            if (!model.ParametersSetOnCommandLine.Contains(variable))
            {
                return savedValue;
            }

            return model.Engine.StringVariables[variable] == "1";
        }

        /// <summary>
        /// Same precedence rule; the engine variable's text is returned as is.
        /// </summary>
        public string CommandLineFirst(string variable, string savedValue)
        {
            if (!model.ParametersSetOnCommandLine.Contains(variable))
            {
                return savedValue;
            }

            return model.Engine.StringVariables[variable];
        }

        /// <summary>
        /// Copies the current page values into Burn string variables for the packages to use. Two
        /// activation flags are written as "0" regardless of selections, and booleans become "1" or
        /// "0" with invariant culture. Plan calls this first, so every plan, including automatic
        /// ones, uses the page values as they are at that moment.
        /// </summary>
        private void SetEngineVariables()
        {
            model.Bootstrapper.Log(LogLevel.Verbose, "Setting engine variables.");

            // application settings
            model.Engine.StringVariables["BURN_INSTALLLOCATION"] = serverSettingsViewModel.InstallLocation;
            // activate alarm agent
            model.Engine.StringVariables["BURN_ACTIVATE_ALARM_AGENT"] = 0.ToString(CultureInfo.InvariantCulture);
            // activate event view
            model.Engine.StringVariables["BURN_ACTIVATE_EVENT_VIEW"] = 0.ToString(CultureInfo.InvariantCulture);
            // activate assign service
            model.Engine.StringVariables["BURN_ACTIVATE_ASSIGN"] = (selectApplicationsViewModel.InstallUniteAssign ? 1 : 0).ToString(CultureInfo.InvariantCulture);

            // activate uniteam
            model.Engine.StringVariables["BURN_ACTIVATE_UNITEAM"] = (selectApplicationsViewModel.InstallUniteAm ? 1 : 0).ToString(CultureInfo.InvariantCulture);
            // server host
            model.Engine.StringVariables["BURN_SERVER_HOST"] = serverSettingsViewModel.ServerHost;
            // server port
            model.Engine.StringVariables["BURN_SERVER_PORT"] = serverSettingsViewModel.ServerPort;
            // multiple servers
            model.Engine.StringVariables["BURN_ENABLE_MULTIPLESERVERS"] = serverSettingsViewModel.EnableMultipleServers ? "1" : "0";
        }

        #endregion

        #region event handlers (bootstrapper)

        /// <summary>
        /// Records the engine status on the model. In a passive run the window is closed
        /// asynchronously; in any other non-full display mode the dispatcher is shut down. State
        /// moves to Applied or Failed only if it still differs from PreApplyState. After a user
        /// cancel, ExecuteError has already set it back, so it stays there. Finally the last
        /// visible page is shown and enabled.
        /// </summary>
        private void ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            this.model.Result = e.Status;
            if (Display.Full != this.model.Command.Display)
            {
                if (Display.Passive == this.model.Command.Display)
                {
                    this.model.Bootstrapper.Log(LogLevel.Verbose, "Automatically closing the window for non-interactive install");
                    dispatcher.BeginInvoke((Action)(() => { View.Close(); }));
                }
                else
                {
                    this.dispatcher.InvokeShutdown();
                }
            }

            if (State != PreApplyState)
            {
                State = Hresult.Succeeded(e.Status) ? InstallationState.Applied : InstallationState.Failed;
            }

            dispatcher.Invoke(() => { Items.MoveCurrentToLast(); EnableCurrentWizardPage(); });
        }

        /// <summary>
        /// Always answers Ok, so this handler never prompts for another source location.
        /// </summary>
        private void ResolveSource(object sender, ResolveSourceEventArgs e)
        {
            e.Result = Result.Ok;
        }

        /// <summary>
        /// Runs under a lock on this instance. Once Canceled is set, every error is answered with
        /// Cancel. During Applying, the cancellation error code restores the pre-apply state, and
        /// nothing is shown. Otherwise the message is stored; only a full-display run then asks the
        /// user or retries.
        /// </summary>
        private void ExecuteError(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            lock (this)
            {
                if (!Canceled)
                {
                    if (InstallationState.Applying == State && 1223 == e.ErrorCode) // The operation was canceled by the user. (yup, that's ERROR_CANCELLED from Win32)
                    {
                        State = PreApplyState;
                    }
                    else
                    {
                        Message = e.ErrorMessage;

                        if (Display.Full == model.Command.Display)
                        {
                            if (ErrorType.HttpServerAuthentication == e.ErrorType || ErrorType.HttpProxyAuthentication == e.ErrorType)
                            {
                                e.Result = Result.TryAgain;  // let the engine retry the authentication.
                            }
                            else
                            {
                                MessageBoxButton msgbox = MessageBoxButton.OK;
                                // For example, a UIHint of 0x14 masks to 4, which gives YesNo.
                                // Masked values 2 and 5 to 15 fall back to OK.
                                switch ((int)e.UIHint & 0xF) // only look at the button group bits from the MSI engine.
                                {
                                    case 0: msgbox = MessageBoxButton.OK; break;
                                    case 1: msgbox = MessageBoxButton.OKCancel; break;
                                    case 3: msgbox = MessageBoxButton.YesNoCancel; break;
                                    case 4: msgbox = MessageBoxButton.YesNo; break;
                                    default: msgbox = MessageBoxButton.OK; break;
                                }
                                // The message names the engine's log file location, taken from the
                                // WixBundleLog variable.
                                string messageBoxText = $"{e.ErrorMessage} {Environment.NewLine}{Environment.NewLine} A log file can be found at {model.Engine.StringVariables["WixBundleLog"]}.";
                                MessageBoxResult result = MessageBoxResult.None;
                                // Invoke blocks this engine callback until the user closes the
                                // box; that answer becomes the reply below.
                                dispatcher.Invoke(() =>
                                {
                                    // Make sure the message box has an owner so the upcoming Cancel can make the Window go away.
                                    result = MessageBox.Show(View, messageBoxText, "Ascom Unite Installer", msgbox, MessageBoxImage.Error);
                                });
                                // The answer is passed back only when the masked hint equals the
                                // chosen button enum value, which holds for 0, 1, 3 and 4. For
                                // other hints, e.Result keeps whatever value it already had. The
                                // cast maps MessageBoxResult to Result by numeric value.
                                if (((int)e.UIHint & 0xF) == (int)msgbox)
                                {
                                    e.Result = (Result)result;
                                }
                            }
                        }
                    }
                }
                else
                {
                    e.Result = Result.Cancel;
                }
            }
        }

        /// <summary>
        /// Acts only when ExecutePackageBegin recorded a start time, so packages that were not
        /// executed cannot change RebootRequired. A RestartRequired result latches the flag to
        /// true.
        /// </summary>
        private void ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            // Return to DateTime.MinValue to signal the ExecutePackageBegin that the operation was completed.
            if (executePackageStart > DateTime.MinValue)
            {
                executePackageStart = DateTime.MinValue;
                if (!RebootRequired)
                {
                    RebootRequired = e.Restart == ApplyRestart.RestartRequired;
                }
            }
        }

        /// <summary>
        /// A package that will not execute gets MinValue, so the matching Complete handler ignores
        /// it. For the one package id tested below, during an install command, a longer-wait
        /// message is also shown on the progress page.
        /// </summary>
        private void ExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            // Only record the operation start time when the package is actually going to be executed.
            // Related bundle packages may enter here, but the Execute events will never fire.
            executePackageStart = (e.ShouldExecute) ? DateTime.Now : DateTime.MinValue;

            if (e.PackageId == "WebView2")
            { 
                if (model.Command.Action == LaunchAction.Install)
                {
                    dispatcher.Invoke(() => progressViewModel.MsiMessage = "Installing WebView2 Runtime. This might take a few minutes.");
                    Log("Installing WebView2 Runtime. This might take a few minutes.");
                }
            }
        }

        private void CacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
        }

        private void CacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
        {
        }

        /// <summary>
        /// Saves the settings just before the engine starts changing the machine, so the next
        /// interactive run can prefill the pages. Any failure is only logged, and apply continues.
        /// </summary>
        private void ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            try
            {
                Log($"serverSettings.Information='{serverSettingsViewModel.Information}'. serverSettings.SkipValidation={serverSettingsViewModel.SkipValidation}");
                SaveSettingsForNextInstallation(model.Settings);
            }
            catch (Exception ex)
            {
                Log($"Unable to save settings for next installation: {ex.Message}");
            }
        }

        /// <summary>
        /// PreApplyState is recorded before the switch to Applying, so the cancel handling in
        /// ExecuteError and ApplyComplete can compare against it. A failed plan goes straight to
        /// Failed, and apply is not called.
        /// </summary>
        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (Hresult.Succeeded(e.Status))
            {
                PreApplyState = State;
                State = InstallationState.Applying;
                model.Engine.Apply(hwnd);
            }
            else
            {
                State = InstallationState.Failed;
            }
        }

        /// <summary>
        /// The package named by the MbaNetfxPackageId variable is first set to request nothing.
        /// After that, a package listed in model.Packages with a RequestState has its request
        /// replaced by that value. Unknown ids keep whatever request the engine or the first step
        /// chose.
        /// </summary>
        private void PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            if (model.Engine.StringVariables.Contains("MbaNetfxPackageId") && e.PackageId.Equals(model.Engine.StringVariables["MbaNetfxPackageId"], StringComparison.Ordinal))
            {
                e.State = RequestState.None;
            }

            if(e.PackageId != null && !model.Packages.ContainsKey(e.PackageId))
            {
                return;
            }

            if (e.PackageId != null)
            {
                var installation = model.Packages[e.PackageId];
                if (installation.RequestState != null)
                {
                    Trace.WriteLine(
                        $"Request state set to {installation.RequestState} for package {e.PackageId} with installation state {installation.InstallationState}.");
                    e.State = installation.RequestState.Value;
                }
            }
        }

        /// <summary>
        /// Compares the bundle's own version with the related bundle's version. If the related one
        /// is greater, the state is DetectedNewer. Otherwise it is Present only if every package in
        /// model.Packages is DetectedPresent, which also holds for an empty dictionary. For
        /// example, one package Present and another Absent gives DetectedAbsent.
        /// </summary>
        private void DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            var version = new Version(model.Engine.StringVariables["WixBundleVersion"]);
            if (relatedBundleVersion > version)
            {
                State = InstallationState.DetectedNewer;
            }
            else
            {
                State = (model.Packages.All(package => package.Value.InstallationState == InstallationState.DetectedPresent)) ? InstallationState.DetectedPresent : InstallationState.DetectedAbsent;
            }
            // Sizes are read whatever the detected state, and before any plan is started below.
            RetrieveSizeOfPackages();

            Log($"DetectComplete, State set to {State}");

            // An uninstall command skips the requirement checks and the user pages. It selects the
            // page before the last visible one, then plans the uninstall, each step waiting for
            // the UI thread.
            if (LaunchAction.Uninstall == model.Command.Action)
            {
                model.Bootstrapper.Log(LogLevel.Verbose, "Invoking automatic plan for uninstall");
                dispatcher.Invoke(() => Items.MoveCurrentToLast());
                dispatcher.Invoke(() => Items.MoveCurrentToPrevious());
                dispatcher.Invoke(() => Plan(LaunchAction.Uninstall));
            }
            else
            {
                if (Hresult.Succeeded(e.Status))
                {
                    // A missing requirement and a downgrade both reuse DetectedNewer. That
                    // disables Next, Install and Cancel and enables only Exit, and the view jumps
                    // to the page before the last visible one.
                    if (MissingInstallRequirements())
                    {
                        State = InstallationState.DetectedNewer;
                    }

                    if (Downgrade)
                    {
                        State = InstallationState.DetectedNewer;
                    }

                    if (State == InstallationState.DetectedNewer)
                    {
                        dispatcher.Invoke(() => Items.MoveCurrentToLast());
                        dispatcher.Invoke(() => Items.MoveCurrentToPrevious());
                    }

                    // A layout run goes through PlanLayout. Any other action is planned
                    // automatically only when the display is not full; a full-display run waits
                    // for the user's Install.
                    if (LaunchAction.Layout == model.Command.Action)
                    {
                        PlanLayout();
                    }
                    else if (Display.Full != model.Command.Display)
                    {
                        model.Bootstrapper.Log(LogLevel.Verbose, "Invoking automatic plan for non-interactive mode.");
                        dispatcher.Invoke(() => Plan(model.Command.Action));
                    }
                }
                else
                {
                    State = InstallationState.Failed;
                }
            }

            // The information page becomes clickable only after detection has finished.
            informationViewModel.IsHitTestVisible = true;

            // The |= keeps product flags that were already set and adds any product found
            // installed, before the pages refresh from those flags.
            model.IsUniteAmInstall |= IsProductInstalled("UniteAMClient");
            model.IsAlarmAgentInstall |= IsProductInstalled("AlarmAgentClient");
            model.IsUniteAssignInstall |= IsProductInstalled("AssignClient");
            model.IsEventViewInstall |= IsProductInstalled("EventViewClient");

            selectApplicationsViewModel.RefreshApplications();
            serverSettingsViewModel.Refresh();
        }

        /// <summary>
        /// True when the package id is known and its state is anything but DetectedAbsent. It is
        /// also true when the state is Absent but a related installation was recorded as present.
        /// For example, Absent with related Present gives true, and an unknown id gives false.
        /// </summary>
        public bool IsProductInstalled(string productId)
        {
            return model.Packages.ContainsKey(productId) &&
                   (
                       (model.Packages[productId].InstallationState != InstallationState.DetectedAbsent)
                        || (model.Packages[productId].InstallationState == InstallationState.DetectedAbsent
                        && model.Packages[productId].RelatedInstallationState == InstallationState.DetectedPresent)
                   );
        }

        /// <summary>
        /// Present maps to DetectedPresent, Absent to DetectedAbsent and Superseded to
        /// DetectedNewer. Any other engine state is treated as absent.
        /// </summary>
        private void DetectedPackage(object sender, DetectPackageCompleteEventArgs e)
        {
            Log($"DetectedPackage: e.PackageID={e.PackageId}, e.State={e.State}");

            InstallationState installationState;
            switch (e.State)
            {
                case PackageState.Present:
                    installationState = InstallationState.DetectedPresent;
                    break;

                case PackageState.Absent:
                    installationState = InstallationState.DetectedAbsent;
                    break;

                case PackageState.Superseded:
                    installationState = InstallationState.DetectedNewer;
                    break;

                default:
                    installationState = InstallationState.DetectedAbsent;
                    break;
            }

            Log($"DetectedPackage: installationState={installationState}");

            SetPackageState(e.PackageId, installationState);
        }

        /// <summary>
        /// Only major upgrades and minor updates are handled. Windows Installer is asked whether
        /// the related product code is installed. If it is not, the package's related state becomes
        /// Absent with version 0.0; if it is, Present with the reported version. The feature loop
        /// only logs.
        /// </summary>
        private void DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            Log($"DetectRelatedMsiPackage: PackageID={e.PackageId}, Operation={e.Operation}, Installed Version={e.Version}, ProductCode={e.ProductCode}");

            string productCode = e.ProductCode;
            RelatedOperation operation = e.Operation;
            string packageId = e.PackageId;
            Version version = e.Version;

            Log($"Detected existing related package {packageId} (product: {productCode}) at version {version}, which will be {operation}");

            if (operation == RelatedOperation.MajorUpgrade || operation == RelatedOperation.MinorUpdate)
            {
                // every time we are given a top-level MsiPackage, we check to see if the corresponding ProductInstallation is installed
                // if not, we need to mark the package as Absent BEFORE it is installed

                var product = new ProductInstallation(productCode);
                if (!product.IsInstalled)
                {
                    Log($"Migrating Package {packageId}, which is not installed, so marking it and it's features as Absent");
                    SetPackageRelatedState(packageId, InstallationState.DetectedAbsent, new Version());

                    return;
                }
                else
                {
                    Log($"Migrating features for MajorUpgrade of Package {packageId}");

                    SetPackageRelatedState(packageId, InstallationState.DetectedPresent, version);

                    foreach (var feature in product.Features)
                    {
                        if (feature.State == InstallState.Local)
                        {
                            Log($"Migrating feature {feature.FeatureName} of Package {packageId} - marking as Present");
                        }
                        else
                        {
                            Log($"Migrating feature {feature.FeatureName} of Package {packageId} - marking as Absent");
                        }
                    }
                }
            }
        }

        private void DetectMsiFeature(object sender, DetectMsiFeatureEventArgs e)
        {
            Log($"DetectMsiFeature: PackageID={e.PackageId}, Feature={e.FeatureId}, State={e.State}");
        }

        /// <summary>
        /// Keeps the version of the last related bundle reported. A Downgrade operation sets the
        /// flag, and nothing in this class clears it afterwards.
        /// </summary>
        private void DetectedRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            relatedBundleVersion = e.Version;
            if (e.Operation == RelatedOperation.Downgrade)
            {
                Downgrade = true;
            }

            Log($"DetectedRelatedBundle: Version={e.Version}, Downgrade={Downgrade}");
        }

        /// <summary>
        /// Initializing disables the navigation commands until DetectComplete sets a detected
        /// state.
        /// </summary>
        private void DetectBegin(object sender, DetectBeginEventArgs e)
        {
            Log($"DetectedBegin: e.Installed={e.Installed}, e.PackageCount={e.PackageCount}");

            State = InstallationState.Initializing;
            PlanAttempted = false;
        }

        /// <summary>
        /// Engine variables are set first so the plan sees the current page values. The window
        /// handle is read here for the later Apply; a WindowInteropHelper needs the UI thread,
        /// which is why callers dispatch this method.
        /// </summary>
        private void Plan(LaunchAction action)
        {
            SetEngineVariables();
            this.planAttempted = true;
            this.plannedAction = action;
            this.hwnd = (View == null) ? IntPtr.Zero : new WindowInteropHelper(View).Handle;
            Canceled = false;
            model.Engine.Plan(plannedAction);
        }

        private void PlanLayout()
        {
            // With no layout folder given, an interactive run asks for one and plans only after
            // the user confirms; a non-interactive run with no folder lays out into the current
            // directory.
            if (String.IsNullOrEmpty(model.Command.LayoutDirectory))
            {
                this.model.LayoutDirectory = Directory.GetCurrentDirectory();
                if (Display.Full == model.Command.Display)
                {
                    ShowLayoutDialog();
                    return;
                }
            }
            else
            {
                this.model.LayoutDirectory = model.Command.LayoutDirectory;
            }

            // Run through the dispatcher because Plan reads the window handle of View.
            this.dispatcher.Invoke((Action)(() =>
            {
                Plan(model.Command.Action);
            }));
        }

        #endregion

        #region privateMethods

        /// <summary>
        /// Counts the visible pages before the one bound to progressViewModel. With all seven pages
        /// visible this gives 5; with the application-settings page hidden it gives 4. Without a
        /// match the result is -1. Next and Install are then re-evaluated.
        /// </summary>
        private void GetPositionOfProgress()
        {
            if (viewSource.View == null) return;

            var position = 0;
            var found = false;
            var enumerator = this.viewSource.View.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (((FrameworkElement)enumerator.Current).DataContext == progressViewModel)
                {
                    found = true;
                    break;
                }
                else
                {
                    position++;
                }
            }

            positionOfProgress = found ? position : -1;

            RaisePropertyChanged(() => NextVisible);
            RaisePropertyChanged(() => InstallVisible);

            // Null-conditional because the first call happens in the constructor, before
            // NextCommand is created.
            NextCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Makes the page at the view's current position usable; pages start disabled except the
        /// first.
        /// </summary>
        private void EnableCurrentWizardPage()
        {
            var userControl = (UserControl)this.Items.CurrentItem;
            userControl.IsEnabled = true;
            userControl.IsHitTestVisible = true;
        }

        /// <summary>
        /// Reads no engine variables; it returns fresh settings whose application list is empty.
        /// </summary>
        private SettingsDataContract GetSettingsFromBurnVariables()
        {
            return new SettingsDataContract()
            {
                ApplicationSettingsArray = new Collection<InstallerSettingsDataContract>()
            };
        }
        /// <summary>
        /// Deserializes the file written by SaveSettingsForNextInstallation. Missing files or
        /// directories, I/O, permission and XML errors give default settings, whose application
        /// list may be null until GetApplicationSettings creates it. Other exceptions propagate to
        /// the constructor's catch.
        /// </summary>
        private SettingsDataContract GetSettingsFromPreviousInstallation()
        {
            var settings = new SettingsDataContract();
            try
            {
                using (var fs = new FileStream(FileHelper.PathToClientSettingsFile, FileMode.Open, FileAccess.Read))
                {
                    using (var reader = XmlDictionaryReader.CreateTextReader(fs, new XmlDictionaryReaderQuotas()))
                    {
                        settings = (SettingsDataContract)new DataContractSerializer(settings.GetType()).ReadObject(reader);
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (IOException)
            {
            }
            catch (SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (XmlException)
            {
            }

            return settings;
        }

        /// <summary>
        /// The directory and its read access are prepared only when the file does not exist yet.
        /// The listed I/O and permission errors are swallowed, while errors from the directory step
        /// reach ApplyBegin's catch.
        /// </summary>
        private void SaveSettingsForNextInstallation(SettingsDataContract settingsDataContract)
        {
            var pathToClientSettings = FileHelper.PathToClientSettingsFile;
            var fileAlreadyExists = File.Exists(pathToClientSettings);
            if (!fileAlreadyExists)
            {
                FileHelper.CreateDirectoryAndSetReadAccessControl(pathToClientSettings);
            }

            try
            {
                using (var fs = new FileStream(pathToClientSettings, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    // OpenOrCreate keeps the old bytes, so the file is truncated first; otherwise
                    // a shorter document would leave old text after its end.
                    fs.SetLength(0);

                    var settings = new XmlWriterSettings
                    {
                        Indent = true,
                        NewLineOnAttributes = true,
                        Encoding = Encoding.UTF8
                    };

                    using (var writer = XmlWriter.Create(fs, settings))
                    {
                        writer.WriteStartDocument();
                        new DataContractSerializer(settingsDataContract.GetType()).WriteObject(writer, settingsDataContract);
                        writer.WriteEndDocument();
                    }
                }

                // set file access in case user restarts client after installing, to autofill again
                if (!fileAlreadyExists)
                {
                    FileHelper.SetFileReadWriteAccessControl(pathToClientSettings);
                }
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (IOException)
            {
            }
            catch (SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Writes each message both to trace listeners and to the engine's log at Standard level.
        /// </summary>
        private void Log(string str)
        {
            Trace.WriteLine(str);
            model.Bootstrapper.Log(LogLevel.Standard, str);
        }

        /// <summary>
        /// A new id is stored with the given state. For an existing id, Absent is ignored, so a
        /// placeholder from SetPackageRelatedState or an earlier Present survives. For example, an
        /// entry created as Absent with related Present stays unchanged when Absent is reported,
        /// and becomes Present when Present is reported.
        /// </summary>
        private void SetPackageState(string packageId, InstallationState installationState)
        {
            Dictionary<string, Model.PackageInformation> packages = model.Packages;

            if (!packages.ContainsKey(packageId))
            {
                packages.Add(packageId, new Model.PackageInformation {InstallationState = installationState});
            }
            else
            {
                var info = model.Packages[packageId];
                // do not overwrite last installation state with absent.s
                if (installationState == InstallationState.DetectedAbsent) 
                { 
                    return; 
                }
                info.InstallationState = installationState;
                packages[packageId] = info;
            }
        }
        /// <summary>
        /// A new id is entered as DetectedAbsent, carrying the related state and version, so
        /// IsProductInstalled can still count it through the related state. An existing entry keeps
        /// its own state; only the related fields change.
        /// </summary>
        private void SetPackageRelatedState(string packageId, InstallationState installationState, Version version)
        {
            if (!model.Packages.ContainsKey(packageId))
            {
                model.Packages.Add(packageId, new Model.PackageInformation { InstallationState = InstallationState.DetectedAbsent, RelatedInstallationState = installationState, InstalledVersion = version });
            }
            else
            {
                var info = model.Packages[packageId];
                info.RelatedInstallationState = installationState;
                info.InstalledVersion = version;
                model.Packages[packageId] = info;
            }
        }

        /// <summary>
        /// A related bundle that the engine would leave alone is requested Absent instead, so apply
        /// removes it.
        /// </summary>
        private void PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            Log($"PlanRelatedBundle: e.BundleId={e.BundleId}, e.State={e.State}");

            if (e.State == RequestState.None)
            {
                e.State = RequestState.Absent;
                Log($"PlanRelatedBundle: New state, e.State={e.State}");
            }
        }

        /// <summary>
        /// Loads the bundle data file next to the executing assembly. If that directory cannot be
        /// determined, an empty document is returned; its null root makes RetrieveSizeOfPackages
        /// log and skip.
        /// </summary>
        private XmlDocument ReadBootstrapperApplicationData()
        {
            var xmlDoc = new XmlDocument();
            var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            
            if (exeDir == null) return xmlDoc;
            
            var filePath = Path.Combine(exeDir, "BootstrapperApplicationData.xml");
            xmlDoc.Load(filePath);

            return xmlDoc;
        }

        /// <summary>
        /// Keys are copied first because the loop writes entries back into model.Packages, and
        /// changing the dictionary can invalidate an enumeration of its keys. Each package's
        /// element is looked up by its Package attribute under the namespace prefix mapped below. A
        /// missing element is logged and skipped; a missing or non-numeric size attribute throws
        /// and is logged by the catch.
        /// </summary>
        private void RetrieveSizeOfPackages()
        {
            var rootNode = bootstrapperApplicationXmlDocument.DocumentElement;

            if (rootNode == null)
            {
                Log("Unable to retrieve install sizes of install packages.");
                return;
            }

            var nsmgr = new XmlNamespaceManager(bootstrapperApplicationXmlDocument.NameTable);
            nsmgr.AddNamespace("bad", "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData");

            var packages = new List<string>(model.Packages.Keys);

            foreach (var package in packages)
            {
                Log($"RetrieveSizeOfPackages, package.Key:{package}.");

                try
                {
                    var wixPackageProperties = rootNode.SelectSingleNode(
                        $"bad:WixPackageProperties[@Package='{package}']", nsmgr);

                    if (wixPackageProperties == null)
                    {
                        Log($"Unable to retrieve install size for package {package}.");
                        continue;
                    }

                    if (wixPackageProperties.Attributes == null)
                    {
                        Log($"Install package {package} contains no attributes.");
                        continue;
                    }

                    var info = model.Packages[package];
                    info.InstallSize = Int32.Parse(wixPackageProperties.Attributes["InstalledSize"].Value);
                    Log($"InstallSize for package {package} is {info.InstallSize} bytes.");
                    model.Packages[package] = info;
                }
                catch (Exception e)
                {
                    Log($"Error retrieving size of package {package}. Error: {e.Message}.");
                }
            }
        }

        /// <summary>
        /// Both checks always run, and their messages are appended. The result reflects every
        /// message in the list, including any kept from an earlier call.
        /// </summary>
        private bool MissingInstallRequirements()
        {
            var message = string.Empty;
            if (NETVersionNotMet(out message))
            {
                requirementErrors.Add(message);
            }

            if (OSRequirementsNotMet(out message))
            {
                requirementErrors.Add(message);
            }

            return requirementErrors.Count > 0;
        }

        /// <summary>
        /// Reads the framework's Release value from the 32-bit registry view of the local machine.
        /// A missing value, or one below the threshold, records the framework-version message and
        /// returns true.
        /// </summary>
        private bool NETVersionNotMet(out string error)
        {
            error = string.Empty;
            var result = false;

            using (var ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
                if ((ndpKey.GetValue("Release") != null) && ((int)ndpKey.GetValue("Release") >= 528040)) result = true;
                else error = ".NET Framework version 4.8 or higher is required.";
            }

            return !result;
        }

        /// <summary>
        /// Major versions above 6 pass, and major 6 passes only with a minor above 0. For example,
        /// 6.1 passes, while 6.0 and 5.1 fail and record the message.
        /// </summary>
        private bool OSRequirementsNotMet(out string error)
        {
            error = string.Empty;
            var result = false;

            if (Environment.OSVersion.Version.Major > 6)// Windows 8 or later
                result = true;

            else if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 0)
                result = true;

            else
            {
                error = "This application is only supported on Windows 7, Windows Server 2008 R2, or higher.";
            }

            return !result;
        }

        /// <summary>
        /// Shows the folder picker on the UI thread, preset to the current directory that
        /// PlanLayout stored. OK stores the chosen folder and plans the layout; any other answer
        /// closes the window, and nothing is planned.
        /// </summary>
        private void ShowLayoutDialog()
        {
            dispatcher.Invoke(() =>
            {
                var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog()
                {
                    RootFolder = Environment.SpecialFolder.MyComputer,
                    SelectedPath = model.LayoutDirectory
                };
                var result = folderBrowserDialog.ShowDialog();
                if (System.Windows.Forms.DialogResult.OK == result)
                {
                    model.LayoutDirectory = folderBrowserDialog.SelectedPath;
                    Plan(model.Command.Action);
                }
                else
                {
                    View.Close();
                }
            });
        }
        #endregion
    }
}
