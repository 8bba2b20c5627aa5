/*
 * A user control that draws an icon sized by the IconWidth dependency property, which defaults to
 * 24 so the icon has a width before any XAML or binding sets one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.SystemSetup.Images
{
    /// <summary>
    /// Interaction logic for MigrateNumbersIcon.xaml
    /// </summary>
    public partial class MigrateNumbersIcon : UserControl
    {
        /// <summary>
        /// The 24.0 default stays in effect until a binding, style or local value sets IconWidth.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth", typeof(double), typeof(MigrateNumbersIcon), new PropertyMetadata(24.0));

        public MigrateNumbersIcon()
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
