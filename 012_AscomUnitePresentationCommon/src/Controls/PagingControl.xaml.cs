using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// Interaction logic for PagingControl.xaml
    /// </summary>
    public partial class PagingControl : UserControl
    {
        /// <summary>
        /// Paging layout and behaviour come entirely from the XAML; nothing is set here.
        /// </summary>
        public PagingControl()
        {
            InitializeComponent();
        }
    }
}
