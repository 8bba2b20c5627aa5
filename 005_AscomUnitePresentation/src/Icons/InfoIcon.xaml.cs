/*
 * Code-behind for a XAML-defined info icon that exposes a width setting.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for InfoIcon.xaml
    /// </summary>
    public partial class InfoIcon : UserControl
    {
        public InfoIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to 20. The default is written 20d because the property is typed double, and WPF
        /// rejects a default of another type at registration.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            "IconWidth", typeof(double), typeof(InfoIcon), new PropertyMetadata(20d));

        public double IconWidth
        {
            get => (double) GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }
    }
}
