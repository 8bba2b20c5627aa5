/*
 * A user control that draws an icon sized by the IconWidth dependency property, which defaults to
 * 28 so the icon has a width before any XAML or binding sets one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.SystemSetup.Images
{

    /// <summary>
    /// Interaction logic for ConfigurationIcon.xaml
    /// </summary>
    public partial class ConfigurationIcon : UserControl
    {
        /// <summary>
        /// The 28.0 default stays in effect until a binding, style or local value sets IconWidth.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth", typeof(double), typeof(ConfigurationIcon), new PropertyMetadata(28.0));

        public ConfigurationIcon()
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
