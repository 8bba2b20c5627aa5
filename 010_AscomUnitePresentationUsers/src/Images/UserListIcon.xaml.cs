/*
 * Code-behind for an icon user control. Its markup is built by InitializeComponent, and IconWidth
 * is a double dependency property that defaults to 28.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserListIcon.xaml
    /// </summary>
    public partial class UserListIcon : UserControl
    {
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(UserListIcon), new PropertyMetadata((double)28));

        public UserListIcon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Keep the accessors as bare GetValue and SetValue calls, since XAML writes the dependency
        /// property directly.
        /// </summary>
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
