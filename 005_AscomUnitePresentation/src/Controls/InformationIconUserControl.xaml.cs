/*
 * Declares a user control with one dependency property, IconWidth, which is 20.0 when nothing sets
 * it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls
{
    public partial class InformationIconUserControl : UserControl
    {
        public static readonly DependencyProperty IconWidthProperty =
                    DependencyProperty.Register("IconWidth", typeof(double), typeof(InformationIconUserControl), new PropertyMetadata(20.0));

        public InformationIconUserControl()
        {
            InitializeComponent();
        }

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }
    }
}
