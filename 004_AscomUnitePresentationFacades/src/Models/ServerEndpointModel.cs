namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates server endpoint model.
    /// </summary>
    public class ServerEndpointModel : TimestampModel
    {
        #region Main properties

        /// <summary>
        /// Holds field value for <see cref="Id"/> property.
        /// </summary>
        private int id;

        /// <summary>
        /// Holds field value for <see cref="Host"/> property.
        /// </summary>
        private string host;

        /// <summary>
        /// Holds field value for <see cref="Port"/> property.
        /// </summary>
        private int port;

        /// <summary>
        /// Gets id.
        /// </summary>
        public int Id
        {
            get => this.id;
            set
            {
                // Every assignment notifies, even when the value is unchanged.
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// Gets host.
        /// </summary>
        public string Host
        {
            get => this.host;
            set
            {
                this.host = value;
                this.OnPropertyChanged(() => this.Host);
            }
        }

        /// <summary>
        /// Gets port.
        /// </summary>
        public int Port
        {
            get => this.port;
            set
            {
                // The port is not range-checked here, so any int is stored and announced.
                this.port = value;
                this.OnPropertyChanged(() => this.Port);
            }
        }
        #endregion
    }
}
