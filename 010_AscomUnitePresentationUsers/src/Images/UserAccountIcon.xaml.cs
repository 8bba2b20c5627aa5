/*
 * Code-behind for an icon user control. The constructor loads the XAML, and IconWidth is a double
 * dependency property defaulting to 28.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserAccountIcon.xaml
    /// </summary>
    public partial class UserAccountIcon : UserControl
    {
        /// <summary>
        /// The default is cast to double because registration rejects a default whose type differs
        /// from the property type.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(UserAccountIcon), new PropertyMetadata((double)28));

        public UserAccountIcon()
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
