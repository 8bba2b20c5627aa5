/*
 * Describes one license entry by name, presentation text, visibility, value and software type;
 * only ConsumedCount reports changes through OnPropertyChanged, while the other auto-properties
 * are set silently.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LicenseEntry : NotificationModel
    {
        public string Name { get; set; }

        public string Presentation { get; set; }

        public bool Visibility { get; set; }

        public string Value { get; set; }

        public string ValuePresentation { get; set; }

        /// <summary>
        /// Held as a string, so no parsing or numeric check happens here.
        /// </summary>
        private string consumedCount;

        public string ConsumedCount
        {
            get
            {
                return this.consumedCount;
            }

            set
            {
                this.consumedCount = value;
                this.OnPropertyChanged(() => this.ConsumedCount);
            }
        }

        public string SoftwareType { get; set; }
    }
}
