/*
 * Code-behind for an icon user control. The XAML is loaded in the constructor, and a double
 * IconWidth dependency property, defaulting to 28, sizes it.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TitleListIcon.xaml
    /// </summary>
    public partial class TitleListIcon : UserControl
    {
        /// <summary>
        /// Casting to double is required, since a boxed int default would not match the registered
        /// type.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(TitleListIcon), new PropertyMetadata((double)28));

        public TitleListIcon()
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
