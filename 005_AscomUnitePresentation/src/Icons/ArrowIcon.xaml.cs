using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for ArrowIcon.xaml
    /// </summary>
    public partial class ArrowIcon : UserControl
    {
        public ArrowIcon()
        {
            // InitializeComponent builds the arrow visual from the XAML; removing it leaves an
            // empty control.
            InitializeComponent();
        }
    }
}
