/*
 * Extends SiteModel with UI state for a site editor: confirmation and edit flags, a busy flag for
 * Active Directory checks, and commands assigned from outside. The parameterless constructor
 * builds default Active Directory settings and an empty password policy, while the copy
 * constructor takes all sub-models from an AddSiteUiModel. ServerEndpoint is derived on each read
 * by converting the wrapped ServerEndpointUiModel.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.Facades;
using Prism.Commands;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class SiteUiModel : SiteModel
    {
        private bool confirmed = true;
        private ServerEndpointUiModel serverUiEndpoint;
        private bool isEditing;
        private ActiveDirectoryModel activeDirectory;
        private bool isBusyValidatingActiveDirectory;
        private PasswordPolicyModel passwordPolicy;

        public SiteUiModel()
        {
            // The default Active Directory settings use the Domain context type with empty domain
            // and container strings, every enable switch on, and initials set to Import.
            activeDirectory = new ActiveDirectoryModel
            {
                DomainContextType = ActiveDirectoryDomainContextTypeModel.Domain,
                Domain = string.Empty,
                DomainContainer = string.Empty,
                EnableAccessRightsSetting = true,
                EnableOrganizationSetting = true,
                EnableDeviceTypeSetting = true,
                EnableSharedDeviceTypesWithCategorySetting = true,
                EnableTitleSetting = true,
                EnableInitialSetting = ActiveDirectoryImportInitialsModeEnumModel.Import,
                EnableSettingsGroups = true,
            };

            passwordPolicy = new PasswordPolicyModel();
        }

        /// <summary>
        /// Both commands stay null until whoever owns the view assigns them; each takes a site as
        /// its parameter.
        /// </summary>
        public DelegateCommand<SiteUiModel> ValidateActiveDirectoryDomainCommand { get; set; }

        public DelegateCommand<SiteUiModel> CancelActiveDirectoryDomainCommand { get; set; }

        /// <summary>
        /// Does not chain to the parameterless constructor, so none of those defaults are built
        /// here; ActiveDirectory and PasswordPolicy are whatever siteToAdd holds, even null.
        /// </summary>
        public SiteUiModel(AddSiteUiModel siteToAdd)
        {
            Id = siteToAdd.Id;
            Name = siteToAdd.Name;
            Comment = siteToAdd.Comment;
            ServerUiEndpoint = siteToAdd.ServerUiEndpoint;
            ActiveDirectory = siteToAdd.ActiveDirectory;
            PasswordPolicy = siteToAdd.PasswordPolicy;
        }

        public bool Confirmed
        {
            get
            {
                return confirmed;
            }
            set
            {
                // Always notifies, even when the value is unchanged, unlike IsEditing.
                confirmed = value;
                OnPropertyChanged(() => Confirmed);
            }
        }

        public ServerEndpointModel ServerEndpoint
        {
            get
            {
                // The converter runs on every read with the current serverUiEndpoint, so nothing
                // is cached here.
                return ServerEndpointConverter.Convert(serverUiEndpoint);
            }
        }

        public ServerEndpointUiModel ServerUiEndpoint { 
            get
            {
                return serverUiEndpoint;
            }
            set
            {
                serverUiEndpoint = value;
                OnPropertyChanged(() => ServerUiEndpoint);
            }
        }

        public ActiveDirectoryModel ActiveDirectory
        {
            get { return activeDirectory; }
            set
            {
                activeDirectory = value;
                OnPropertyChanged(() => ActiveDirectory);
            }
        }

        public PasswordPolicyModel PasswordPolicy
        {
            get { return passwordPolicy; }
            set
            {
                passwordPolicy = value;
                OnPropertyChanged(() => PasswordPolicy);
            }
        }

        public bool IsEditing
        {
            get
            {
                return isEditing;
            }
            set
            {
                if (isEditing != value)
                {
                    isEditing = value;
                    OnPropertyChanged(() => IsEditing);
                }
            }
        }

        /// <summary>
        /// Always false; this class does no change tracking.
        /// </summary>
        public bool HasChanges { get { return false; } }

        public bool IsBusyValidatingActiveDirectory
        {
            get
            {
                return isBusyValidatingActiveDirectory;
            }
            set
            {
                isBusyValidatingActiveDirectory = value;
                OnPropertyChanged(() => IsBusyValidatingActiveDirectory);
            }
        }

        /// <summary>
        /// Virtual so derived types can mark a site as unsaved; here it is always true.
        /// </summary>
        public virtual bool IsPersisted
        {
            get
            {
                return true;
            }
        }

        public string ResourceString { get { return String.Empty; } }

        public void ForceADUpdate()
        {
            // Raises PropertyChanged with the literal name "AD" rather than ActiveDirectory, so
            // only listeners checking for that exact name react; ForcePPUpdate below does the same
            // with "PP".
            OnPropertyChanged("AD");
        }

        public void ForcePPUpdate()
        {
            OnPropertyChanged("PP");
        }
    }
}
