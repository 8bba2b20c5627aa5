/*
 * Two plain data holders that pair a bitmap with either a URL or a status message; neither raises
 * change notifications.
 */
using System.Windows.Media.Imaging;

namespace Ascom.Unite.Presentation.Common.ViewModels
{
    public class Avatar
    {
        public BitmapImage Bitmap { get; set; }

        public string Url { get; set; }
    }

    public class Status
    {
        public string Message { get; set; }

        public BitmapImage Bitmap { get; set; }
    }
}
