/*
 * Code-behind for an icon user control. The constructor loads the XAML, and IconWidth, a double
 * dependency property defaulting to 44, lets parents size it.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SequentialIcon.xaml
    /// </summary>
    public partial class SequentialIcon : UserControl
    {
        /// <summary>
        /// The default must be boxed as a double, because an int default fails the type check when
        /// the property is registered.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(SequentialIcon), new PropertyMetadata((double)44));

        public SequentialIcon()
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
