/*
 * User control code-behind that builds its markup in the constructor and exposes IconWidth as a
 * dependency property, so a container can size the icon through bindings, styles or setters.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Images
{
    /// <summary>
    /// Interaction logic for BroadcastIcon.xaml
    /// </summary>
    public partial class BroadcastIcon : UserControl
    {
        /// <summary>
        /// With nothing set, IconWidth reads as 48.0.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(BroadcastIcon), new PropertyMetadata(48.0));

        public BroadcastIcon()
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
