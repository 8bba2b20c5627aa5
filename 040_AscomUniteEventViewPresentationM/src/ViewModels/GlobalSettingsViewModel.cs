/*
 * Presents the event-view global settings for editing. It loads them asynchronously from
 * EventViewFacade, adds defaults for any setting keys that are absent, and saves the whole model
 * back. Each property reads and writes a keyed GlobalSettingModel whose Value is text, so booleans
 * round-trip through bool.Parse and ToString. Every setter marks the model as changed and
 * re-queries the save command, which is enabled only when there are unsaved changes and OkToSave
 * holds. OkToSave also runs URL validation, which records or clears errors exposed through
 * INotifyDataErrorInfo. Settings reload at construction, on site selection and on a
 * publish-subscribe notification.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using Ascom.Unite.EventView.Presentation.Facades;
using Ascom.Unite.EventView.Presentation.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.EventView.Presentation.Module.ViewModels
{
    /// <summary>
    /// With a shared creation policy, MEF hands out one instance per container, so every importer
    /// sees the same settings state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class GlobalSettingsViewModel : BindableBase, INotifyDataErrorInfo
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IDataErrorHolder dataErrorHolder;
        /// <summary>
        /// Localized strings are read from the module's LocalizationResource in the executing
        /// assembly.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.EventView.Presentation.Module.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Both validation messages are looked up once, in the constructor.
        /// </summary>
        private readonly string invalidUrlMissingFormatParametersMessage;
        private readonly string invalidUrlMessage;
        private GlobalSettingsModel globalSettings;
        private bool canEditGlobalSettings;
        /// <summary>
        /// Set to true by any edit. It is cleared after a load completes and after a save
        /// completes.
        /// </summary>
        private bool isChanged = false;

        [ImportingConstructor]
        public GlobalSettingsViewModel( IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent )
        {
            this.eventAggregator = eventAggregator;
            // ThreadOption.UIThread makes the handler run on the UI thread, where the bound
            // properties are updated.
            this.eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe( OnSiteSelected, ThreadOption.UIThread );

            invalidUrlMissingFormatParametersMessage = resourceManager.GetStringSafe("UniteView_CallConnectServiceUrlMissingFormatParameters");
            invalidUrlMessage = resourceManager.GetStringSafe("UniteView_CallConnectServiceUrlInvalid");

            // Each add or remove on the holder reports a property name here, which is raised as
            // ErrorsChanged so bound controls refresh their error display.
            dataErrorHolder = new DataErrorHolder((pn) =>
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(pn));
            });

            // CanSave gates the Save button; it is re-evaluated only when a setter or command
            // calls RaiseCanExecuteChanged.
            SaveGlobalSettingsCommand = new DelegateCommand( Save, CanSave );
            AddDismissReasonCommand = new DelegateCommand( AddDismissReason );
            DeleteDismissReasonCommand = new DelegateCommand( DeleteDismissReason );
            AddPredefinedReminderCommand = new DelegateCommand( AddPredefinedReminder );
            DeletePredefinedReminderCommand = new DelegateCommand( DeletePredefinedReminder );

           
            BusyWaiter = new BusyWaiter();
            // An empty model is in place until the first load completes; until then the getters
            // treat missing settings as false or as an empty string.
            globalSettings = new GlobalSettingsModel();
            canEditGlobalSettings = false;
            // Any notification on this topic reloads the settings from the service.
            Ascom.Unite.Presentation.Facades.PublishSubscribeFacade.Instance.Subscribe( "EventViewGlobalSettingsUpdated 853852BA-5B79-4580-BD81-A6DFAE3A38DC",
               (data) => { GetGlobalSettings(); }, false );
            // The initial load; its continuation replaces the empty model once the service
            // answers.
            GetGlobalSettings();
        }

        public DelegateCommand SaveGlobalSettingsCommand { get; private set; }
        public DelegateCommand AddDismissReasonCommand { get; private set; }
        public DelegateCommand DeleteDismissReasonCommand { get; private set; }
        public DelegateCommand AddPredefinedReminderCommand { get; private set; }
        public DelegateCommand DeletePredefinedReminderCommand { get; private set; }

        public BusyWaiter BusyWaiter { get; private set; }

        public GlobalSettingsModel GlobalSettings
        {
            get { return globalSettings; }
            set
            {
                // Assigning the same value again returns early, so no notification is raised.
                if(globalSettings == value)
                {
                    return;
                }
                globalSettings = value;
                OnPropertyChanged( () => GlobalSettings );
            }
        }
        
        /// <summary>
        /// Unlike GlobalSettings, this setter raises a notification even when the value does not
        /// change.
        /// </summary>
        public bool CanEditGlobalSettings
        {
            get { return canEditGlobalSettings; }
            set
            {
                canEditGlobalSettings = value;
                OnPropertyChanged( () => CanEditGlobalSettings );
            }
        }

        public bool EnableRtls
        {
            get
            {
                // A missing setting reads as false. bool.Parse accepts only "True" or "False",
                // ignoring case and surrounding whitespace, and throws FormatException on any
                // other stored text.
                var setting = globalSettings.GetSetting( GlobalSettingTypeEnumModel.EnableRtls );
                return setting != null && bool.Parse( setting.Value );
            }
            set
            {
                var setting = globalSettings.GetSetting( GlobalSettingTypeEnumModel.EnableRtls );
                // If the key is missing, nothing is stored and isChanged stays false, but the
                // notification still fires so the binding re-reads false.
                if (setting != null)
                {
                    // The comparison is on text, and ToString gives "True" or "False". A stored
                    // "true" therefore differs from "True", so setting the same logical value
                    // rewrites it and marks the model changed.
                    if (setting.Value == value.ToString() ) return;
                    setting.Value = value.ToString();
                    isChanged = true;
                }
                OnPropertyChanged( () => EnableRtls );
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AllowDispatchToAnyLevel
        {
            get
            {
                var setting = globalSettings.GetSetting(GlobalSettingTypeEnumModel.AllowDispatchToAnyLevel);
                return setting != null && bool.Parse(setting.Value);
            }
            set
            {
                var setting = globalSettings.GetSetting(GlobalSettingTypeEnumModel.AllowDispatchToAnyLevel);
                if (setting != null)
                {
                    if (setting.Value == value.ToString()) return;
                    setting.Value = value.ToString();
                    // Turning dispatch to any level off also clears automatic redirection at a
                    // user-selected level through that property's setter. For example, setting
                    // false stores "False" here, and the other setting becomes "False" with its
                    // own notification. Turning it back on does not restore the other setting.
                    if (!value) AllowStartAutomaticRedirectionAtUserSelectedLevel = false;
                    isChanged = true;
                }
                OnPropertyChanged(() => AllowDispatchToAnyLevel);
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AllowStartAutomaticRedirectionAtUserSelectedLevel
        {
            get
            {
                var setting = globalSettings.GetSetting(GlobalSettingTypeEnumModel.AllowStartAutomaticRedirectionAtUserSelectedLevel);
                return setting != null && bool.Parse(setting.Value);
            }
            set
            {
                var setting = globalSettings.GetSetting(GlobalSettingTypeEnumModel.AllowStartAutomaticRedirectionAtUserSelectedLevel);
                if (setting != null)
                {
                    if (setting.Value == value.ToString()) return;
                    setting.Value = value.ToString();
                    isChanged = true;
                }
                OnPropertyChanged(() => AllowStartAutomaticRedirectionAtUserSelectedLevel);
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        public string CallConnectServiceUrl
        {
            get
            {
                // A missing setting or a null Value both read as an empty string.
                var value = GlobalSettings.GetSetting(GlobalSettingTypeEnumModel.CallConnectServiceUrl)?.Value;
                return value ?? string.Empty;
            }
            set
            {
                var setting = GlobalSettings.GetSetting(GlobalSettingTypeEnumModel.CallConnectServiceUrl);
                if (setting != null)
                {
                    // The comparison is ordinal and exact, so a change in case or whitespace
                    // counts as an edit.
                    if (setting.Value == value) return;
                    setting.Value = value;
                    isChanged = true;
                }
                OnPropertyChanged(() => CallConnectServiceUrl);
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool ShouldPassAuthenticationHeaderCallConnect
        {
            get
            {
                var setting = GlobalSettings.GetSetting( GlobalSettingTypeEnumModel.ShouldPassAuthenticationHeaderCallConnect);
                return setting != null && bool.Parse( setting.Value );
            }
            set
            {
                var setting = globalSettings.GetSetting(GlobalSettingTypeEnumModel.ShouldPassAuthenticationHeaderCallConnect);
                if (setting != null)
                {
                    if (setting.Value == value.ToString()) return;
                    setting.Value = value.ToString();
                    isChanged = true;
                }
                OnPropertyChanged(() => ShouldPassAuthenticationHeaderCallConnect);
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool ShowTimeAccepted
        {
            get
            {
                var setting = globalSettings.GetSetting( GlobalSettingTypeEnumModel.ShowTimeAccepted);
                return setting != null && bool.Parse( setting.Value );
            }
            set
            {
                var setting = globalSettings.GetSetting( GlobalSettingTypeEnumModel.ShowTimeAccepted);
                if (setting != null)
                {
                    if (setting.Value == value.ToString()) return;
                    setting.Value = value.ToString();
                    isChanged = true;
                }
                OnPropertyChanged( () => ShowTimeAccepted );
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool EnableAcceptorReminders
        {
            get
            {
                var setting = globalSettings.GetSetting( GlobalSettingTypeEnumModel.EnableAcceptorReminders);
                return setting != null && bool.Parse( setting.Value );
            }
            set
            {
                var setting = globalSettings.GetSetting( GlobalSettingTypeEnumModel.EnableAcceptorReminders);
                if (setting != null)
                {
                    if (setting.Value == value.ToString()) return;
                    setting.Value = value.ToString();
                    isChanged = true;
                }
                OnPropertyChanged(() => EnableAcceptorReminders );
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// An empty URL is valid and clears any earlier error. A non-empty URL needs all four
        /// placeholders and must then parse as an absolute http or https URL. If the placeholders
        /// are missing, the second check is skipped, so only the missing-parameters error is added.
        /// </summary>
        private bool ValidateCallConnectServiceUrl()
        {
            var url = CallConnectServiceUrl;
            if (!string.IsNullOrEmpty(url) &&
                (!MustContainFormatParameters( url ) || !IsValidUrlWithoutFormatParameters( url )))
            {
                return false;
            }

            // Errors are removed only on success; the failing checks add errors but never clear
            // earlier ones.
            dataErrorHolder.RemoveError("CallConnectServiceUrl");
            return true;
        }

        private bool MustContainFormatParameters(string url)
        {
            if (url.Contains("{0}") &&
                url.Contains("{1}") &&
                url.Contains("{2}") &&
                url.Contains("{3}"))
            {
                return true;
            }

            dataErrorHolder.AddError("CallConnectServiceUrl", invalidUrlMissingFormatParametersMessage);

            return false;
        }

        private bool IsValidUrlWithoutFormatParameters(string urlWithFormatParameters)
        {
            var urlWithoutFormatParameters = urlWithFormatParameters
                .Replace("{0}", "1234")
                .Replace("{1}", "9135")
                .Replace("{2}", "5345")
                .Replace("{3}", "7937");

            // Relative URLs and schemes other than http or https, such as ftp, are rejected with
            // the invalid-URL message.
            if (!(Uri.TryCreate(urlWithoutFormatParameters, UriKind.Absolute, out Uri uriResult) &&
                  (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps)))
            {
                dataErrorHolder.AddError("CallConnectServiceUrl", invalidUrlMessage);
                return false;
            }

            return true;
        }

        public bool EnableDismissReason
        {
            get
            {
                var setting = globalSettings.GetSetting(GlobalSettingTypeEnumModel.EnableDismiss);
                return setting != null && bool.Parse(setting.Value);
            }
            set
            {
                var setting = globalSettings.GetSetting(GlobalSettingTypeEnumModel.EnableDismiss);
                if (setting != null)
                {
                    if (setting.Value == value.ToString()) return;
                    setting.Value = value.ToString();
                    isChanged = true;
                }
                OnPropertyChanged(() => EnableDismissReason);
                // OkToSave depends on this flag, so it is re-announced for bindings that show
                // whether saving is possible.
                OnPropertyChanged(() => OkToSave);
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// When dismiss reasons are enabled, at least one reason is required. Because of
        /// short-circuiting, if that fails the URL is not validated and its error state is left as
        /// it was. Reading this property can add or remove URL errors.
        /// </summary>
        public bool OkToSave => (!EnableDismissReason || (EnableDismissReason && GlobalSettings.DismissReasons.Count > 0)) && ValidateCallConnectServiceUrl();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// The selected site is not used; any site selection triggers a full reload.
        /// </summary>
        public void OnSiteSelected( SiteModel site )
        {
            GetGlobalSettings();
        }

        private void GetGlobalSettings()
        {
            // The busy key must match the one cleared in the continuation, or the busy state stays
            // on.
            BusyWaiter.SetBusyState("GetGlobalSettings", true);

            // TaskScheduler.FromCurrentSynchronizationContext needs a synchronization context on
            // the calling thread. The continuation then runs there, so property notifications are
            // raised on the UI thread.
            EventViewFacade.Instance.GetGlobalSettings().ContinueWith( task =>
            {
                BusyWaiter.SetBusyState("GetGlobalSettings", false);

                // Editing stays disabled after a fault or a null result; only a non-null result
                // re-enables it.
                CanEditGlobalSettings = false;
                if (task.IsFaulted)
                {
                    // A fault returns before GlobalSettings is replaced, so the previously loaded
                    // model stays bound, and isChanged is left as it was.
                    HandleException( task.Exception.InnerException );
                    return;
                }
                if (task.Result != null)
                {
                    CanEditGlobalSettings = true;
                    // Defaults are added to the loaded model before it is assigned, so the setters
                    // always find their keys afterwards. Every default is False except the service
                    // URL, which is empty, and dispatch to any level, which is True.
                    if (task.Result.GetSetting( GlobalSettingTypeEnumModel.EnableRtls) == null)
                    {
                        task.Result.Settings.Add( new GlobalSettingModel
                        { 
                            Key = GlobalSettingTypeEnumModel.EnableRtls, 
                            Description = resourceManager.GetStringSafe("UniteView_EnableRtls"), 
                            Value = bool.FalseString 
                        });
                    }

                    if (task.Result.GetSetting( GlobalSettingTypeEnumModel.EnableDismiss) == null)
                    {
                        task.Result.Settings.Add( new GlobalSettingModel
                        { 
                            Key = GlobalSettingTypeEnumModel.EnableDismiss, 
                            Description = resourceManager.GetStringSafe("UniteView_EnableDismiss"),
                            Value = bool.FalseString 
                        });
                    }

                    if (task.Result.GetSetting(GlobalSettingTypeEnumModel.CallConnectServiceUrl) == null)
                    {
                        task.Result.Settings.Add(new GlobalSettingModel
                        { 
                            Key = GlobalSettingTypeEnumModel.CallConnectServiceUrl, 
                            Description = resourceManager.GetStringSafe("UniteView_CallConnectServiceURL"),
                            Value = string.Empty
                        });
                    }

                    if (task.Result.GetSetting(GlobalSettingTypeEnumModel.ShowTimeAccepted) == null)
                    {
                        task.Result.Settings.Add(new GlobalSettingModel
                        {
                            Key = GlobalSettingTypeEnumModel.ShowTimeAccepted,
                            Description = resourceManager.GetStringSafe("UniteView_ShowTimeAccepted"),
                            Value = bool.FalseString
                        });
                    }

                    if (task.Result.GetSetting(GlobalSettingTypeEnumModel.EnableAcceptorReminders) == null)
                    {
                        task.Result.Settings.Add(new GlobalSettingModel
                        {
                            Key = GlobalSettingTypeEnumModel.EnableAcceptorReminders,
                            Description = resourceManager.GetStringSafe("UniteView_EnableAcceptorReminders"),
                            Value = bool.FalseString
                        });
                    }

                    if (task.Result.GetSetting(GlobalSettingTypeEnumModel.AllowDispatchToAnyLevel) == null)
                    {
                        // This default is True, unlike the other boolean settings.
                        task.Result.Settings.Add(new GlobalSettingModel
                        {
                            Key = GlobalSettingTypeEnumModel.AllowDispatchToAnyLevel,
                            Description = resourceManager.GetStringSafe("UniteView_AllowDispatchToAnyLevel"),
                            Value = bool.TrueString
                        });
                    }

                    if (task.Result.GetSetting(GlobalSettingTypeEnumModel.AllowStartAutomaticRedirectionAtUserSelectedLevel) == null)
                    {
                        task.Result.Settings.Add(new GlobalSettingModel
                        {
                            Key = GlobalSettingTypeEnumModel.AllowStartAutomaticRedirectionAtUserSelectedLevel,
                            Description = resourceManager.GetStringSafe("UniteView_AllowStartAutomaticRedirectionAtUserSelectedLevel"),
                            Value = bool.FalseString
                        });
                    }

                    if (task.Result.GetSetting(GlobalSettingTypeEnumModel.ShouldPassAuthenticationHeaderCallConnect) == null)
                    {
                        task.Result.Settings.Add(new GlobalSettingModel
                        {
                            Key = GlobalSettingTypeEnumModel.ShouldPassAuthenticationHeaderCallConnect,
                            Description = resourceManager.GetStringSafe("UniteView_ShouldPassAuthenticationHeaderCallConnect"),
                            Value = bool.FalseString
                        });
                    }
                }

                // A null result is replaced by an empty model, as at construction.
                GlobalSettings = task.Result ?? new GlobalSettingsModel();
                // The GlobalSettings setter announces only itself, so each property that reads
                // from the model is re-announced so bindings re-read the new values.
                OnPropertyChanged( () => EnableRtls );
                OnPropertyChanged( () => EnableDismissReason );
                // Re-announcing OkToSave makes bindings evaluate it, which re-runs URL validation
                // against the loaded URL.
                OnPropertyChanged(() => OkToSave);
                OnPropertyChanged(() => CallConnectServiceUrl);
                OnPropertyChanged( () => ShowTimeAccepted );
                OnPropertyChanged( () => EnableAcceptorReminders );

                OnPropertyChanged(() => AllowDispatchToAnyLevel);
                OnPropertyChanged(() => AllowStartAutomaticRedirectionAtUserSelectedLevel);
                OnPropertyChanged(() => ShouldPassAuthenticationHeaderCallConnect);
                
                // Cleared after the notifications, so freshly loaded values count as saved.
                isChanged = false;

                // Re-queries CanSave so the save button reflects the freshly loaded state.
                SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void AddDismissReason()
        {
            // Adding a reason can make OkToSave true when dismiss reasons are enabled, so it is
            // re-announced.
            GlobalSettings.DismissReasons.Add(new DismissReasonModel());
            OnPropertyChanged( () => OkToSave );
            isChanged = true;
            SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
        }

        private void DeleteDismissReason()
        {
            // delete the selected dismiss reasons
            for (int i = GlobalSettings.DismissReasons.Count - 1; i >= 0; --i)
            {
                // Iterating from the end keeps indices valid after RemoveAt. For example, with
                // items 0, 1 and 2 where 1 and 2 are selected, removing 2 and then 1 never shifts
                // an index that has not been visited.
                if (GlobalSettings.DismissReasons[i].IsSelected)
                {
                    GlobalSettings.DismissReasons.RemoveAt(i);
                }
            }
            OnPropertyChanged( () => OkToSave );
            // The model is marked changed even when no reason was selected and nothing was
            // removed.
            isChanged = true;
            SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
        }

        private void AddPredefinedReminder()
        {
            // Predefined reminders do not affect OkToSave, so only the save command is re-queried.
            GlobalSettings.PredefinedReminders.Add(new PredefinedReminderModel());
            isChanged = true;
            SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
        }

        private void DeletePredefinedReminder()
        {
            // delete the selected predefined reminders
            for (int i = GlobalSettings.PredefinedReminders.Count - 1; i >= 0; --i)
            {
                if (GlobalSettings.PredefinedReminders[i].IsSelected)
                {
                    GlobalSettings.PredefinedReminders.RemoveAt(i);
                }
            }
            isChanged = true;
            SaveGlobalSettingsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Evaluating OkToSave here can update the URL error state as a side effect.
        /// </summary>
        private bool CanSave()
        {
            return isChanged && OkToSave;
        }

        private void Save()
        {
            // The whole model is sent, including settings whose defaults were added during
            // loading.
            BusyWaiter.SetBusyState("SaveGlobalSettings", true);
            EventViewFacade.Instance.SaveGlobalSettings( GlobalSettings ).ContinueWith( task =>
            {
                BusyWaiter.SetBusyState("SaveGlobalSettings", false);

                // Cleared whether or not the save faulted; the command is not re-queried here.
                isChanged = false;
                if (task.IsFaulted)
                {
                    HandleException( task.Exception.InnerException );
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Shows the same localized warning dialog for every exception; its details are not
        /// displayed.
        /// </summary>
        private void HandleException( Exception ex )
        {
            CommonDialogHelpers.ShowInformationDialog(
                resourceManager, 
                "UniteView_GenericHeader",
                "UniteView_InternalError",
                ModalDialogIconType.Warning);
        }

        #region Data Error methods
        /// <summary>
        /// URL errors are stored under the key "CallConnectServiceUrl", so they attach to that
        /// property's binding.
        /// </summary>
        public bool HasErrors => DataErrors.HasErrors;

        public IDataErrorHolder DataErrors => dataErrorHolder;

        public System.Collections.IEnumerable GetErrors( string propertyName )
        {
            return DataErrors.GetErrors(propertyName);
        }
        #endregion
    }
}
