/*
 * User control code-behind that builds its markup in the constructor and exposes IconHeight as a
 * dependency property, letting a container size the icon by binding, style or setter.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Images
{
    /// <summary>
    /// Interaction logic for AddRoleToGroupIcon.xaml
    /// </summary>
    public partial class AddRoleToGroupIcon : UserControl
    {
        /// <summary>
        /// With nothing set, IconHeight reads as 16.0.
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register(nameof(IconHeight), typeof(double), typeof(AddRoleToGroupIcon), new PropertyMetadata(16.0));

        public AddRoleToGroupIcon()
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
