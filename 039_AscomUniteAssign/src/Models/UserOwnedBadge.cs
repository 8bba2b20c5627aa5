namespace Ascom.Unite.Assign.Models
{
    using Presentation.Facades.Models;
    using Prism.Mvvm;

    /// <summary>
    /// Model for an assigned badge.
    /// </summary>
    public class UserOwnedBadge : BindableBase
    {
        private UserModel _user;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserOwnedBadge" /> class.
        /// </summary>
        /// <param name="badge">The RTLS badge model.</param>
        /// <param name="user">The user model.</param>
        public UserOwnedBadge(RtlsBadgeModel badge, UserModel user = null)
        {
            this.Badge = badge;
            // The owner is optional; null means the badge has no owner, and then UserName is empty
            // and ToString shows "-".
            this._user = user;
        }

        /// <summary>
        /// Gets the RTLS badge associated with the user.
        /// </summary>
        public RtlsBadgeModel Badge { get; }

        /// <summary>
        /// Gets or sets the the user who owns the badge.
        /// </summary>
        public UserModel User
        {
            get { return this._user; }
            set
            {
                // UserName is derived from User, so bindings on it are told to refresh whenever
                // User is set.
                this.SetProperty(ref this._user, value);
                this.OnPropertyChanged(nameof(this.UserName));
            }
        }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        public string UserName
        {
            get
            {
                if (this._user == null)
                {
                    // An empty string rather than null, so a bound text shows blank for a badge
                    // with no owner.
                    return "";
                }
                // First and last name joined by one space, for example "Ann" and "Lee" give "Ann
                // Lee"; a null part becomes empty.
                return this._user.FirstName + " " + this._user.LastName;
            }
        }

        /// <inheritdoc/>
        public override string ToString() => this.Badge.BadgeId + " " + (this.User != null ? this.User.FirstName + " " + this.User.LastName : "-");
    }
}
