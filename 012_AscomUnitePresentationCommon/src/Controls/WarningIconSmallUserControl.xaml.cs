/*
 * Code-behind for a small warning icon control whose only logic is a bindable IconWidth dependency
 * property.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    public partial class WarningIconSmallUserControl : UserControl
    {
        /// <summary>
        /// Defaults to 15.0; no validate or change callback is registered, so any double is stored
        /// as given.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            "IconWidth",
            typeof(double),
            typeof(WarningIconSmallUserControl),
            new PropertyMetadata(15.0));

        public WarningIconSmallUserControl()
        {
            InitializeComponent();
        }

        public double IconWidth
        {
            get => (double)GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }
    }
}
