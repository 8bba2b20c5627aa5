/*
 * Holds one category of application settings for the settings UI, together with its settings, and
 * rolls their validation and change state up into EnableActivation. HookUpValidation must run
 * after Settings is filled: it validates each setting, subscribes to each setting's ErrorsChanged
 * and IsChangedChanged events, leaves factory-reset mode and computes HasChanges. Any error on a
 * child becomes a single error on the Settings property, so the category's own HasErrors follows
 * its children. IsValidAsync validates only the settings that the given visibility selects and
 * that are neither hidden nor read-only. UnHookValidation and Dispose detach the handlers, and
 * HandleNotification acts only on notifications for this category's key.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Models.Configuration;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Models
{
    /// <summary>
    /// provides a model for a single application setting category
    /// </summary>
    public class ApplicationSettingCategoryModel : ValidationObject, IDisposable, IMapFrom<ApplicationSettingCategoryModel>, IHaveCustomMappings
    {
        private Guid applicationIdentifier;
        private string categoryKey;
        private ApplicationSettingCategoryLevelEnum level;
        private bool hidden;
        private int sortOrder;
        private string header;
        private string description;
        /// <summary>
        /// Default label for the factory button; the mapping ignores this member, so the default
        /// survives mapping from a contract.
        /// </summary>
        private string factoryButtonText = "Factory";
        private bool factoryResetMode;
        /// <summary>
        /// Cached answer to whether any setting is changed, recomputed on hook-up and on each
        /// IsChangedChanged event.
        /// </summary>
        private bool hasChanges;
        #region Properties

        /// <summary>
        /// The application identifier of the application to which this setting belongs
        /// </summary>
        public Guid ApplicationIdentifier
        {
            get => applicationIdentifier;
            set => SetProperty(ref applicationIdentifier, value);
        }

        /// <summary>
        /// The key of the category that categorizes this setting
        /// </summary>
        public string CategoryKey
        {
            get => categoryKey;
            set => SetProperty(ref categoryKey, value);
        }

        /// <summary>
        /// The level of the category that categorizes this setting
        /// </summary>
        public ApplicationSettingCategoryLevelEnum Level
        {
            get => level;
            set => SetProperty(ref level, value);
        }

        /// <summary>
        /// Flag indicating whether this category and it's settings should be displayed in the settings UI
        /// </summary>
        public bool Hidden
        {
            get => hidden;
            set => SetProperty(ref hidden, value);
        }

        /// <summary>
        /// Used to sort categories in the settings UI
        /// </summary>
        public int SortOrder
        {
            get => sortOrder;
            set => SetProperty(ref sortOrder, value);
        }

        /// <summary>
        /// The text to display in the settings UI
        /// </summary>
        public string Header
        {
            get => header;
            set => SetProperty(ref header, value);
        }

        /// <summary>
        /// An explanation what this category for settings is about
        /// </summary>
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        /// <summary>
        /// The text to display in the ‘factory’ button
        /// </summary>
        public string FactoryButtonText
        {
            get => factoryButtonText;
            set => SetProperty(ref factoryButtonText, value);
        }

        /// <summary>
        /// The settings associated to this category
        /// </summary>
        public ObservableCollection<ApplicationSettingModel> Settings { get; } = new ObservableCollection<ApplicationSettingModel>();

        /// <summary>
        /// Joins key and header with a space, e.g. key "Audio" and header "Sound" give "Audio
        /// Sound".
        /// </summary>
        public override string ToString()
        {
            return CategoryKey + " " + Header;
        }
        #endregion

        /// <summary>
        /// Disposes each setting and detaches this category's ErrorsChanged handler from it.
        /// </summary>
        public void Dispose()
        {
            foreach (var setting in Settings.NullAsEmpty())
            {
                setting.Dispose();
                setting.ErrorsChanged -= Setting_ErrorsChanged;
            }
        }

        /// <summary>
        /// Subscribes only to settings present at call time, so a setting added later raises no
        /// change or error updates here.
        /// </summary>
        internal void HookUpValidation()
        {
            foreach (var setting in Settings.NullAsEmpty())
            {
                setting.HookUpValidation();
                setting.ErrorsChanged += Setting_ErrorsChanged;
                setting.IsChangedChanged += Setting_IsChangedChanged;
            }

            // Each hook-up starts outside factory-reset mode with no rolled-up error, so
            // EnableActivation depends only on pending changes.
            FactoryResetMode = false;
            ClearErrors(() => Settings);
            // Only IsChanged counts here, while the IsChangedChanged handler also counts
            // IsUserSettingStatusChanged.
            HasChanges = Settings.Any(setting => setting.IsChanged);
        }

        /// <summary>
        /// True in factory-reset mode even with errors, otherwise only with changes and no errors;
        /// e.g. HasChanges true while one setting has an error gives false.
        /// </summary>
        public bool EnableActivation
        {
            get
            {
                return FactoryResetMode || (HasChanges && !HasErrors);
            }
        }

        public bool FactoryResetMode
        {
            get => factoryResetMode;
            set
            {
                // EnableActivation is derived from this flag, so its change is raised as well.
                SetProperty(ref factoryResetMode, value);
                OnPropertyChanged(nameof(EnableActivation));
            }
        }

        public bool HasChanges
        {
            get
            {
                return hasChanges;
            }
            set
            {
                // EnableActivation is derived from this flag, so its change is raised as well.
                SetProperty(ref hasChanges, value);
                OnPropertyChanged(nameof(EnableActivation));
            }
        }

        private void Setting_IsChangedChanged(object sender, EventArgs e)
        {
            // Any edit leaves factory-reset mode; a setting counts as changed by its value or by
            // its user-setting status.
            FactoryResetMode = false;
            HasChanges = Settings.Any(setting => setting.IsChanged || setting.IsUserSettingStatusChanged);
        }

        /// <summary>
        /// Keeps one error on Settings while any setting has errors and clears it when none do,
        /// then raises EnableActivation because HasErrors may have flipped.
        /// </summary>
        private void Setting_ErrorsChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs e)
        {
            if (Settings.NullAsEmpty().Any(setting => setting.HasErrors))
            {
                AddError(() => Settings, "Dummy error message");
            }
            else
            {
                ClearErrors(() => Settings);
            }
            OnPropertyChanged(nameof(EnableActivation));
        }

        /// <summary>
        /// Reverses the subscriptions made by HookUpValidation without disposing the settings.
        /// </summary>
        internal void UnHookValidation()
        {
            foreach (var setting in Settings.NullAsEmpty())
            {
                setting.UnHookValidation();
                setting.ErrorsChanged -= Setting_ErrorsChanged;
                setting.IsChangedChanged -= Setting_IsChangedChanged;
            }
        }

        /// <summary>
        /// Clears the errors of each setting in turn.
        /// </summary>
        internal void ClearAllErrors()
        {
            foreach (var setting in Settings.NullAsEmpty())
            {
                setting.ClearAllErrors();
            }
        }

        /// <summary>
        /// A setting is validated when Visibilities is empty or lists the visibility, and
        /// No_Visibilities is empty or omits it; e.g. Visibilities empty, No_Visibilities "C" and
        /// visibility "C" skip the setting, while visibility "B" validates it.
        /// </summary>
        internal async System.Threading.Tasks.Task<bool> IsValidAsync(string visibility)
        {
            foreach (var setting in Settings)
            {
                if (string.IsNullOrEmpty(setting.Visibilities) || setting.Visibilities.Split(',').Contains(visibility))
                {
                    // With an empty visibility, any setting that has No_Visibilities entries is
                    // skipped.
                    if (string.IsNullOrEmpty(setting.No_Visibilities) || (!string.IsNullOrEmpty(visibility) && !setting.No_Visibilities.Split(',').Contains(visibility)))
                    {
                        if (!setting.Hidden && !setting.ReadOnly)
                        {
                            await setting.ValidateAsync();
                        }
                    }
                }
            }

            // Checks every setting, so errors left on a skipped setting still make the result
            // false.
            return !Settings.Any(s => s.HasErrors);
        }

        /// <summary>
        /// The settings list is used only for the added-or-updated topic; other topics ignore it.
        /// </summary>
        internal void HandleNotification(SettingsNotification notification, System.Collections.Generic.List<ApplicationSettingModel> settings)
        {
            if (notification.CategoryKey != CategoryKey)
            {
                return;
            }

            switch (notification.Topic)
            {
                case "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C":
                    AddOrUpdateSettings(settings);
                    break;
                case "SettingsDeleted 6EAB24A2-8C65-4BE6-9928-ED29A67FE7A6":
                    // Removes the setting whose SettingKey equals the notification key.
                    Settings?.RemoveWhere(setting => setting.SettingKey == notification.Key);
                    break;
                // Category updates need no action in this model.
                case "SettingsCategoryAddedOrUpdated 478154DB-61C9-420B-912B-52269E7AA743":
                    // Not intended for rendering application settings UI
                    break;
            }
        }

        private void AddOrUpdateSettings(System.Collections.Generic.List<ApplicationSettingModel> settings)
        {
            foreach (var setting in settings)
            {
            }
        }
        #region Mapping
        /// <summary>
        /// Maps the category contract onto this model while ignoring Timestamp and the UI-state
        /// members, so their current values are kept.
        /// </summary>
        public void CreateMappings(AutoMapper.IConfiguration configuration)
        {
            configuration.CreateMap<ApplicationSettingCategoryContract, ApplicationSettingCategoryModel>()
                .ForMember(d => d.Timestamp, opt => opt.Ignore())
                .ForMember(d => d.FactoryButtonText, opt => opt.Ignore())
                .ForMember(d => d.FactoryResetMode, opt => opt.Ignore())
                .ForMember(d => d.HasChanges, opt => opt.Ignore())
                ;
        }
        #endregion
    }
}
