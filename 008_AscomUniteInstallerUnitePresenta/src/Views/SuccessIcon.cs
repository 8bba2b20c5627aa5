/*
 * Code-behind for a user control whose content comes from its markup.
 */
using System.Windows.Controls;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class SuccessIcon : UserControl
    {
        public SuccessIcon()
        {
            InitializeComponent();
        }
    }
}
