using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates service metadata model.
    /// </summary>
    public class ServiceMetadataModel : NotificationModel
    {
        #region Main properties
        /// <summary>
        /// Holds field value for <see cref="Name"/> property.
        /// </summary>
        private string name;

        /// <summary>
        /// Holds field value for <see cref="Versions"/> property.
        /// </summary>
        private IEnumerable<VersionModel> versions;

        /// <summary>
        /// Holds field value for <see cref="Environment"/> property.
        /// </summary>
        private EnvironmentModel environment;

        /// <summary>
        /// Gets or sets the service type.
        /// </summary>
        public string Name
        {
            get => this.name;
            set
            {
                // No equality guard; setting the same name again still raises PropertyChanged.
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Gets or sets the supported versions.
        /// </summary>
        public IEnumerable<VersionModel> Versions
        {
            get => this.versions;
            set
            {
                // The versions sequence is kept by reference and not copied. Changes to its
                // contents raise no notification here.
                this.versions = value;
                this.OnPropertyChanged(() => this.Versions);
            }
        }

        /// <summary>
        /// Gets or sets the environment.
        /// </summary>
        public EnvironmentModel Environment
        {
            get => this.environment;
            set
            {
                // Only replacing the environment instance notifies listeners; changes inside it
                // raise nothing on this model.
                this.environment = value;
                this.OnPropertyChanged(() => this.Environment);
            }
        }
        #endregion
    }
}
