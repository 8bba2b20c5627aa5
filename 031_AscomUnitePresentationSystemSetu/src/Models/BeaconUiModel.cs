namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// UI model used for a beacon.
    /// </summary>
    public class BeaconUiModel : TimestampModel
    {
        private int id;
        private string externalIdentifier;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public int Id
        {
            get => this.id;

            set
            {
                // The guard means OnPropertyChanged runs only when the Id differs, so reloading
                // the same beacon raises no notification.
                if (this.Id != value)
                {
                    this.id = value;
                    this.OnPropertyChanged(() => this.Id);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ExternalIdentifier (GUID).
        /// </summary>
        public string ExternalIdentifier
        {
            get => this.externalIdentifier;

            set
            {
                if (this.externalIdentifier != value)
                {
                    this.externalIdentifier = value;
                    this.OnPropertyChanged(() => this.ExternalIdentifier);
                }
            }
        }
    }
}
