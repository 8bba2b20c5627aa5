/*
 * Code-behind for a XAML-defined icon; the constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for ClearTextIcon.xaml
    /// </summary>
    public partial class ClearTextIcon : UserControl
    {
        public ClearTextIcon()
        {
            InitializeComponent();
        }
    }
}
