/*
 * Wraps an Active Directory group model for display by copying each property of the given model
 * into a new instance of this derived type, and adds a warning state for the UI. The constructor
 * copies the values once and keeps no reference to the source model, so later reassignments on the
 * source are not seen here. The warning property notifies bindings only when its value actually
 * changes.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using Ascom.Unite.Presentation.Controls.Models;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Active Directory group UI model.
    /// </summary>
    public sealed class ActiveDirectoryGroupUiModel : ActiveDirectoryGroupModel
    {
        /// <summary>
        /// Backing field for the warning state shown on the row; it starts at the enum's default
        /// value.
        /// </summary>
        private FeedbackType showWarning;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDirectoryGroupUiModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public ActiveDirectoryGroupUiModel(ActiveDirectoryGroupModel model)
        {
            // The model argument must not be null; reading its first property would throw a
            // NullReferenceException before any value is copied.
            this.Id = model.Id;
            this.GroupName = model.GroupName;
            this.State = model.State;
            this.LastImport = model.LastImport;
            this.ActiveDirectory = model.ActiveDirectory;
            this.CallIdAttributeContainer = model.CallIdAttributeContainer;
            this.SipIdAttributeContainer = model.SipIdAttributeContainer;
            this.NumericalUserIdAttribute = model.NumericalUserIdAttribute;
            this.PinAttribute = model.PinAttribute;
            this.SyncTitleWithActiveDirectory = model.SyncTitleWithActiveDirectory;
            this.SyncThumbnailWithActiveDirectory = model.SyncThumbnailWithActiveDirectory;
            this.SyncSettingsGroupsWithActiveDirectory = model.SyncSettingsGroupsWithActiveDirectory;
            this.DefaultDeviceTypeCategory = model.DefaultDeviceTypeCategory;
            this.DefaultSharedDeviceTypeWithCategories = model.DefaultSharedDeviceTypeWithCategories;
            this.DefaultOrganizations = model.DefaultOrganizations;
            this.DefaultAccessRightsGroups = model.DefaultAccessRightsGroups;
            this.ResultDescription = model.ResultDescription;
            this.CurrentCount = model.CurrentCount;
            this.TotalCount = model.TotalCount;
            this.SettingsGroups = model.SettingsGroups;
            this.ExtraDevices = model.ExtraDevices;
        }

        /// <summary>
        /// Gets or sets the show warning.
        /// </summary>
        public FeedbackType ShowWarning
        {
            get
            {
                return this.showWarning;
            }

            set
            {
                // Returning early on an equal value means that setting the same FeedbackType twice
                // raises PropertyChanged only once, which avoids redundant UI refreshes.
                if (value == this.showWarning)
                {
                    return;
                }

                this.showWarning = value;
                this.OnPropertyChanged(() => this.ShowWarning);
            }
        }
    }
}
