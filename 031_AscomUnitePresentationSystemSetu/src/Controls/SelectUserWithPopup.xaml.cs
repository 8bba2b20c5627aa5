/*
 * Code-behind for SelectUserWithPopup; it only loads the XAML-defined content through
 * InitializeComponent and adds no logic of its own.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Ascom.Unite.Presentation.SystemSetup.Controls
{
    /// <summary>
    /// Interaction logic for SelectUserWithPopup.xaml
    /// </summary>
    public partial class SelectUserWithPopup : UserControl
    {
        public SelectUserWithPopup()
        {
            this.InitializeComponent();
        }
    }
}
