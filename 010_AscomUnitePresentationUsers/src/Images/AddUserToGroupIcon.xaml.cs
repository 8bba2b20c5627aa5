/*
 * User control code-behind that builds its markup in the constructor and exposes IconHeight as a
 * dependency property, letting a container size the icon by binding, style or setter.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Images
{
    /// <summary>
    /// Interaction logic for AddUserToGroupIcon.xaml
    /// </summary>
    public partial class AddUserToGroupIcon : UserControl
    {
        /// <summary>
        /// With nothing set, IconHeight reads as 16.0.
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register(nameof(IconHeight), typeof(double), typeof(AddUserToGroupIcon), new PropertyMetadata(16.0));

        public AddUserToGroupIcon()
        {
            InitializeComponent();
        }

        public double IconHeight
        {
            get => (double)GetValue(IconHeightProperty);
            set => SetValue(IconHeightProperty, value);
        }
    }
}
