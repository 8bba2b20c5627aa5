/*
 * User control code-behind that builds its markup in the constructor and exposes IconWidth as a
 * dependency property, letting a container size the icon by binding, style or setter.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Images
{
    /// <summary>
    /// Interaction logic for GroupListOnCardIcon.xaml
    /// </summary>
    public partial class GroupListOnCardIcon : UserControl
    {
        /// <summary>
        /// With nothing set, IconWidth reads as 26.0.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(GroupListOnCardIcon), new PropertyMetadata(26.0));

        public GroupListOnCardIcon()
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
