/*
 * Code-behind for an icon user control. The constructor loads its XAML, and IconWidth is a double
 * dependency property with a smaller default of 24.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserListOnCardIcon.xaml
    /// </summary>
    public partial class UserListOnCardIcon : UserControl
    {
        /// <summary>
        /// The double cast keeps the default's type equal to the property type; an int here would
        /// make registration throw.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(UserListOnCardIcon), new PropertyMetadata((double)24));

        public UserListOnCardIcon()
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
