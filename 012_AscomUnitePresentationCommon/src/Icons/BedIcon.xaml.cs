using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Icons
{
    /// <summary>
    /// Interaction logic for BedIcon.xaml
    /// </summary>
    public partial class BedIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BedIcon"/> class.
        /// Represents an Bed icon
        /// </summary>
        public BedIcon()
        {
            // Loads the icon's vector drawing from BedIcon.xaml.
            InitializeComponent();
        }
    }
}
