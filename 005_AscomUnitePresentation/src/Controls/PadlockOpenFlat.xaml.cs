using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for PadlockOpenFlat.xaml
    /// </summary>
    public partial class PadlockOpenFlat : UserControl
    {
        /// <summary>
        /// Static icon with no behaviour beyond loading its markup.
        /// </summary>
        public PadlockOpenFlat()
        {
            InitializeComponent();
        }
    }
}
