/*
 * Pairs a bitmap image with a path string for one avatar.
 */
namespace Ascom.Unite.Presentation.Users
{
    using System.Windows.Media.Imaging;

    public class Avatar
    {
        public BitmapImage Bitmap { get; set; }

        public string Path { get; set; }
    }
}
