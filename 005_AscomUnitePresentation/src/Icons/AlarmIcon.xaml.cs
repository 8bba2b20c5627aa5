using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for AlarmIcon.xaml
    /// </summary>
    public partial class AlarmIcon : UserControl
    {
        public AlarmIcon()
        {
            // InitializeComponent loads the paired XAML; without it the control shows no drawing.
            InitializeComponent();
        }
    }
}
