/*
 * Bindable tree node pairing a user with an organization, with child nodes and expansion and
 * membership flags. IsEnabled asks the current session's claims whether the signed-in user may
 * edit this pairing, so User and Organization must both be set before it is read.
 */
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Users.Models
{
    public class UserOrganizationModel : BindableBase
    {
        private UserModel user;
        private OrganizationModel organization;
        private bool isExpanded;
        private bool isPartOf;
        /// <summary>
        /// Created once and never replaced: the UserOrganizations setter refills this same
        /// instance, so bindings held on it keep seeing changes.
        /// </summary>
        private ObservableCollection<UserOrganizationModel> userOrganizations = new ObservableCollection<UserOrganizationModel>();

        public UserModel User
        {
            get => user;
            set
            {
                user = value;
                OnPropertyChanged(() => User);
            }
        }

        public OrganizationModel Organization
        {
            get => organization;
            set
            {
                organization = value;
                OnPropertyChanged(() => Organization);
            }
        }

        public ICollection<UserOrganizationModel> UserOrganizations
        {
            get => userOrganizations;
            set
            {
                // Assigning the collection already held returns early; otherwise Clear would empty
                // the very list about to be copied from.
                if (Equals(value, userOrganizations))
                {
                    return;
                }

                // Refilling item by item raises collection-change events, and no PropertyChanged
                // fires for UserOrganizations itself.
                userOrganizations.Clear();
                value.ForEach(model => { userOrganizations.Add(model); });
            }
        }

        public bool IsPartOf
        {
            get => isPartOf;
            set
            {
                isPartOf = value;
                OnPropertyChanged(() => IsPartOf);
            }
        }

        /// <summary>
        /// Computed on each read; no change notification fires when User, Organization or the
        /// session's permissions change.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return AllowedToEdit;
            }
        }

        public bool IsExpanded
        {
            get => this.isExpanded;
            set
            {
                this.isExpanded = value;
                this.OnPropertyChanged(() => this.IsExpanded);
            }
        }

        private bool AllowedToEdit
        {
            get
            {
                bool allowForDevice = true;
                // Only the first device address decides which module is checked; with no addresses
                // the device check passes.
                if (user.DeviceAddresses.Any())
                {
                    int DeviceModuleId = user.DeviceAddresses.First().DeviceTypeWithCategory.Category.Module.Id;
                    allowForDevice = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(DeviceModuleId);
                }

                // All three checks must pass; for example, module access granted but organization
                // update denied gives false.
                bool allowForUser = ClaimsIdentitySessionManager.Current.User.AllowedToUpdateUserInformation(user.Organizations.ToArray());
                bool allowForOrganization = ClaimsIdentitySessionManager.Current.User.AllowedToUpdateOrganizationOnUser(Organization.Id);

                return (allowForDevice && allowForUser && allowForOrganization);
            }
        }
    }
}
