/*
 * Extends the team model with an uploaded icon held as raw bytes and a linked messaging group.
 * IconAsBitmap decodes those bytes into a WPF BitmapImage on every read, and setting UploadedIcon
 * notifies both properties so that bound images refresh.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System.IO;
    using System.Windows.Media.Imaging;

    public class TeamWithOptionalIconModel :TeamModel {

        #region Fields

        private byte[] uploadedIcon;
        private MessagingGroupModel messagingGroup;

        #endregion

        #region Public Properties

        public byte[] UploadedIcon {
            get => this.uploadedIcon;

            set {
                this.uploadedIcon = value;
                this.OnPropertyChanged(() => this.IconAsBitmap);
                this.OnPropertyChanged(() => this.UploadedIcon);
            }
        }

        public BitmapImage IconAsBitmap {
            get {
                // Null or empty bytes return no image instead of trying to decode nothing.
                if (this.uploadedIcon == null || this.uploadedIcon.Length == 0) {
                    return null;
                }
                return ByteArrayToBitmap(this.uploadedIcon);
            }
        }

        public MessagingGroupModel MessagingGroup {
            get => this.messagingGroup;
            set {
                this.messagingGroup = value;
                this.OnPropertyChanged(() => this.MessagingGroup);
            }
        }
        #endregion
        /// <summary>
        /// Gives the same text as the base ToString; the icon and messaging group are left out.
        /// </summary>
        public override string ToString() {
            return string.Format("{0} Kind: {1}", this.Name, this.Kind);
        }

        #region Private Methods

        private static BitmapImage ByteArrayToBitmap(byte[] array) {
            var image = new BitmapImage();

            using (var stream = new MemoryStream(array)) {
                image.BeginInit();
                // OnLoad makes EndInit read the whole stream into the image, so the image stays
                // usable after the using block disposes the stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();

                return image;
            }
        }

        #endregion
    }
}
