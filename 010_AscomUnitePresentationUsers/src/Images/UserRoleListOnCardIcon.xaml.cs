/*
 * Code-behind for an icon user control. The constructor builds the XAML content, and IconWidth is
 * a double dependency property with a default of 28.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserRoleListOnCardIcon.xaml
    /// </summary>
    public partial class UserRoleListOnCardIcon : UserControl
    {
        /// <summary>
        /// Cast to double so the boxed default matches the property type; an int default would
        /// throw at registration.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(UserRoleListOnCardIcon), new PropertyMetadata((double)28));

        public UserRoleListOnCardIcon()
        {
            this.InitializeComponent();
        }

        public double IconWidth
        {
            get
            {
                return (double)this.GetValue(IconWidthProperty);
            }

            set
            {
                this.SetValue(IconWidthProperty, value);
            }
        }
    }
}
