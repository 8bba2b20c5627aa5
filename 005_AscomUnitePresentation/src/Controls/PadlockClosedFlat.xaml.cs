/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls
{
    public partial class PadlockClosedFlat : UserControl
    {
        public PadlockClosedFlat()
        {
            this.InitializeComponent();
        }
    }
}
