/*
 * Code-behind for a XAML-defined hourglass icon that adds a Fill brush property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for HourGlassIcon.xaml
    /// </summary>
    public partial class HourGlassIcon : UserControl
    {
        public HourGlassIcon()
        {
            InitializeComponent();
           
        }

        /// <summary>
        /// Defaults to Magenta when unset. That default is a single brush instance shared by every
        /// HourGlassIcon.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Brush), typeof(HourGlassIcon), new PropertyMetadata(new SolidColorBrush(Colors.Magenta)));

        public Brush Fill
        {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }
    }
}
