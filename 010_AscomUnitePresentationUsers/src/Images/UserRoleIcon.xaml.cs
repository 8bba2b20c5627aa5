/*
 * Code-behind for an icon user control. InitializeComponent loads its markup, and IconWidth is a
 * double dependency property that defaults to 28.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserRoleIcon.xaml
    /// </summary>
    public partial class UserRoleIcon : UserControl
    {
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(UserRoleIcon), new PropertyMetadata((double)28));

        public UserRoleIcon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only wraps GetValue and SetValue, because bindings and styles bypass this accessor.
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
