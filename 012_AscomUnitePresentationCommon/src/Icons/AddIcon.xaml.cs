using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Icons
{
    /// <summary>
    /// Interaction logic for AddIcon.xaml
    /// </summary>
    public partial class AddIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddIcon"/> class.
        /// Represents an Add icon
        /// </summary>
        public AddIcon()
        {
            // Loads the icon's vector drawing from AddIcon.xaml.
            InitializeComponent();
        }
    }
}
