/*
 * A user control that draws an icon sized by the IconWidth dependency property, which defaults to
 * 28 so the icon has a width before any XAML or binding sets one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.SystemSetup.Images
{
    /// <summary>
    /// Interaction logic for ActivityViewerIcon.xaml
    /// </summary>
    public partial class ActivityViewerIcon : UserControl
    {
        /// <summary>
        /// The 28.0 default stays in effect until a binding, style or local value sets IconWidth.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth", typeof(double), typeof(ActivityViewerIcon), new PropertyMetadata(28.0));

        public ActivityViewerIcon()
        {
            this.InitializeComponent();
        }

        public double IconWidth
        {
            get => (double)this.GetValue(IconWidthProperty);
            set => this.SetValue(IconWidthProperty, value);
        }
    }
}
