/*
 * Code-behind for a XAML-defined pending icon that exposes a width setting.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Icons
{
    /// <summary>
    /// Interaction logic for PendingIcon.xaml
    /// </summary>
    public partial class PendingIcon : UserControl
    {
        public PendingIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to 15.0, a smaller default than the info and OK icons. The value must be a
        /// double to match the registered property type.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            nameof(IconWidth), typeof(double), typeof(PendingIcon), new PropertyMetadata(15.0));

        public double IconWidth
        {
            get => (double)GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }
    }
}
