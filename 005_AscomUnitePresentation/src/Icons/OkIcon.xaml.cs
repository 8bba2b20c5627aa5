/*
 * Code-behind for a XAML-defined OK icon that exposes a width setting.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for OkIcon.xaml
    /// </summary>
    public partial class OkIcon : UserControl
    {
        /// <summary>
        /// Defaults to 20. The default is written 20d because WPF requires the default to match the
        /// double property type exactly.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            nameof(IconWidth), typeof(double), typeof(OkIcon), new PropertyMetadata(20d));

        public OkIcon()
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
