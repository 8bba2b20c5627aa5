/*
 * Code-behind for a XAML-defined unchecked-radio icon; the constructor just loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for RadioNotCheckedIcon.xaml
    /// </summary>
    public partial class RadioNotCheckedIcon : UserControl
    {
        public RadioNotCheckedIcon()
        {
            InitializeComponent();
        }
    }
}
