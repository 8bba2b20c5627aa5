/*
 * Code-behind for a XAML-defined information-warning icon that exposes a width setting.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for InformationWarningIcon.xaml
    /// </summary>
    public partial class InformationWarningIcon : UserControl
    {
        public InformationWarningIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to 15.0. The default must be a double literal to match the property type, or
        /// WPF rejects it when the property is registered.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            "IconWidth", typeof(double), typeof(InformationWarningIcon), new PropertyMetadata(15.0));

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }
    }
}
