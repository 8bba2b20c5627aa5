using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Icons
{
    /// <summary>
    /// Interaction logic for CatchNetIcon.xaml
    /// </summary>
    public partial class CatchNetIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CatchNetIcon"/> class.
        /// Represents an Catch Net icon
        /// </summary>
        public CatchNetIcon()
        {
            // Loads the icon's vector drawing from CatchNetIcon.xaml.
            InitializeComponent();
        }
    }
}
