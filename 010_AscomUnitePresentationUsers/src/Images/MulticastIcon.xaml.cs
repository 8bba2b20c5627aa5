/*
 * Code-behind for an icon user control. Its markup is loaded in the constructor, and its width is
 * a double dependency property that defaults to 44.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MulticastIcon.xaml
    /// </summary>
    public partial class MulticastIcon : UserControl
    {
        /// <summary>
        /// The double cast matters: a boxed int default would not match the property type, and
        /// registration would throw.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(MulticastIcon), new PropertyMetadata((double)44));

        public MulticastIcon()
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
