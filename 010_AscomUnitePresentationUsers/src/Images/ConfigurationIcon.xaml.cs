/*
 * User control code-behind that builds its markup in the constructor and exposes IconWidth as a
 * dependency property, letting a container size the icon by binding, style or setter.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Images
{
    /// <summary>
    /// Interaction logic for ConfigurationIcon.xaml
    /// </summary>
    public partial class ConfigurationIcon : UserControl
    {
        /// <summary>
        /// With nothing set, IconWidth reads as 28.0.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(ConfigurationIcon), new PropertyMetadata(28.0));

        public ConfigurationIcon()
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
