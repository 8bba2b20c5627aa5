/*
 * Code-behind for an icon user control. InitializeComponent builds its XAML content, and IconWidth
 * is a double dependency property with a default of 28.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SynchronizationDataIcon.xaml
    /// </summary>
    public partial class SynchronizationDataIcon : UserControl
    {
        public SynchronizationDataIcon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Static, so it is registered once, when the type is initialized; the literal is cast to
        /// double so the default matches the property type.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(SynchronizationDataIcon), new PropertyMetadata((double)28));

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
