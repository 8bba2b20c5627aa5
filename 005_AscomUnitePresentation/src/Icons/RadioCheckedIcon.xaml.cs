/*
 * Code-behind for a XAML-defined checked-radio icon; the constructor just loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for RadioCheckedIcon.xaml
    /// </summary>
    public partial class RadioCheckedIcon : UserControl
    {
        public RadioCheckedIcon()
        {
            InitializeComponent();
        }
    }
}
