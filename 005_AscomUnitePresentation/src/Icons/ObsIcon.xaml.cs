/*
 * Code-behind for a XAML-defined icon with a configurable width property.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for ObsIcon.xaml
    /// </summary>
    public partial class ObsIcon : UserControl
    {
        public ObsIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to 20. The d suffix makes the default a double, which the registered property
        /// type requires; an int default would fail registration.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            "IconWidth", typeof(double), typeof(ObsIcon), new PropertyMetadata(20d));

        public double IconWidth
        {
            get => (double) GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }
    }
}
