/*
 * Holds the directory connection settings and user-sync options edited in the presentation layer,
 * and raises change notifications for each property and for the values derived from it. The
 * connection fields are Domain, DomainContainer, DomainContextType, UseSecureSocketLayer, Username
 * and Password. They are compared against the Backup object to compute IsDirty, which drives
 * ADActionState and, through it, ConnectText, ConnectToolTip and ConnectOrSave. Setting
 * DisableTriggerPropertyChanged to true silences most setters so values can be assigned in bulk;
 * ForceUpdate then re-raises the connection-related notifications. Sync option setters also raise
 * SyncOptionValueChanged, and EnableAutomaticSync raises AutomaticSyncValueChanged, so listeners
 * can react to option changes apart from bindings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Resources;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class ActiveDirectoryModel : ValidationObject
    {
        /// <summary>
        /// Fields.
        /// </summary>
        private readonly ResourceManager resourceManager =
            new ResourceManager("Ascom.Unite.Presentation.Facades.Resources.LocalizationResource",
                System.Reflection.Assembly.GetExecutingAssembly());

        private string domain;
        /// <summary>
        /// Directory kind stored as an integer. DomainType maps 0 to 3 to resource keys, and 3 is
        /// the value IsSCIM tests for.
        /// </summary>
        private int domainContextType;
        private int id;
        private string domainContainer;
        private string runningUser;
        private string userName;
        private string password;
        private ModuleStateKind state;
        /// <summary>
        /// Explicit impersonation flag only. EnableImpersonation also reports true whenever a user
        /// name is set, whatever this field holds.
        /// </summary>
        private bool enableImpersonation;
        private bool enableAutomaticSync;
        private int numberOfGroupsToSync;
        private DateTime? lastImport;
        private bool enableOrganizationSetting;
        private bool enableAccessRightsSetting;
        private bool enableCompetenceCredentialsSetting;
        private bool enableDeviceTypeSetting;
        private bool enableSharedDeviceTypesWithCategorySetting;
        private bool enableTitleSetting;
        private bool enableSettingsGroups;
        private bool enableNumericalUserIdSetting;
        private bool enablePinSetting;
        private bool useSecureSocketLayer;
        private ActiveDirectoryImportInitialsModeEnumModel enableInitialSetting;

        /// <summary>
        /// Raised by the EnableAutomaticSync setter only when the value actually changes and
        /// notifications are not suppressed.
        /// </summary>
        public event EventHandler AutomaticSyncValueChanged;
        /// <summary>
        /// Shared by all the sync option setters. Each raises it before its own property
        /// notification, under the same change and suppression checks.
        /// </summary>
        public event EventHandler SyncOptionValueChanged;

        /// <summary>
        /// Action offered by the connect button. ADActionState picks one, ConnectText shows its
        /// name and ConnectToolTip maps it to a description.
        /// </summary>
        public enum ActionState
        {
            Save,
            Delete,
            Verify
        }

        /// <summary>
        /// Gets and sets whether property changed should be handled.
        /// </summary>
        public bool DisableTriggerPropertyChanged { get; set; }

        /// <summary>
        /// Entity properties.
        /// </summary>
        public string DomainContainer
        {
            // A new container can change IsDirty and every connect-button value derived from it,
            // so those are notified too. An equal value returns early and raises nothing.
            get => this.domainContainer;
            set
            {
                if (value == this.domainContainer) return;
                this.domainContainer = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.DomainContainer);
                    this.OnPropertyChanged(() => this.IsDirty);
                    this.OnPropertyChanged(() => this.ConnectToolTip);
                    this.OnPropertyChanged(() => this.ConnectOrSave);
                    this.OnPropertyChanged(() => this.ConnectText);
                }
            }
        }

        public int Id
        {
            // Id takes no part in IsDirty, so only its own notification is raised.
            get => this.id;
            set
            {
                if (value == this.id) return;
                this.id = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.Id);
                }
            }
        }

        public string Domain
        {
            // Domain feeds IsDirty and also the empty-domain branches of ADActionState and
            // ConnectOrSave, hence the extra notifications. String equality treats null and "" as
            // different, so changing one to the other still notifies.
            get => this.domain;
            set
            {
                if (value == this.domain) return;
                this.domain = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.Domain);
                    this.OnPropertyChanged(() => this.ConnectText);
                    this.OnPropertyChanged(() => this.IsDirty);
                    this.OnPropertyChanged(() => this.ConnectToolTip);
                    this.OnPropertyChanged(() => this.ConnectOrSave);
                }
            }
        }

        /// <summary>
        /// Dynamic properties.
        /// </summary>
        public ActionState ADActionState
        {
            // Checks run in order: SCIM mode is always Save, an unchanged configuration is Verify,
            // and a changed one is Delete when Domain is null or empty, otherwise Save. Example:
            // Backup domain "corp" with Domain cleared to "" makes IsDirty true, and the empty
            // domain then yields Delete.
            get
            {
                if (this.IsSCIM)
                {
                    return ActionState.Save;
                }

                if (!this.IsDirty)
                {
                    return ActionState.Verify;
                }

                return string.IsNullOrEmpty(this.Domain) ? ActionState.Delete : ActionState.Save;
            }
        }

        /// <summary>
        /// Returns the enum member name, so the text is "Save", "Delete" or "Verify" and is not
        /// localized.
        /// </summary>
        public string ConnectText => this.ADActionState.ToString();

        /// <summary>
        /// Unlike DomainType, these descriptions are fixed English strings and are not read through
        /// the resource manager.
        /// </summary>
        public string ConnectToolTip
        {
            get
            {
                return this.ADActionState switch
                {
                    ActionState.Delete => "Delete current Active Directory settings",
                    ActionState.Save => "Save Active Directory settings",
                    ActionState.Verify => "Verify connection to Active Directory",
                    _ => string.Empty
                };
            }
        }

        public bool ConnectOrSave
        {
            get
            {
                // With a domain entered the result is true. With none, it is true only when the
                // model is dirty and the Backup had a domain. Example: Backup "corp" with current
                // Domain null gives true, while both empty gives false.
                if (string.IsNullOrEmpty(this.Domain))
                {
                    return this.IsDirty && !string.IsNullOrEmpty((this.Backup as ActiveDirectoryModel)?.Domain);
                }

                return true;
            }
        }

        public int DomainContextType
        {
            get => this.domainContextType;
            set
            {
                if (value == this.domainContextType) return;
                this.domainContextType = value;
                // Switching to 3 clears the credentials, domain and impersonation through their
                // own setters, so each raises its own notifications. The field is assigned first,
                // so IsSCIM already reads true while they run. Switching away from 3 restores
                // nothing.
                if (value == 3)
                {
                    this.Username = null;
                    this.Password = null;
                    this.Domain = null;
                    this.DomainContainer = null;
                    this.EnableImpersonation = false;
                }

                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.DomainContextType);
                    this.OnPropertyChanged(() => this.IsDirty);
                    this.OnPropertyChanged(() => this.IsSCIM);
                    this.OnPropertyChanged(() => this.ConnectToolTip);
                    this.OnPropertyChanged(() => this.ConnectOrSave);
                }
            }
        }

        public ModuleStateKind State
        {
            get => this.state;
            set
            {
                // There is no equality check, so every assignment notifies State and StateImage,
                // which is computed from the current state.
                this.state = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.State);
                    this.OnPropertyChanged(() => this.StateImage);
                }
            }
        }

        public Uri StateImage => ModuleStateImageUri.Get(this.state);
        public bool EnableImpersonation
        {
            // Reports true whenever a user name is present, even if the flag is false; for
            // example, flag false with userName "svc" gives true. Setting false clears Username
            // and Password, after which the getter returns false.
            get => !string.IsNullOrEmpty(this.userName) || this.enableImpersonation;
            set
            {
                this.enableImpersonation = value;
                if (!value)
                {
                    this.Username = null;
                    this.Password = null;
                }
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.EnableImpersonation);
                }
            }
        }

        public string Username
        {
            get => this.userName;
            set
            {
                // Assigned without an equality check. Username feeds both the EnableImpersonation
                // getter and IsDirty, so both are re-notified along with the connect-button
                // values.
                this.userName = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.Username);
                    this.OnPropertyChanged(() => this.EnableImpersonation);
                    this.OnPropertyChanged(() => this.IsDirty);
                    this.OnPropertyChanged(() => this.ConnectToolTip);
                    this.OnPropertyChanged(() => this.ConnectOrSave);
                    this.OnPropertyChanged(() => this.ConnectText);
                }
            }
        }

        public string Password
        {
            get => this.password;
            set
            {
                // Password counts toward IsDirty, so the connect-button values derived from it are
                // refreshed on every assignment.
                this.password = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.Password);
                    this.OnPropertyChanged(() => this.IsDirty);
                    this.OnPropertyChanged(() => this.ConnectToolTip);
                    this.OnPropertyChanged(() => this.ConnectOrSave);
                    this.OnPropertyChanged(() => this.ConnectText);
                }
            }
        }

        public string RunningUser
        {
            // Returns null while DomainContextType is 3 but keeps the stored value, which
            // reappears once the type changes. The DomainContextType setter does not notify
            // RunningUser.
            get => this.IsSCIM ? null : this.runningUser;
            set
            {
                this.runningUser = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.OnPropertyChanged(() => this.RunningUser);
                }
            }
        }

        /// <summary>
        /// Prefers an explicit Username and falls back to RunningUser. Right after switching to 3
        /// both are null, so this is null.
        /// </summary>
        public string ActiveDirectoryUser => this.Username ?? this.RunningUser;

        public bool IsDirty
        {
            get
            {
                // Compares only the six connection fields against the Backup, treating null and
                // empty strings as equal; sync options, Id and State never make the model dirty.
                // With no Backup of this type the result is false, so ADActionState reports
                // Verify, or Save in SCIM mode.
                if (this.Backup is ActiveDirectoryModel m)
                {
                    return (m.Domain ?? string.Empty) != (this.Domain ?? string.Empty) ||
                           (m.DomainContainer ?? string.Empty) != (this.DomainContainer ?? string.Empty) ||
                           m.DomainContextType != this.DomainContextType ||
                           m.UseSecureSocketLayer != this.UseSecureSocketLayer ||
                           (m.Username ?? string.Empty) != (this.Username ?? string.Empty) ||
                           (m.Password ?? string.Empty) != (this.Password ?? string.Empty);
                }
                return false;
            }
        }

        public bool IsSCIM => this.DomainContextType == 3;

        public string DomainType
        {
            get
            {
                // Maps context types 0 to 3 to names from the LocalizationResource resources of
                // the executing assembly. Any other value gives an empty string.
                return this.DomainContextType switch
                {
                    0 =>
                        this.resourceManager.GetStringSafe("DomainType_ActiveDirectoryMachine"),
                    1 =>
                        this.resourceManager.GetStringSafe("DomainType_ActiveDirectory"),
                    2 =>
                        this.resourceManager.GetStringSafe("DomainType_ActiveDirectoryLightweightDirectoryServices"),
                    3 =>
                        this.resourceManager.GetStringSafe("DomainType_SCIM"),
                    _ => string.Empty
                };
            }
        }

        public bool EnableAutomaticSync
        {
            get => this.enableAutomaticSync;
            set
            {
                // The equality check comes first, so AutomaticSyncValueChanged fires only on a
                // real change, and before the property notification.
                if (this.enableAutomaticSync == value) return;
                this.enableAutomaticSync = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.AutomaticSyncValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableAutomaticSync);
                }
            }
        }

        public bool EnableOrganizationSetting
        {
            get => this.enableOrganizationSetting;
            set
            {
                // Equal values return early; otherwise SyncOptionValueChanged fires before the
                // property notification. The sync option setters that follow use the same pattern.
                if (value.Equals(this.enableOrganizationSetting)) return;
                this.enableOrganizationSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableOrganizationSetting);
                }
            }
        }

        public bool EnableAccessRightsSetting
        {
            get => this.enableAccessRightsSetting;
            set
            {
                if (value.Equals(this.enableAccessRightsSetting)) return;
                this.enableAccessRightsSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableAccessRightsSetting);
                }
            }
        }

        public bool EnableCompetenceCredentialsSetting
        {
            get => this.enableCompetenceCredentialsSetting;
            set
            {
                if (value.Equals(this.enableCompetenceCredentialsSetting)) return;
                this.enableCompetenceCredentialsSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableCompetenceCredentialsSetting);
                }
            }
        }

        public bool EnableDeviceTypeSetting
        {
            get => this.enableDeviceTypeSetting;
            set
            {
                if (value.Equals(this.enableDeviceTypeSetting)) return;
                this.enableDeviceTypeSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableDeviceTypeSetting);
                }
            }
        }

        public bool EnableSharedDeviceTypesWithCategorySetting
        {
            get => this.enableSharedDeviceTypesWithCategorySetting;
            set
            {
                if (value.Equals(this.enableSharedDeviceTypesWithCategorySetting)) return;
                this.enableSharedDeviceTypesWithCategorySetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableSharedDeviceTypesWithCategorySetting);
                }
            }
        }

        public bool EnableTitleSetting
        {
            get => this.enableTitleSetting;
            set
            {
                if (value.Equals(this.enableTitleSetting)) return;
                this.enableTitleSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableTitleSetting);
                }
            }
        }

        public bool EnableSettingsGroups
        {
            get => this.enableSettingsGroups;
            set
            {
                if (value.Equals(this.enableSettingsGroups)) return;
                this.enableSettingsGroups = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableSettingsGroups);
                }
            }
        }

        public ActiveDirectoryImportInitialsModeEnumModel EnableInitialSetting
        {
            get => this.enableInitialSetting;
            set
            {
                // Enum Equals compares by value, so reassigning the current mode raises nothing.
                if (value.Equals(this.enableInitialSetting)) return;
                this.enableInitialSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableInitialSetting);
                }
            }
        }

        public bool EnableNumericalUserIdSetting
        {
            get => this.enableNumericalUserIdSetting;
            set
            {
                if (value == this.enableNumericalUserIdSetting) return;
                this.enableNumericalUserIdSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnableNumericalUserIdSetting);
                }
            }
        }

        public bool EnablePinSetting
        {
            get => this.enablePinSetting;
            set
            {
                if (value == this.enablePinSetting) return;
                this.enablePinSetting = value;
                if (!this.DisableTriggerPropertyChanged)
                {
                    this.SyncOptionValueChanged?.Invoke(this, new EventArgs());
                    this.OnPropertyChanged(() => this.EnablePinSetting);
                }
            }
        }

        public bool UseSecureSocketLayer
        {
            get => this.useSecureSocketLayer;
            set
            {
                // Unlike the other connection fields, this setter uses SetProperty. The four
                // notifications after it run on every assignment, even when
                // DisableTriggerPropertyChanged is true or the value is unchanged.
                this.SetProperty(ref this.useSecureSocketLayer, value, "UseSecureSocketLayer");
                this.OnPropertyChanged(() => this.IsDirty);
                this.OnPropertyChanged(() => this.ConnectToolTip);
                this.OnPropertyChanged(() => this.ConnectOrSave);
                this.OnPropertyChanged(() => this.ConnectText);
            }
        }

        /// <summary>
        /// Synchronization properties.
        /// </summary>
        public int NumberOfGroupsToSync
        {
            get => this.numberOfGroupsToSync;
            set
            {
                // Notifies regardless of DisableTriggerPropertyChanged; only an unchanged value
                // skips the notification.
                if (value == this.numberOfGroupsToSync) return;
                this.numberOfGroupsToSync = value;
                this.OnPropertyChanged(() => this.NumberOfGroupsToSync);
            }
        }

        /// <summary>
        /// Overall import time
        /// </summary>
        public DateTime? LastImport
        {
            get => this.lastImport;
            set
            {
                // Nullable Equals compares by value and treats two nulls as equal, so repeating
                // the same time or null raises nothing. DisableTriggerPropertyChanged is not
                // checked here.
                if (value.Equals(this.lastImport)) return;
                this.lastImport = value;
                this.OnPropertyChanged(() => this.LastImport);
            }
        }

        /// <summary>
        /// Raises notifications for the connection fields, RunningUser, EnableAutomaticSync and the
        /// derived connect values without changing anything, so values assigned while
        /// DisableTriggerPropertyChanged was true get reported. The other sync options, Id, State,
        /// UseSecureSocketLayer, NumberOfGroupsToSync and LastImport are not included.
        /// </summary>
        public void ForceUpdate()
        {
            this.OnPropertyChanged(() => this.Domain);
            this.OnPropertyChanged(() => this.DomainContainer);
            this.OnPropertyChanged(() => this.DomainContextType);
            this.OnPropertyChanged(() => this.EnableImpersonation);
            this.OnPropertyChanged(() => this.Username);
            this.OnPropertyChanged(() => this.Password);
            this.OnPropertyChanged(() => this.RunningUser);
            this.OnPropertyChanged(() => this.EnableAutomaticSync);
            this.OnPropertyChanged(() => this.ConnectText);
            this.OnPropertyChanged(() => this.IsDirty);
            this.OnPropertyChanged(() => this.ConnectToolTip);
            this.OnPropertyChanged(() => this.ConnectOrSave);
        }
    }
}
