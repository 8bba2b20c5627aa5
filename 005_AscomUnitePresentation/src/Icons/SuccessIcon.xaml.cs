/*
 * Code-behind for a XAML-defined success icon that exposes a width setting.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for SuccessIcon.xaml
    /// </summary>
    public partial class SuccessIcon : UserControl
    {
        /// <summary>
        /// Defaults to 20. The d suffix keeps the default a double, matching the property type as
        /// WPF requires at registration.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            nameof(IconWidth), typeof(double), typeof(SuccessIcon), new PropertyMetadata(20d));

        public SuccessIcon()
        {
            InitializeComponent();
        }

        public double IconWidth
        {
            get => (double)GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }
    }
}
