/*
 * Adds an optional chosen user and a removal flag to a category; the entry counts as incomplete or
 * bad only while no user is chosen and removal has not been accepted.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class SyncMulticastMessagingGroupIncompleteOrBadCategory : CategoryModel
    {
        private UserModel user;
        private bool removalAccepted;

        public UserModel User
        {
            get => this.user;
            set
            {
                this.user = value;
                this.OnPropertyChanged(() => this.User);
                // UserData is computed from the user, so its change is raised together with User.
                this.OnPropertyChanged(() => this.UserData);
            }
        }

        public bool RemovalAccepted
        {
            get => this.removalAccepted;
            set
            {
                this.removalAccepted = value;
                this.OnPropertyChanged(() => this.RemovalAccepted);
            }
        }

        /// <summary>
        /// Shows "&lt;Not selected&gt;" also when a user is set but has no main device address.
        /// </summary>
        public string UserData =>
            this.user == null || this.user.MainDeviceAddress == null ? "<Not selected>" : $"{this.user.FirstName} {this.user.LastName}, {this.user.MainDeviceAddress.CallId}";

        public bool IsIncompleteOrBad => this.user == null && !this.removalAccepted;
    }
}
