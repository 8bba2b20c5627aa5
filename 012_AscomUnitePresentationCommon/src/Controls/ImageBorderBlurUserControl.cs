/*
 * Code-behind for a XAML user control that only loads its markup through InitializeComponent and
 * adds no behaviour.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// Interaction logic for ImageBorderBlurUserControl.xaml.
    /// </summary>
    public partial class ImageBorderBlurUserControl : UserControl
    {
        public ImageBorderBlurUserControl()
        {
            InitializeComponent();
        }
    }
}
