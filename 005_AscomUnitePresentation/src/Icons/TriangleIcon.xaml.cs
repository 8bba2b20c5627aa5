using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for TriangleIcon.xaml
    /// </summary>
    public partial class TriangleIcon : UserControl
    {
        public TriangleIcon()
        {
            // InitializeComponent loads the triangle drawing from the XAML.
            InitializeComponent();
        }
    }
}
