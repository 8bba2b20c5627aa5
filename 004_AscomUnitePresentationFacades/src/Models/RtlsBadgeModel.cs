namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates RTLS badge model.
    /// </summary>
    public class RtlsBadgeModel : TimestampModel
    {
        #region Main properties
        /// <summary>
        /// Holds field value for <see cref="Id"/> property.
        /// </summary>
        private int id;

        /// <summary>
        /// Holds field value for <see cref="User"/> property.
        /// </summary>
        private UserModel user;

        /// <summary>
        /// Holds field value for <see cref="Site"/> property.
        /// </summary>
        private SiteModel site;

        /// <summary>
        /// Holds field value for <see cref="BadgeId"/> property.
        /// </summary>
        private string badgeId;

        /// <summary>
        /// Holds field value for <see cref="BadgeType"/> property.
        /// </summary>
        private BadgeTypeModel badgeType;

        /// <summary>
        /// Holds field value for <see cref="Organization"/> property.
        /// </summary>
        private OrganizationModel organization;

        /// <summary>
        /// Assigning the Id always notifies, with no equality check.
        /// </summary>
        public int Id
        {
            get => this.id;
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public UserModel User
        {
            get => this.user;
            set
            {
                this.user = value;
                this.OnPropertyChanged(() => this.User);
            }
        }

        /// <summary>
        /// Gets or sets the badgeId.
        /// </summary>
        public string BadgeId
        {
            get => this.badgeId;
            set
            {
                this.badgeId = value;
                this.OnPropertyChanged(() => this.BadgeId);
            }
        }

        /// <summary>
        /// Gets or sets the badgeType.
        /// </summary>
        public BadgeTypeModel BadgeType
        {
            get => this.badgeType;
            set
            {
                this.badgeType = value;
                this.OnPropertyChanged(() => this.BadgeType);
            }
        }

        /// <summary>
        /// Gets or sets The organization the badge is linked to.
        /// If the badges site is not below this organization in the site tree the badge is not used
        /// </summary>
        public virtual OrganizationModel Organization
        {
            get => this.organization;
            set
            {
                // IsFunctional is derived from this value, but only Organization is announced
                // here, so bindings on IsFunctional are not told to refresh.
                this.organization = value;
                this.OnPropertyChanged(() => this.Organization);
            }
        }

        /// <summary>
        /// Gets or sets The site the badge is used in. This is mandatory since all badges must be used in a top level site.
        /// </summary>
        public SiteModel Site
        {
            get => this.site;
            set
            {
                // The site is stored as given; the mandatory rule in the summary is not enforced
                // by this setter.
                this.site = value;
                this.OnPropertyChanged(() => this.Site);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this badge is functional or references a site with another root organization.
        /// </summary>
        public bool IsFunctional => this.Organization != null;
        #endregion
    }
}
