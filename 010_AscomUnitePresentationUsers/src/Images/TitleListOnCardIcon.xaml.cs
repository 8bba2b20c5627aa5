/*
 * Code-behind for an icon user control. InitializeComponent loads its markup, and IconWidth is a
 * double dependency property with a default of 28.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TitleListOnCardIcon.xaml
    /// </summary>
    public partial class TitleListOnCardIcon : UserControl
    {
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(TitleListOnCardIcon), new PropertyMetadata((double)28));

        public TitleListOnCardIcon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only forwards to GetValue and SetValue, because bindings and styles set the dependency
        /// property without calling this setter.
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
