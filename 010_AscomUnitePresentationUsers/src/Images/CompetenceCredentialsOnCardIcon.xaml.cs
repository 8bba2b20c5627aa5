/*
 * User control code-behind that builds its markup in the constructor and exposes IconWidth as a
 * dependency property, so a container can size the icon through bindings, styles or setters.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Images
{
    /// <summary>
    /// Interaction logic for CompetenceCredentialsOnCardIcon.xaml
    /// </summary>
    public partial class CompetenceCredentialsOnCardIcon : UserControl
    {
        /// <summary>
        /// With nothing set, IconWidth reads as 24.0, smaller than most icons here.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(CompetenceCredentialsOnCardIcon), new PropertyMetadata(24.0));

        public CompetenceCredentialsOnCardIcon()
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
