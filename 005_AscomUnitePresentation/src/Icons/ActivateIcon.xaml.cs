using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Implementation of the User Control for Activate icon
    /// </summary>
    public partial class ActivateIcon : UserControl
    {
        /// <summary>
        /// Construction for User Control
        /// </summary>
        public ActivateIcon()
        {
            // Loads the XAML, which defines the named root element of the control.
            this.InitializeComponent();
        }
    }
}
