/*
 * User control code-behind that only builds its markup at construction and adds no properties, so
 * any sizing comes from its container.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Images
{
    /// <summary>
    /// Interaction logic for FileImportOnCardIcon.xaml
    /// </summary>
    public partial class FileImportOnCardIcon : UserControl
    {
        public FileImportOnCardIcon()
        {
            this.InitializeComponent();
        }
    }
}
